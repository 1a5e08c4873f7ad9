using System.Collections.Generic;

/// <summary>
/// The commands the board model has pushed, in order, until the board view takes them.
/// </summary>
public class CommandsQueue
{
    private static readonly CommandsQueue _instance = new CommandsQueue();
    private readonly Queue<ICommand> _commands = new Queue<ICommand>();

    public static CommandsQueue Instance
    {
        get { return _instance; }
    }

    public int Count
    {
        get { return _commands.Count; }
    }

    public void Push(ICommand command)
    {
        _commands.Enqueue(command);
    }

    public ICommand Pop()
    {
        return _commands.Dequeue();
    }

    public void Clear()
    {
        _commands.Clear();
    }
}
