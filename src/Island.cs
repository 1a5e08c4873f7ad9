/*
 * Map island that measures its height from its mesh, records its vertical span when positioned,
 * and stays active only while an edge of the view range falls inside that span.
 */
using UnityEngine;


public class Island : AdvancedGameBehaviour {

	[SerializeField] public Vector3[] LevelsPos;
	[SerializeField] public Vector3[] BonusesPos;
	[SerializeField] public Vector3[] LocksPos;
	
	public float BorderDelta;

	private float _borderTop;
	private float _borderBottom;
	
	private void Awake()
	{
		Height = GetComponentInChildren<MeshRenderer>().renderer.bounds.size.y - BorderDelta;
	}

	public void UpdateActive(float y)
	{
		float minY = y - ViewHeight;
		float maxY = y + ViewHeight;
		
		// With bottom 0, top 1000 and ViewHeight 300, y 500 gives maxY 800, which lies inside, so
		// the island stays active.
		gameObject.SetActive((_borderBottom < maxY && _borderTop > maxY) || (_borderBottom < minY && _borderTop > minY));
	}

	#region Public & Internal
	
	public Vector2 Position 
	{ 
		get { return transform.localPosition; }
		
		// Height comes from Awake, so the top border is right only when Position is set after
		// Awake.
		set { transform.localPosition = value;
			_borderBottom = transform.localPosition.y;
			_borderTop = _borderBottom + Height; }
	}

	public float ViewHeight
	{
		private get;
		set;
	}

	public float Height
	{
		get;
		private set;
	}
	
	#endregion
}
