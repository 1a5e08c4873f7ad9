using System.Collections.Generic;

/// <summary>
/// Runs child works one after another, moving on only after the current one reports done and is
/// closed.
/// </summary>
public class SerialWork : BaseFieldWork
{
	private readonly List<IFieldWork> _works;
	private int _currentWorkIndex;

	public SerialWork(ICandyFieldView fieldView, SerialCommand command) : base(fieldView, command)
	{
		_works = new List<IFieldWork>();
		foreach (ICommand serialWorkCommand in command.Commands)
		{
			_works.Add(FieldWorkRegistry.CreateWorkForCommand(serialWorkCommand, fieldView));
		}
	}

	public override void ProcessWork()
	{
		// Guards the index; an empty command list makes the work done from the start.
		if (IsDone)
		{
			return;
		}
		IFieldWork currentWork = _works[_currentWorkIndex];
		currentWork.ProcessWork();
		if (!currentWork.IsDone)
		{
			return;
		}
		currentWork.CloseWork();
		_currentWorkIndex++;
	}

	public override bool IsDone
	{
		get { return _currentWorkIndex >= _works.Count; }
	}
}
