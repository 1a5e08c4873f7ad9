/*
 * Level buttons on the map: press and over play the button animation unless the button is closed,
 * stars show a count, and a crown marks perfection that every state change hides again.
 */
using UnityEngine;

public class BaseLevel : MapButton {
	
	[SerializeField] private tk2dSprite _crown;
	[SerializeField] private tk2dSprite[] _stars;
	protected string[] StarSpriteNames = new []{"IconStarEmptyLevels", "IconStarFullLevels"};
	
	protected override void Awake()
	{
		base.Awake();
		IsPerfect = false;
		// One name per State value in order Close, Active, Open; the last two share a sprite.
		SpriteNames = new[]{"Trolley_1", "Trolley_2", "Trolley_2"};
	}
	
	public override void OnPress()
	{
		if(CurrentState == State.Close) return;
		animationBtn.Play(true);
	}
	
	public override void OnOver()
	{
		if(CurrentState == State.Close) return;
		animationBtn.Play(false);
	}
	
	#region Public & Internal
	
	public override State CurrentState { set { base.CurrentState = value; IsPerfect = false;} }
	
	protected bool StarsActive { set { foreach(tk2dSprite star in _stars) star.gameObject.SetActive(value);} }
	
	public virtual bool IsPerfect
	{
		set { _crown.gameObject.SetActive(value); }
	}
	public int StarsCount
	{
		set
		{
			// Stars below the value take the full sprite: value 2 with three stars fills stars 0
			// and 1 and empties star 2.
			for(int i=0; i<_stars.Length; i++)
			_stars[i].SetSprite(StarSpriteNames[i < value ? 1 : 0]);
		}
	}
	
	#endregion
}
