/*
 * Regular level button that also shows a player avatar. SetAvatar reuses a cached collection whose
 * name matches the url once a sprite exists; otherwise it fetches the texture and CreateAvatar
 * crops it to a centred square, builds and caches a collection, and creates or updates the sprite.
 * State changes move the avatar, reset its animation and hide it until SetAvatar runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Level : BaseLevel {

	[SerializeField] private GameObject _avatar;
	[SerializeField] private Animation _avatarAnim;
	private tk2dSprite _avatarSprite;
	private GameObject _avatarGo;
	private Transform _avatarAnimTransform;
	private List<tk2dSpriteCollectionData> _collectionData;
	private tk2dSpriteCollectionData _avatarData;
	/// <summary>
	/// Avatar heights: lowest when closed, highest when the crown shows.
	/// </summary>
	private readonly Vector3 _avatarPosClose = new Vector3(0, 50, 0);
	private readonly Vector3 _avatarPosNormal = new Vector3(0, 85, 0);
	private readonly Vector3 _avatarPosPerfect = new Vector3(0, 125, 0);
	/// <summary>
	/// Target size; scale is this divided by the texture's shorter side.
	/// </summary>
	private const int AvatarSize = 85;
	private const int invalidSize = 8;

	protected override void Awake()
	{
		base.Awake();		
		_avatarAnimTransform = _avatarAnim.transform;
	}

	/// <summary>
	/// Unlocking makes a level Active rather than Open and, unlike the base, never runs
	/// UnlockAction.
	/// </summary>
	public override void UnLock()
	{
		CurrentState = State.Active;
	}

	public override void OnClick()
	{
		if(CurrentState == State.Close) return;
		
		GameplaySettings.Level = Id;
		GameplaySettings.Chapter = GameMapMetaManager.Instance.GetChapterForLevel(Id);

		GUISoundManager.PlayButtonClickEffect();
		animationBtn.Play(false);
		
		if(PlayerLifes.Lifes == 0)
		{
			WindowManager.Instance.ShowWidget<PopupLifes>();
		}
		else
		{
			WindowManager.Instance.ShowWidget<PopupTargets>();
		}
	}
	
	public void SetAvatar(string url, List<tk2dSpriteCollectionData> data)
	{
		_avatar.SetActive(true);
		if(CurrentState == State.Active) _avatarAnim.Play();
		
		_collectionData = data;
		
		// Matched by name; CreateAvatar names a new collection after the texture, so a match needs
		// that name to equal the url.
		_avatarData = _collectionData.Find(collection => collection.spriteCollectionName == url);

		if(_avatarGo != null) _avatarGo.SetActive(!string.IsNullOrEmpty(url));
		
		// Without a sprite yet, even a cached collection goes through the download callback, which
		// then reuses _avatarData instead of building another.
		if(_avatarData == null || _avatarSprite == null)
		{
			ImageCashService.GetTexture(url, CreateAvatar);
		} 
		else
		{
			Texture texture = _avatarData.textures[0];
			
			_avatarSprite.SetSprite(_avatarData, 0);
			_avatarSprite.scale = Vector3.one * AvatarSize / Mathf.Min(texture.width, texture.height);
		}
	}

	private void CreateAvatar(Texture2D texture)
	{
		if(texture == null || texture.width <= invalidSize || gameObject == null) return;
		
		int resolution = Mathf.Min(texture.width, texture.height);
		
		// A 200x120 texture gives resolution 120, deltaWidth 40 and deltaHeight 0, so the region
		// spans x 40 to 160.
		float deltaWidth = resolution == texture.width ? 0f : (texture.width - resolution) * 0.5f;
		float deltaHeight = resolution == texture.height ? 0f : (texture.height - resolution) * 0.5f;
		
		tk2dSpriteCollectionSize collectionSize = tk2dSpriteCollectionSize.ForTk2dCamera(FindObjectOfType<tk2dCamera>());
		Rect region = new Rect(deltaWidth, deltaHeight, resolution, resolution);
		Vector2 anchor = new Vector2(resolution * 0.5f, resolution * 0.5f);
		
		if(_avatarData == null)
		{
			_avatarData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(texture, collectionSize, region, anchor);

			if(_avatarData == null) return;

			_avatarData.spriteCollectionName = texture.name;
			
			// Stored in the caller's list so SetAvatar can find it by name later.
			_collectionData.Add(_avatarData);
		}

		if(_avatarGo == null)
		{
			_avatarGo = new GameObject{ layer = gameObject.layer };
			_avatarGo.transform.parent = _avatar.transform;
			_avatarGo.transform.localPosition = _avatar.transform.GetChild(0).localPosition;
		}

		if(_avatarSprite == null)
		{
			_avatarSprite = tk2dBaseSprite.AddComponent<tk2dSprite>(_avatarGo, _avatarData, 0);
		}
		else
		{
			_avatarSprite.SetSprite(_avatarData, 0);
		}

		_avatarSprite.scale = (Vector3.one * AvatarSize) / resolution;
		
		// One step above the first child's sprite so the avatar draws on top of it.
		_avatarSprite.SortingOrder = _avatar.transform.GetChild(0).GetComponent<tk2dSprite>().SortingOrder + 1;
		_avatarSprite.Build();
	}
	
	#region Public & Internal
	
	public override State CurrentState
	{
		set 
		{ 
			base.CurrentState = value;
			LabelActive = value != State.Close;
			StarsActive = value != State.Close;
			// Runs after the base setter, which resets IsPerfect and so moves the avatar to normal
			// height even for Close.
			_avatar.transform.localPosition = value == State.Close ? _avatarPosClose : _avatarPosNormal;
			
			ResetAnimation();
			// SetAvatar shows it again and plays the animation only when Active.
			_avatar.SetActive(false);
		}
	}
	
	private void ResetAnimation()
	{
		_avatarAnimTransform.localScale = Vector3.one;
		_avatarAnimTransform.localPosition = Vector3.zero;
	}
	
	public override bool IsPerfect
	{
		set 
		{ 
			base.IsPerfect = value;
			_avatar.transform.localPosition = value ? _avatarPosPerfect : _avatarPosNormal;
		}
	}
	#endregion
}
