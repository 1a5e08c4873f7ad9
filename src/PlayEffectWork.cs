/*
 * Plays a visual effect and its sound at a field cell, either at once or after the command's
 * Timeout through TaskManager. The effect sits EffectsDeltaZ off the cell's world position. Effect
 * kinds with no case in the switch play nothing.
 */
using UnityEngine;

public class PlayEffectWork : BaseFieldWork
{
	private const float EffectsDeltaZ = -1.5f;
	private PlayEffectCommand _command;

	public PlayEffectWork(ICandyFieldView fieldView, PlayEffectCommand command) : base(fieldView, command)
	{
		_command = command;
		if (command.Timeout <= 0)
		{
			PlayEffect();
		}
		else
		{
			// A Timeout of zero or less plays in this frame. A positive Timeout defers playing
			// while the work is already reported done.
			TaskManager.Instance.AddTask(new GameFieldActionTask(PlayEffect), command.Timeout);
		}
		//isDone - don't wait until effect finished
		_isDone = true;
	}

	private void PlayEffect()
	{
		var position = (Vector3) GameFieldHelper.IndexToWorld(_command.FieldIndex, _fieldView.FieldDimensions) +
			new Vector3(0, 0, EffectsDeltaZ);
		switch (_command.EffectToPlay)
		{
			case PlayEffectCommand.Effects.CrossBlow:
				EffectsManager.PlayEffect("BearExplosionEffect", position);
				GameSoundsManager.PlayCrossBlowEffect();
				break;
			case PlayEffectCommand.Effects.DoubleCrossBlow:
				EffectsManager.PlayEffect("MegaBearExplosionEffect", position);
				GameSoundsManager.PlayDoubleCrossBlowEffect();
				break;
			// Both twist blows share one sound and differ only in the effect prefab.
			case PlayEffectCommand.Effects.TwistHorisontalBlow:
				EffectsManager.PlayEffect("TwistStrikeHorizontalEffect", position);
				GameSoundsManager.PlayTwistBlowEffect();
				break;
			case PlayEffectCommand.Effects.TwistVerticalBlow:
				EffectsManager.PlayEffect("TwistStrikeVerticalEffect", position);
				GameSoundsManager.PlayTwistBlowEffect();
				break;
			case PlayEffectCommand.Effects.DoubleTwistBlow:
				EffectsManager.PlayEffect("MegaTwistEffect", position);
				GameSoundsManager.PlayDoubleTwistBlowEffect();
				break;
			case PlayEffectCommand.Effects.CrossTwistBlow:
				EffectsManager.PlayEffect("BearTwistEffect", position);
				GameSoundsManager.PlayCrossTwistBlowEffect();
				break;
		}
	}
}
