/// <summary>
/// A request to the game's server.
/// </summary>
public interface IRemoteRequest
{
    void Execute();
}
