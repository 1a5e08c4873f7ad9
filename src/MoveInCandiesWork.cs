/*
 * Drops a column of candy views into the field from just off SpawnIndex. Each view is created at
 * the spawn position, registered in its final slot at once and tweened into place. The work is
 * done when every tween has finished.
 */
using UnityEngine;

public class MoveInCandiesWork : BaseFieldWork
{
	private const float DeltaYPosition = -1;
	private const float DeltaZPerCandy = 0.0f;
	private MoveInCandiesCommand _command;

	private int _doneWorks;
	private int _totalWorks;

	public MoveInCandiesWork(ICandyFieldView fieldView, MoveInCandiesCommand command) : base(fieldView, command)
	{
		_command = command;

		CreateCandiesAndSetTweens();
	}

	private void CreateCandiesAndSetTweens()
	{
		// Start stagger between candies is 0.21 s for new candies and 0.10 s otherwise.
		var delayPerCandy = 0.06f + (_command.IsNewCandies ? 0.15f : 0.04f);

		for (int i = 0; i < _command.Candies.Count; i++)
		{
			// Candy i lands MoveDeltaY - i rows from SpawnIndex and travels one row more, because
			// it starts DeltaYPosition (-1) rows off. For example, with MoveDeltaY 3, candy 0
			// lands at +3 and travels 4 rows, and candy 1 lands at +2, travels 3 and starts one
			// stagger later.
			var deltaYIndex = _command.MoveDeltaY - i;
			// DeltaZPerCandy is zero, so every view gets the same z.
			var candyView = CreateCandyView(_command.Candies[i], DeltaZPerCandy * deltaYIndex);
			var movedIndex = new Index2D(_command.SpawnIndex.x, _command.SpawnIndex.y + deltaYIndex);
			_fieldView.CandyViews.SetItem(movedIndex, candyView);

			var deltaY = deltaYIndex - DeltaYPosition;
			var percent = deltaY / Field.HEIGHT;
			var delta = new Vector2(0, -deltaY * _fieldView.FieldDimensions.y / Field.HEIGHT);
			SetTween(movedIndex.x, movedIndex.y, percent, _command.Timeout + delayPerCandy * i, delta);
		}
	}

	private BaseCandyView CreateCandyView(ICandy candy, float deltaZ)
	{
		var candyView = ViewFactory.CreateCandyView(candy);
		candyView.transform.parent = _fieldView.transform;
		candyView.transform.localPosition = (Vector3) GameFieldHelper.IndexToWorld(_command.SpawnIndex, _fieldView.FieldDimensions, 0.0f, DeltaYPosition) +
			new Vector3(0, 0, deltaZ);
		if ((candy is ISpecialCandy) && ((candy as ISpecialCandy).IsActivated))
		{
			candyView.EnableActivatedState();
		}
		return candyView;
	}

	private void SetTween(int x, int y, float percent, float timeout, Vector2 delta)
	{
		var candy = _fieldView.CandyViews.GetItem(x, y);
		if (candy == null)
		{
			return;
		}
		GameTweenManager.Instance.MoveInCandyTween(candy, timeout, percent, 0.53999996f, new Vector2(candy.transform.localPosition.x + delta.x, candy.transform.localPosition.y + delta.y), OnTweenFinished);
		_totalWorks++;
	}

	private void OnTweenFinished(ICandyView item)
	{
		_doneWorks++;

		GameSoundsManager.PlayCandiesDroppedEffect();
	}

	public override bool IsDone
	{
		get { return _doneWorks >= _totalWorks; }
	}
}
