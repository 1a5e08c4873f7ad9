/*
 * Defines an IEvent implementation with no fields, so instances carry no data.
 */
using UnityEngine;

public class LanguageChangeEvent : IEvent
{
	public LanguageChangeEvent() {}
}
