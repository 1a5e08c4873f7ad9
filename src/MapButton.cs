/*
 * Base for tappable map objects: a Close, Active or Open state picks the body sprite by index and
 * runs the particle effect only when Active, a numeric label also renames the object, and the mesh
 * bounds give a rectangle. UnLock opens the button and runs UnlockAction once.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;


public class MapButton : AdvancedGameBehaviour {
	
	public enum State { Close, Active, Open }
	
	public int Id;
	
	[SerializeField] protected tk2dSprite Body;
	[SerializeField] protected tk2dTextMesh Label;
	[SerializeField] protected tk2dTextMesh LabelShadow;
	[SerializeField] private ParticleSystem _fxSystem;
	[HideInInspector]
	[SerializeField] protected string[] SpriteNames;
	protected ButtonPlayAnimation animationBtn;
	
	private MeshRenderer _meshRenderer;
	private State _state;

	public Action UnlockAction;
	
	protected virtual void Awake()
	{
		_meshRenderer = Body.GetComponent<MeshRenderer>();
		animationBtn = GetComponent<ButtonPlayAnimation>();
	}

	public virtual void UnLock()
	{
		CurrentState = State.Open;
		if(UnlockAction == null) return;
		UnlockAction();
		// Cleared so a second unlock does not run it again.
		UnlockAction = null;
	}

	#region Public & Internal
	
	public virtual void OnPress()
	{
	}

	public virtual void OnOver()
	{
	}

	public virtual void OnClick()
	{
	}

	
	public virtual State CurrentState { 
		
		get { return _state; }
		set 
		{ 
			_state = value;
			Body.SetSprite(SpriteNames[(int) _state]);
			_fxSystem.enableEmission = value == State.Active;
		}
	}
	
	public int ViewId
	{
		get
		{
			// Reads back the number the setter wrote; int.Parse throws if the text is not an
			// integer.
			return int.Parse(Label.text);
		}
		set
		{
			name = GetType() + "_" + value;
			Label.text = value.ToString();
			Label.Commit();
			if(LabelShadow == null) return;
			LabelShadow.text = value.ToString();
			LabelShadow.Commit();
		}
	}

	public bool LabelActive
	{
		set { Label.gameObject.SetActive(value); if(LabelShadow != null) LabelShadow.gameObject.SetActive(value); }
	}
	
	public bool IsEnabled
	{
		get { return _state != State.Close; }
	}
	
	public Rect Rect
	{
		get
		{
			Bounds b = _meshRenderer.bounds;
			// Converts centre and size into a corner-based rect in world units.
			return new Rect(b.center.x - b.size.x*0.5f, b.center.y - b.size.y*0.5f, b.size.x, b.size.y);
		}
	}
	
	#endregion
}
