/// <summary>
/// What the board model asks the board view to show; pushed to the CommandsQueue.
/// </summary>
public interface ICommand
{
}
