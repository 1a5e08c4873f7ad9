/*
 * Collects commands into a list that callers can grow with Append; every constructor gives the
 * command a new list of its own.
 */
using System.Collections.Generic;

/// <summary>
/// Commands the view runs at the same time.
/// </summary>
public class ParallelCommand : ICommand
{
    public ParallelCommand()
    {
        Commands = new List<ICommand>();
    }

    public ParallelCommand(IEnumerable<ICommand> commands)
    {
        Commands = new List<ICommand>(commands);
    }

    /// <summary>
    /// The cast sends the array to the enumerable constructor rather than back to this one.
    /// </summary>
    public ParallelCommand(params ICommand[] commands) : this((IEnumerable<ICommand>)commands)
    {
    }

    public List<ICommand> Commands { get; private set; }

    public void Append(ICommand command)
    {
        Commands.Add(command);
    }
}
