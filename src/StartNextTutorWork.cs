/// <summary>
/// Publishes StartNextTutorEvent with false and finishes in its constructor.
/// </summary>
public class StartNextTutorWork : BaseFieldWork
{
	public StartNextTutorWork(ICandyFieldView fieldView, StartNextTutorCommand command) : base(fieldView, command)
	{
		EventsBus.Publish(new StartNextTutorEvent(false));
		_isDone = true;
	}
}
