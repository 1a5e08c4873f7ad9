/// <summary>
/// Adds seconds to the time shown on a timed level.
/// </summary>
public class ChangeTimeCommand : ICommand
{
    public ChangeTimeCommand(float deltaTime)
    {
        DeltaTime = deltaTime;
    }

    public float DeltaTime { get; private set; }
}
