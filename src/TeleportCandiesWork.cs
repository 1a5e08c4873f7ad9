/*
 * Moves candy views between indexes at once, with no animation. Each record maps a source to a
 * destination. The view is repositioned and its grid reference moved, and the work finishes in its
 * constructor.
 */
using UnityEngine;

public class TeleportCandiesWork : BaseFieldWork
{
	public TeleportCandiesWork(ICandyFieldView fieldView, TeleportCandiesCommand command) : base(fieldView, command)
	{
		foreach (var record in command.TeleportRecords)
		{
			ICandyView fromItem = fieldView.CandyViews.GetItem(record.Key);
			// An empty source is logged and skipped.
			if (fromItem == null)
			{
				Debug.LogError("Can't teleport empty candy from " + record.Key + " to " + record.Value);
				continue;
			}
			fromItem.transform.localPosition = GameFieldHelper.IndexToWorld(record.Value, _fieldView.FieldDimensions);
			// The source is cleared before the destination is set, and records apply in order. So
			// a later record whose source is an earlier destination moves that candy again.
			fieldView.CandyViews.SetItem(record.Key, null);
			fieldView.CandyViews.SetItem(record.Value, fromItem);
		}
		_isDone = true;
	}
}
