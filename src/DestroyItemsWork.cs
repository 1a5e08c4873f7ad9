/*
 * Top-level work for one destroy command. After the command's timeout, it builds the sub work that
 * fits the command's source type. It then forwards ProcessWork, CloseWork and IsDone to that sub
 * work. Until the sub work exists, IsDone stays false.
 */
using UnityEngine;

public class DestroyItemsWork : BaseFieldWork
{
	private BaseRemoveCandiesSubWork _removeCandiesSubWork;

	private DestroyItemsCommand _command;

	private float _startCommandTime;

	public DestroyItemsWork(ICandyFieldView fieldView, DestroyItemsCommand command)
		: base(fieldView, command)
	{
		_command = command;
		_startCommandTime = Time.time;
		// A timeout of zero or less starts the sub work now. Otherwise, ProcessWork starts it once
		// that many seconds have passed.
		if (command.Timeout <= 0f)
		{
			StartSubWork();
		}
	}

	public void StartSubWork()
	{
		// Commands without a source use the default removal.
		if (_command.Source == null)
		{
			_removeCandiesSubWork = new DefaultRemoveCandiesSubWork(_fieldView, _command);
			return;
		}
		// If no case matches, the sub work stays null. Later ProcessWork calls then retry
		// StartSubWork, and IsDone stays false.
		switch (_command.Source.SourceType)
		{
		case DestroyItemsCommand.RemoveSources.Twist:
			_removeCandiesSubWork = new TwistRemoveCandiesSubWork(_fieldView, _command);
			break;
		case DestroyItemsCommand.RemoveSources.DoubleTwist:
			// The last argument is how many rings the constructor clears at once: ring 0 only
			// here, and rings 0 and 1 for CrossTwist.
			_removeCandiesSubWork = new CrossTwistRemoveCandiesSubWork(_fieldView, _command, 1);
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.TwistTwist));
			break;
		case DestroyItemsCommand.RemoveSources.CrossTwist:
			_removeCandiesSubWork = new CrossTwistRemoveCandiesSubWork(_fieldView, _command, 2);
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.TwistBear));
			break;
		case DestroyItemsCommand.RemoveSources.Cross:
			_removeCandiesSubWork = new CrossRemoveCandiesSubWork(_fieldView, _command);
			// AdditionalData is the same radius that CrossRemoveCandiesSubWork reads.
			if ((int)_command.Source.AdditionalData > 1)
			{
				EventsBus.Publish(new UpdateTargetsEvent(TargetType.BearBear));
			}
			break;
		case DestroyItemsCommand.RemoveSources.JockerSerias:
			_removeCandiesSubWork = new JockerSeriasRemoveCandiesSubWork(_fieldView, _command);
			break;
		case DestroyItemsCommand.RemoveSources.Jocker:
		case DestroyItemsCommand.RemoveSources.JockerByUser:
		case DestroyItemsCommand.RemoveSources.JockerAll:
			_removeCandiesSubWork = new JockerAllRemoveCandiesSubWork(_fieldView, _command);
			break;
		case DestroyItemsCommand.RemoveSources.JockerChange:
			_removeCandiesSubWork = new JockerChangeCandiesSubWork(_fieldView, _command);
			break;
		case DestroyItemsCommand.RemoveSources.Basket:
			_removeCandiesSubWork = new BasketRemoveCandiesSubWork(_fieldView, _command);
			break;
		}
	}

	public override string ToString()
	{
		return base.ToString() + ":" + _removeCandiesSubWork;
	}

	public override void ProcessWork()
	{
		if (_removeCandiesSubWork != null)
		{
			_removeCandiesSubWork.ProcessWork();
		}
		else if (Time.time - _startCommandTime >= _command.Timeout)
		{
			StartSubWork();
		}
	}

	public override void CloseWork()
	{
		if (_removeCandiesSubWork != null)
		{
			_removeCandiesSubWork.CloseWork();
		}
	}

	public override bool IsDone
	{
		get
		{
			return _removeCandiesSubWork != null && _removeCandiesSubWork.IsDone;
		}
	}
}
