/// <summary>
/// How much DebugUtils logs, from nothing to everything (also into a file).
/// </summary>
public enum DebugLevel
{
    None,
    Error,
    Warning,
    Debug,
    DebugInFile
}
