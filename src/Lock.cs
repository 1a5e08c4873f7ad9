/*
 * Map lock button: body sprites come from the per-chapter record chosen by LockViewId, falling
 * back to defaults, and the lock object shows only while Active. Clicking an active lock stores
 * its id as the level and opens the lock popup with UnLock as the callback.
 */
using System;
using UnityEngine;

[Serializable]
public class Lock : MapButton {
	
	[Serializable]
	public class LockRecord
	{
		[SerializeField] public string OpenedState;
		[SerializeField] public string LockedState;
		
		public LockRecord(string openedState, string lockedState)
		{
			OpenedState = openedState;
			LockedState = lockedState;
		}
	}
	
	[SerializeField] private GameObject _lock;	
	[SerializeField] private LockRecord[] _stateSpritesByChapter;
	private static readonly LockRecord DefaultSprites = new LockRecord("Lock_opened10", "Lock_door10");
	private int _lockViewId = 1;
	
	protected override void Awake()
	{
		base.Awake();
		// Closed and Active both show the locked sprite; Open shows the opened one.
		SpriteNames = new[] { DefaultSprites.LockedState, DefaultSprites.LockedState, DefaultSprites.OpenedState };
	}

	private void OnEnable()
	{
	}

	private void UpdateLockSprites()
	{
		
		// An id past the end, such as 3 with three records, uses the defaults.
		if(_stateSpritesByChapter.Length > _lockViewId)
			SpriteNames = new[] { _stateSpritesByChapter[_lockViewId].LockedState, _stateSpritesByChapter[_lockViewId].LockedState, _stateSpritesByChapter[_lockViewId].OpenedState };
		else
			SpriteNames = new[] { DefaultSprites.LockedState, DefaultSprites.LockedState, DefaultSprites.OpenedState };
	}

	public override void OnClick()
	{
		if(CurrentState != State.Active) return;
		
		GameplaySettings.Level = LockId;
		GUISoundManager.PlayButtonClickEffect();
		PopupLock.ShowPopup(UnLock);
	}

	#region Public & Internal
	
	public override State CurrentState
	{
		set 
		{ 
			base.CurrentState = value;
			LabelActive = false;
			_lock.SetActive(value == State.Active);
		}
	}
		
	public int LockViewId
	{
		get { return _lockViewId; }
		set
		{
			_lockViewId = value;
			// Only the name list changes; the body shows the new sprite at the next CurrentState
			// set.
			UpdateLockSprites();
		}
	}
	
	public int LockId { private get; set; }
	
	#endregion
}
