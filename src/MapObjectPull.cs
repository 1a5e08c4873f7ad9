/*
 * Pool of map buttons loaded from one Resources path: Get hands out the first stored button,
 * instantiating one when empty, and Set deactivates buttons and stores them. New buttons go under
 * the static Parent, so it should be set before the constructor pre-creates startCount buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapObjectPull {
	
	public static Transform Parent;

	private readonly string _path;
	private readonly List<MapButton> _pull;

	public MapObjectPull(string path, int startCount)
	{
		_path = path;
		_pull = new List<MapButton>();
		for(int i=0; i<startCount; i++) Add();
	}

	public MapButton Get()
	{
		if(_pull.Count == 0) Add();

		MapButton button = _pull[0];
		button.gameObject.SetActive(true);
		_pull.RemoveAt(0);
		return button;
	}

	public void Set(MapButton button)
	{
		button.gameObject.SetActive(false);
		_pull.Add(button);
	}

	public void Set(List<MapButton> buttons)
	{
		foreach(MapButton button in buttons)
		 button.gameObject.SetActive(false);
		 
		_pull.AddRange(buttons);
	}

	private void Add()
	{
		var button = Object.Instantiate(Resources.Load(_path)) as GameObject;
		button.transform.parent = Parent;
		Set(button.GetComponent<MapButton>());
	}
}
