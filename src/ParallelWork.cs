/*
 * Runs the works built from its inner commands side by side. Each ProcessWork call advances every
 * unfinished work and closes and drops each one as soon as it reports done. The whole is done when
 * none remain, so an empty command finishes at once.
 */
using System.Collections.Generic;

public class ParallelWork : BaseFieldWork
{
	private readonly List<IFieldWork> _works;

	public ParallelWork(ICandyFieldView fieldView, ParallelCommand command) : base(fieldView, command)
	{
		_works = new List<IFieldWork>();
		foreach (var innerCommand in command.Commands)
		{
			// A work that can't be built has been logged by the registry and is left out.
			var work = FieldWorkRegistry.CreateWorkForCommand(innerCommand, fieldView);
			if (work != null)
			{
				_works.Add(work);
			}
		}
	}

	public override void ProcessWork()
	{
		for (var i = 0; i < _works.Count; i++)
		{
			var work = _works[i];
			if (work.IsDone)
			{
				work.CloseWork();
				_works.Remove(work);
				// Steps back so the work that shifted into slot i is not skipped.
				i--;
			}
			else
			{
				work.ProcessWork();
			}
		}
	}

	public override string ToString()
	{
		var result = base.ToString() + " {";
		foreach (var work in _works)
		{
			result += work + ",";
		}
		return result + "}";
	}

	public override bool IsDone
	{
		get { return _works.Count == 0; }
	}
}
