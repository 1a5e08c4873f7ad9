/*
 * Bonus level button with one trolley sprite for all states; it shows a knot and hides stars until
 * opened and emits its effect unless closed. Clicking an active one offers unlocking through the
 * lock popup, while an open one goes to the lives or targets popup.
 */
using System;
using UnityEngine;

[Serializable]
public class BonusLevel : BaseLevel {

	[SerializeField] private GameObject _knot;
	[SerializeField] private ParticleSystem _availableFX;
	
	protected override void Awake()
	{
		base.Awake();
		SpriteNames = new[]{"Trolley_3", "Trolley_3", "Trolley_3"};
	}
	
	public override void OnClick()
	{
		if(CurrentState == State.Close) return;
		
		GameplaySettings.Level = LevelId;
		GameplaySettings.Chapter = GameMapMetaManager.Instance.GetChapterForLevel(LevelId);
		
		GUISoundManager.PlayButtonClickEffect();
		animationBtn.Play(false);
		
		// Active means still locked here; the popup gets UnLock, which sets the state to Open.
		if(CurrentState == State.Active)
		{
			PopupLock.ShowPopup(UnLock);
			return;
		}

		
		if(PlayerLifes.Lifes == 0)
		{
			WindowManager.Instance.ShowWidget<PopupLifes>();
		} 
		else
		{
			WindowManager.Instance.ShowWidget<PopupTargets>();
		}
	}
	
	#region Public & Internal
	
	public override State CurrentState
	{
		set 
		{ 
			base.CurrentState = value;
			LabelActive = false;
			_knot.SetActive(value != State.Open);
			StarsActive = value == State.Open;
			_availableFX.enableEmission = value != State.Close;
		}
	}
	
	public int LevelId { private get; set; }
	
	#endregion
}
