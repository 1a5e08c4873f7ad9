/*
 * Fixed score values for matches, cleared blockers and collected items, plus a lookup that scores
 * a cleared cell by its exact runtime type.
 */
using System;
using System.Collections.Generic;

public static class Scores
{
	public const int Match3Score = 100;
	public const int Match4Score = 200;
	public const int Match5Score = 400;
	public const int MatchCrossScore = 300;

	public const int JellyRemoved = 1000;
	public const int FruitCollected = 10000;

	public const int LockRemoved = 100;
	public const int IceRemoved = 100;
	public const int PopcornRemoved = 100;
	public const int BowRemoved = 100;
	public const int GumRemoved = 300;

	public const int RemoveWithSpecialCandy = 100;

	public const int EndGameBonusTwist = 0;

	private static Dictionary<Type, int> _scoresForCells = new Dictionary<Type, int>()
	{
		{ typeof(JellyCell), JellyRemoved },
		{ typeof(StarJellyCell), JellyRemoved },
		{ typeof(LockedCell), LockRemoved },
		{ typeof(IceCell), IceRemoved },
		{ typeof(GumCell), GumRemoved },
		{ typeof(PopcornCell), PopcornRemoved }
	};

	public static int GetScoreForCell(ICell cell)
	{
		// Only the root piece of a gum cell scores; other gum pieces give 0.
		if (cell is GumCell && !(cell as GumCell).IsRoot)
			return 0;

		// The lookup matches the exact runtime type, so any type not listed, including a subclass
		// of a listed type, scores 0.
		return _scoresForCells.ContainsKey(cell.GetType()) ? _scoresForCells[cell.GetType()] : 0;
    }
}
