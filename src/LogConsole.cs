using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An on-screen console of the log: the last messages, shown over every scene until its object,
/// "LogGameObject", is destroyed. It takes the log callback while it is shown.
/// </summary>
public static class LogConsole
{
    public static void Initialize()
    {
        var go = new GameObject("LogGameObject");
        Object.DontDestroyOnLoad(go);
        go.AddComponent<LogConsoleView>();
    }

    private class LogConsoleView : MonoBehaviour
    {
        private const int MaxLines = 30;

        private readonly Queue<string> _lines = new Queue<string>();
        private string _text = string.Empty;

        private void Awake()
        {
            Application.RegisterLogCallback(HandleLog);
        }

        private void OnDestroy()
        {
            Application.RegisterLogCallback(null);
        }

        private void HandleLog(string log, string stackTrace, LogType logType)
        {
            _lines.Enqueue(logType + ": " + log);
            if (_lines.Count > MaxLines)
            {
                _lines.Dequeue();
            }
            _text = string.Join("\n", _lines.ToArray());
        }

        private void OnGUI()
        {
            GUI.TextArea(new Rect(0, Screen.height / 2, Screen.width, Screen.height / 2), _text);
        }
    }
}
