/*
 * Debug-build logging helpers. Log filters messages by the static DebugLevel and sends them to
 * Unity's console and, for DebugInFile, to an errors log file under persistentDataPath.
 * SetupLogCatching hooks Unity's log callback so errors and exceptions are appended to the same
 * file. Other helpers snapshot loaded objects to log newly seen names, dump an asset bundle's
 * contents and build random strings.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class DebugUtils
{
    public static DebugLevel DebugLevel = DebugLevel.Debug;
    public static readonly string ErrorsLogFilePath = Application.persistentDataPath + "/errors_log.log";

    /// <summary>
    /// Snapshot from the previous LogDeltaNotDischargedObjects call; null until the first call,
    /// which therefore only stores and reports nothing.
    /// </summary>
    static Object[] _objects;

    static bool _logCatchingEnabled;

    public static void Validate(object obj, string exceptionMessage)
    {
        if (obj == null)
        {
            throw new Exception(exceptionMessage);
        }
    }

    public static void LogDeltaNotDischargedTextures()
    {
        LogDeltaNotDischargedObjects(typeof(Texture));
    }

    public static void LogDeltaNotDischargedObjects(Type type)
    {
        Object[] objects = Resources.FindObjectsOfTypeAll(type);

        if (_objects != null)
        {
            string result = string.Empty;

            foreach (var o in objects)
            {
                // Objects are matched by name only, so a new object sharing a name with one in the
                // previous snapshot is not reported.
                if (Array.Find(_objects, t => t != null && t.name == o.name) == null)
                {
                    if (o != null)
                    {
                        result += o.name + " ; ";
                    }
                }
            }

            DebugUtils.Log("Unloaded objects delta: " + result, DebugLevel.Debug);
        }

        // Replaces the snapshot so the next call compares against this one.
        _objects = objects;
    }

    public static void LogAssetBundleStructure(AssetBundle bundle)
    {
        var assets = bundle.LoadAll();
        var msg = "Bundle assets(" + assets.Length + "): ";
        foreach (var asset in assets)
        {
            msg += asset.name + " : " + asset.GetType() + "; ";
        }

        DebugUtils.Log(msg, DebugLevel.Debug);
    }

    public static string RandomStr()
    {
        var sb = new StringBuilder();

        // The upper bound is redrawn on every loop test, so the length is not a single draw from 5
        // to 29.
        for (var i = 0; i < UnityEngine.Random.Range(5, 30); ++i)
        {
            // 97 is 'a' and the offset is 0 to 19, so characters run from 'a' to 't'.
            var c = (char)(97 + UnityEngine.Random.Range(0, 20));
            sb.Append(c);
        }

        return sb.ToString();
    }

    public static void SetupLogCatching()
    {
        if (!Debug.isDebugBuild)
        {
            return;
        }

        // Keeps HandleLog from being registered more than once.
        if (_logCatchingEnabled)
        {
            return;
        }

        Application.RegisterLogCallback(HandleLog);
        _logCatchingEnabled = true;
    }

    private static void HandleLog(string log, string stackTrace, LogType logType)
    {
        if (logType == LogType.Error || logType == LogType.Exception)
        {
            DebugUtils.WriteLogFile(DateTime.Now + " : " + log + "\n" + stackTrace + "\n\n");
        }
    }

    private static readonly object LockObj = new object();

    public static void WriteLogFile(string message)
    {
        if (!Debug.isDebugBuild)
        {
            return;
        }

        lock (LockObj)
        {
            // Creates the file on the first write and appends afterwards; the lock keeps writes
            // from the log callback and from Log from interleaving.
            var mode = FileMode.Create;
            if (File.Exists(ErrorsLogFilePath))
            {
                mode = FileMode.Append;
            }
            var stream = new FileStream(ErrorsLogFilePath, mode);
            string fullMessage = DateTime.Now + " : " + message + Environment.NewLine;
            var bytes = Encoding.UTF8.GetBytes(fullMessage);
            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
        }
    }

    public static void Log(object msg, DebugLevel level = DebugLevel.Debug)
    {
        if (!Debug.isDebugBuild) return;
        if (DebugLevel == DebugLevel.None) return;
        // Relies on the numeric order of DebugLevel: a message passes only when its level is not
        // above the configured one.
        if (DebugLevel < level) return;

        switch (level)
        {
            case DebugLevel.Error: Debug.LogError(msg); break;
            case DebugLevel.Warning: Debug.LogWarning(msg); break;
            default: Debug.Log(msg); break;
        }

        if (DebugLevel == DebugLevel.DebugInFile || level == DebugLevel.DebugInFile)
        {
            WriteLogFile(msg.ToString());
        }
    }
}
