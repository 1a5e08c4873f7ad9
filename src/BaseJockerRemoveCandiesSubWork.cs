/*
 * Runs a jocker explosion effect at the command's source cell while subclasses send rainbow
 * effects from it to other cells. Effects started and ended are counted. Once the base removal
 * count is met and every started effect has ended, ProcessWork removes the source candy and its
 * cells and plays the end animation. The work finishes after that animation stops.
 */
using UnityEngine;

public class BaseJockerRemoveCandiesSubWork : BaseRemoveCandiesSubWork
{
	protected Animation _jockerEffectAnimation;

	private int _totalEffectsStarted;

	private int _totalEffectsEnded;

	private bool _jockerRemoved;

	private bool _hideAnimationStarted;

	/// <summary>
	/// Subclasses add their own conditions here so that the source is not removed before their
	/// queued removals have begun.
	/// </summary>
	protected virtual bool StartRemoveJocker
	{
		get
		{
			return base.IsDone && _totalEffectsEnded >= _totalEffectsStarted;
		}
	}

	public override bool IsDone
	{
		get
		{
			return base.IsDone && _totalEffectsEnded >= _totalEffectsStarted && _jockerRemoved;
		}
	}

	public BaseJockerRemoveCandiesSubWork(ICandyFieldView fieldView, DestroyItemsCommand command)
		: base(fieldView, command)
	{
		_jockerEffectAnimation = ObjectsPool.Instance.GetObject("Prefabs/Effects/JockerExplosionEffect", true).animation;
		ICandyView item = fieldView.CandyViews.GetItem(command.Source.SourceIndex);
		_jockerEffectAnimation.transform.localPosition = item.transform.position - new Vector3(0f, 0f, 1.1f);
		_jockerEffectAnimation.Play("JarGlowExplosionStartAnimation");
		_jockerEffectAnimation.PlayQueued("JarGlowExplosionMiddleAnimation");
	}

	protected bool RemoveCandyWithEffectIfExists(Index2D index)
	{
		// The source cell is skipped and reports false. Any other index gets an effect and counts
		// as handled, even if no candy is there.
		if (index == Command.Source.SourceIndex)
		{
			return false;
		}
		PlayRainbowEffect(index, delegate
		{
			RemoveCandyWithCellsIfExists(index, "Match3Effect");
		});
		return true;
	}

	protected void ActivateCandyWithEffect(Index2D index)
	{
		PlayRainbowEffect(index, delegate
		{
			ICandyView item = _fieldView.CandyViews.GetItem(index);
			if (item != null)
			{
				item.EnableActivatedState();
			}
		});
	}

	protected void PlayRainbowEffect(Index2D index, System.Action onEffectComplete = null)
	{
		GameObject effectObject = ObjectsPool.Instance.GetObject("Prefabs/Effects/RainbowEffect", true);
		effectObject.GetComponent<RainbowEffect>().InitializeEffect(Command.Source.SourceIndex, index, _fieldView.FieldDimensions, delegate
		{
			_totalEffectsEnded++;
			if (onEffectComplete != null)
			{
				onEffectComplete();
			}
		});
		// Counted here and counted as ended in the completion callback, so the gap between the two
		// counts is the number of effects still in flight.
		_totalEffectsStarted++;
	}

	public override void ProcessWork()
	{
		base.ProcessWork();
		if (!_hideAnimationStarted && StartRemoveJocker)
		{
			RemoveCellsAtIndex(Command.Source.SourceIndex);
			_jockerEffectAnimation.Play("JarGlowExplosionEndAnimation");
			_hideAnimationStarted = true;
			ICandyView item = _fieldView.CandyViews.GetItem(Command.Source.SourceIndex);
			UpdateRemoveTargets(item);
			item.DestroyCandy(true);
			_fieldView.CandyViews.SetItem(Command.Source.SourceIndex, null);
		}
		else if (!_jockerRemoved && !_jockerEffectAnimation.isPlaying)
		{
			_jockerRemoved = true;
		}
	}

	public override void CloseWork()
	{
		ObjectsPool.Instance.FreeObject(_jockerEffectAnimation.gameObject, "Prefabs/Effects/JockerExplosionEffect");
	}
}
