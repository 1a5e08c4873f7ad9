/*
 * Counts the start offer down on this object's UILabel every frame; once time runs out it shows
 * offerTimeOff and disables itself.
 */
using System;
using UnityEngine;

public class PartOfferTimer : MonoBehaviour
{
	private DateTime _firstOpenTime;
	private UILabel _label;

	private void Awake()
	{
		_firstOpenTime = AppModel.StartOffer.FirstOpenTime;
		_label = GetComponent<UILabel>();
	}
	
	private void Update()
	{
		// Remaining time is the offer length minus the time since first open. For example, 1 day 2
		// h 5 min 7 s reads as 1, the offerDay text and 2:05:07, while 5 min 7 s reads as 05:07.
		var timeDelta = StartOfferABTest.OfferTime - (DateTime.Now - _firstOpenTime);
		if (timeDelta.TotalMilliseconds > 0)
		{
			_label.text = string.Concat(timeDelta.Days > 0 ? timeDelta.Days + " " + Translator.Translate("offerDay") + " " : string.Empty,
										timeDelta.Hours > 0 ? timeDelta.Hours + ":" : string.Empty, 
										timeDelta.Minutes < 10 ? "0" : string.Empty, timeDelta.Minutes, ":", 
										timeDelta.Seconds < 10 ? "0" : string.Empty, timeDelta.Seconds);
		}
		else
		{
			_label.text = Translator.Translate("offerTimeOff");
			enabled = false;
		}
	}
}
