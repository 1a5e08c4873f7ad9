/// <summary>
/// The view's work for one command: the runner calls ProcessWork each frame until IsDone, then
/// CloseWork once.
/// </summary>
public interface IFieldWork
{
    bool IsDone { get; }
    void ProcessWork();
    void CloseWork();
}
