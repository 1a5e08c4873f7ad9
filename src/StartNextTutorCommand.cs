/// <summary>
/// Tells the tutorial that the board waits for the player again.
/// </summary>
public class StartNextTutorCommand : ICommand
{
}
