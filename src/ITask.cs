/// <summary>
/// A piece of work that TaskManager starts, updates each frame until it is done, then finishes.
/// </summary>
public interface ITask
{
    void Start();

    void Update();

    void Finished();

    bool IsDone { get; }
}
