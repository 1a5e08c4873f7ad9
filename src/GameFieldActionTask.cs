/*
 * RunActionTask subtype that passes the action through unchanged and adds no behaviour.
 */
using UnityEngine;

public class GameFieldActionTask : RunActionTask
{
	public GameFieldActionTask(System.Action action):base(action)
	{

	}
}
