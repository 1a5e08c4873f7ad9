using System.Collections.Generic;

/// <summary>
/// Runs child works one after another, moving on only after the current one reports done and is
/// closed.
/// </summary>
public class SerialWork : BaseFieldWork
{
	private readonly List<ICommand> _commands;
	private IFieldWork _currentWork;
	private int _currentWorkIndex;

	public SerialWork(ICandyFieldView fieldView, SerialCommand command) : base(fieldView, command)
	{
		_commands = command.Commands;
	}

	public override void ProcessWork()
	{
		// Guards the index; an empty command list makes the work done from the start.
		if (IsDone)
		{
			return;
		}
		// Works act when built, so each is built only when its turn comes; one that can't be
		// built has been logged by the registry and is skipped.
		if (_currentWork == null)
		{
			_currentWork = FieldWorkRegistry.CreateWorkForCommand(_commands[_currentWorkIndex], _fieldView);
		}
		if (_currentWork != null)
		{
			_currentWork.ProcessWork();
			if (!_currentWork.IsDone)
			{
				return;
			}
			_currentWork.CloseWork();
		}
		_currentWork = null;
		_currentWorkIndex++;
	}

	public override bool IsDone
	{
		get { return _currentWorkIndex >= _commands.Count; }
	}
}
