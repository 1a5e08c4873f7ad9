/*
 * Sends errors and exceptions to the server once per distinct header, for as long as the component
 * lives. Each new entry is appended to a shared buffer and the whole buffer is posted. The buffer
 * is reset only when a send succeeds, so entries from failed sends go out again with the next new
 * error.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class LogExceptionsToServer : MonoBehaviour
{
    public const int MinHeaderLen = 10;
    public const int MaxHeaderLen = 50;
    
    private StringBuilder _log = new StringBuilder();
    private readonly List<string> _sendedHeadersInSession = new List<string>();
    
    void Awake()
    {
        Application.RegisterLogCallback(HandleLog);
		DontDestroyOnLoad(this);
    }

	/// <summary>
	/// Unregisters the callback so logging no longer reaches a destroyed component.
	/// </summary>
	void OnDestroy() {
        Application.RegisterLogCallback(null);
	}


    private void HandleLog(string log, string stackTrace, LogType logType)
    {
        if (logType == LogType.Exception || logType == LogType.Error)
        {
            // The header is the first line of the stack trace, up to 50 characters, when the trace
            // is longer than 10 characters; otherwise it is the first 50 characters of the
            // message. A single-line trace is taken whole.
            string header = logType + ": " +
                            (stackTrace.Length > MinHeaderLen
                                 ? stackTrace.Substring(0, Mathf.Min((stackTrace + "\n").IndexOf('\n'), MaxHeaderLen, stackTrace.Length))
                                 : log.Substring(0, Mathf.Min(log.Length, MaxHeaderLen)));

            // Headers are never removed, so a repeated error is reported once per session even if
            // its send failed.
            if (_sendedHeadersInSession.Contains(header))
                return;
            
            _sendedHeadersInSession.Add(header);

            _log.AppendLine(BuildLogString(log, stackTrace));
            PushLog(header);
        }
    }

    private string BuildLogString(string log, string stackTrace)
    {
        var sb = new StringBuilder();
        sb.Append(DateTime.Now);
        sb.Append(" : Scene: ");
        sb.Append(Application.loadedLevelName);

        // The level number and active colour policy are appended only in the game scene.
        if(Application.loadedLevelName == GUIStarter.GameSceneName)
        {
            sb.Append(" ; Level: ");
            sb.Append(GameplaySettings.Level);
            sb.Append(" ; Policy: ");
			sb.Append(CandyColorHelper.ActivePolicy.Name);
        }
        sb.Append("\n\n Log: \n");
        sb.Append(log);
        sb.Append("\n\n StackTrace: \n");
        sb.Append(stackTrace);
        sb.Append("\n\n");
        return sb.ToString();
    }

    private void PushLog(string header)
    {
        string log = _log.ToString();
        if (log.Length <= 0)
            return;

        // The request carries only the newest header, even when the buffer holds several entries.
        new LogErrorRequest(header, log, success => {
            if (success)
                _log = new StringBuilder();
        }).Execute();
    }
}
