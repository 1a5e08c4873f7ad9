/*
 * On each change of the sibling UIToggle, plays the Activate tweens with the new value and the
 * Deactivate tweens with the opposite value. Null entries are skipped, and nothing happens while
 * the component is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(UIToggle))]

public class UIToggledTween : MonoBehaviour {

	public List<UITweener> Activate;
	public List<UITweener> Deactivate;

	void Awake()
	{
		var toggle = GetComponent<UIToggle>();
		EventDelegate.Add(toggle.onChange, Toggle);
	}
	public void Toggle()
	{
		var state = UIToggle.current.value;
		if (!enabled)return;
		foreach (var tween in Activate)
			Set(tween, state);
		foreach (var tween in Deactivate)
			Set(tween, !state);
	}

	void Set(UITweener tween,bool state)
	{
		if (tween != null)
			tween.Play(state);
	}
}
