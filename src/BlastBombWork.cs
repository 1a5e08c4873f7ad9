/*
 * Plays a bomb's self-destruction effect at the bomb, shifted -2 on z, and removes the bomb view
 * after a fixed delay. The work reports done when the effect's animation completes, so completion
 * follows the effect rather than the removal.
 */
using UnityEngine;

public class BlastBombWork : BaseFieldWork
{
	/// <summary>
	/// Seconds between construction and destroying the bomb view, counted by TaskManager.
	/// </summary>
	public const float BombRemoveTimeout = 2.0f;

	public BlastBombWork(ICandyFieldView fieldView, BlastBombCommand command) : base(fieldView, command)
	{
		var bomb = _fieldView.CandyViews.GetItem(command.BombIndex) as BombCandyView;
		var animatedEffectController = EffectsManager.PlayEffect("BombSelfDestruction", bomb.transform.position - new Vector3(0f, 0f, 2.0f));
		TaskManager.Instance.AddTask(new GameFieldActionTask(() =>
		{
			bomb.DestroyCandy(false);
		}), BombRemoveTimeout);
		animatedEffectController.AnimationComplete += EffectOnAnimationComplete;
	}

	private void EffectOnAnimationComplete(AnimatedEffectController animatedEffectController)
	{
		animatedEffectController.AnimationComplete -= EffectOnAnimationComplete;
		_isDone = true;
	}
}
