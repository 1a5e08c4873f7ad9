using System.Collections.Generic;

/// <summary>
/// Commands the view runs one after another.
/// </summary>
public class SerialCommand : ICommand
{
    public SerialCommand(List<ICommand> commands)
    {
        Commands = commands;
    }

    public List<ICommand> Commands { get; private set; }
}
