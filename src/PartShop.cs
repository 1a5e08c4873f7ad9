/*
 * Shows the GameObject's own name on its label at Start.
 */
using UnityEngine;

public class PartShop : AdvancedBehaviour
{
	[SerializeField] private UILabel _label;
	
	private void Start()
	{
		_label.text = name;
	}

	private void OnDestroy()
	{
		_label = null;
	}

	private void OnClick()
	{
		
	}
}
