/*
 * Settles the field after removals: candies fall into gaps, spawn points feed new candies, and
 * portals carry candies onward. Every move becomes a delayed command, and all of them are pushed
 * as one ParallelCommand. Chains are walked upward from cells that have no cell, or a blocked
 * cell, below them. The model is updated as each command is built, so later moves see earlier
 * results. The horizontal scan direction flips with every new instance. The state repeats while
 * HasFruitsToRemove holds or moves left free cells empty, and otherwise hands over to matching.
 */
using System.Collections.Generic;
using UnityEngine;
using MatchController.CandyFieldStates;

public class MovingCandyFieldState : BaseMovingCandyFieldState
{
	/// <summary>
	/// Static, so the flip carries across instances and consecutive states alternate between
	/// left-to-right and right-to-left scans.
	/// </summary>
	private static bool _forwardXDirection = true;

	/// <summary>
	/// Counts candies already sent out of each portal exit, to stagger teleport timing. It is
	/// cleared after each start index's chain.
	/// </summary>
	private readonly Dictionary<Index2D, int> _teleportedByIndex = new Dictionary<Index2D, int>();

	public MovingCandyFieldState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider)
	{
		_forwardXDirection = !_forwardXDirection;
	}

	public override ICandyFieldState ProcessState()
	{
		List<Index2D> startProcessingIndexes = GetStartProcessingIndexes();
		float maxSpawnTimeout = 0f;
		List<ICommand> commands = GetMoveCandiesCommandsList(startProcessingIndexes, out maxSpawnTimeout);
		// Any move command makes spawns wait at least 0.4. For example, a chain of 12 moved
		// candies gives 12 × 0.04 = 0.48, which wins.
		maxSpawnTimeout = Mathf.Max(maxSpawnTimeout, ((commands.Count <= 0) ? 0 : 1) * 0.4f);
		commands.AddRange(GetSpawnCanidesCommands(maxSpawnTimeout));
		if (commands.Count > 0)
		{
			CommandsQueue.Instance.Push(new ParallelCommand(commands));
		}
		// Another pass runs when fruits remain, or when something moved but free cells are still
		// empty. If nothing moved, empty cells alone do not cause a repeat.
		if (HasFruitsToRemove() || (commands.Count > 0 && FieldContainsNotFilledCells()))
		{
			return new MovingCandyFieldState(_field, _levelProvider);
		}
		return new MatchingCandyFieldState(_field, _levelProvider);
	}

	private bool FieldContainsNotFilledCells()
	{
		// A cell counts as unfilled only if it is a free, unlocked cell that accepts candies and
		// holds none.
		for (int i = 0; i < Field.WIDTH; i++)
		{
			for (int j = 0; j < Field.HEIGHT; j++)
			{
				FreeCell freeCell = _field.Cells.GetItem(i, j) as FreeCell;
				if (freeCell != null && !freeCell.IsLockedForActions && freeCell.IsAvailableForCandy && _field.Candies.GetItem(i, j) == null)
				{
					return true;
				}
			}
		}
		return false;
	}

	private List<ICommand> GetMoveCandiesCommandsList(List<Index2D> startProcessingIndexes, out float maxSpawnTimeout)
	{
		List<ICommand> commands = new List<ICommand>();
		int maxMovedCount = 0;
		foreach (Index2D startProcessingIndex in startProcessingIndexes)
		{
			int movedCount = AppendMoveCandiesCommandsFromIndex(commands, startProcessingIndex, startProcessingIndexes);
			if (movedCount > maxMovedCount)
			{
				maxMovedCount = movedCount;
			}
			_teleportedByIndex.Clear();
		}
		// The spawn delay follows the longest chain, at 0.04 per moved candy.
		maxSpawnTimeout = maxMovedCount * 0.04f;
		return commands;
	}

	private int AppendMoveCandiesCommandsFromIndex(List<ICommand> commands, Index2D startIndex, List<Index2D> startProcessingIndexes)
	{
		int x = startIndex.x;
		int y = startIndex.y;
		int movedCount = 0;
		// The walk ends on leaving the grid or on reaching another start index. The step == 0 test
		// lets it begin on its own start index.
		for (int step = 0; _field.Cells.Contains(x, y) && (step == 0 || !startProcessingIndexes.Contains(new Index2D(x, y))); step++)
		{
			if (_field.Candies.GetItem(x, y) != null && CanBeMoved(x, y))
			{
				// movedCount staggers each candy by 0.04 for every candy already moved in this
				// chain.
				commands.AddRange(GetMoveCandyCommands(x, y, movedCount));
				movedCount++;
			}
			FreeCell freeCell = _field.Cells.GetItem(x, y) as FreeCell;
			// At a portal exit the walk jumps to its paired PortaInIndex cell, so candies above
			// that cell are processed as part of this chain.
			if (freeCell != null && freeCell.IsPortalOut)
			{
				x = freeCell.PortaInIndex.x;
				y = freeCell.PortaInIndex.y;
			}
			else
			{
				y--;
			}
		}
		return movedCount;
	}

	private int GetTeleportedCount(Index2D teleportOutIndex)
	{
		return _teleportedByIndex.ContainsKey(teleportOutIndex) ? _teleportedByIndex[teleportOutIndex] : 0;
	}

	private void IncreseTeleportedCount(Index2D teleportOutIndex)
	{
		if (!_teleportedByIndex.ContainsKey(teleportOutIndex))
		{
			_teleportedByIndex.Add(teleportOutIndex, 0);
		}
		_teleportedByIndex[teleportOutIndex]++;
	}

	private List<ICommand> GetMoveCandyCommands(int x, int y, int previosMovedCount)
	{
		List<ICommand> commands = new List<ICommand>();
		int targetY = y;
		int targetX = x;
		ICandy candy = _field.Candies.GetItem(x, y);
		List<Index2D> indexesToMatchCheck = new List<Index2D>();
		bool moved = MoveCandyDown(ref targetX, ref targetY, indexesToMatchCheck);
		Index2D? teleportCandyIndex = GetTeleportCandyIndex(targetX, targetY);
		// A command is made when the candy fell or when its landing cell leads into a usable
		// portal.
		if (moved || teleportCandyIndex.HasValue)
		{
			commands.Add(new MoveCandyCommand(new Index2D(x, y), new Index2D(targetX, targetY), previosMovedCount * 0.04f, indexesToMatchCheck, teleportCandyIndex.HasValue));
		}
		float startDelay = 0f;
		if (teleportCandyIndex.HasValue)
		{
			// Teleport travel starts after the chain stagger plus 0.06 per candy already sent
			// through that exit. For example, the third candy in a chain with one earlier teleport
			// waits 2 × 0.04 + 1 × 0.06 = 0.14.
			startDelay = previosMovedCount * 0.04f + GetTeleportedCount(teleportCandyIndex.Value) * 0.06f;
		}
		List<Index2D> visitedTeleports = new List<Index2D>();
		while (teleportCandyIndex.HasValue)
		{
			visitedTeleports.Add(teleportCandyIndex.Value);
			targetX = teleportCandyIndex.Value.x;
			targetY = teleportCandyIndex.Value.y;
			ICommand teleportMoveInCommand = GetTeleportMoveInCommand(candy, ref targetX, ref targetY, startDelay);
			commands.Add(teleportMoveInCommand);
			IncreseTeleportedCount(teleportCandyIndex.Value);
			// Each portal leg adds 0.06 per unit of distance travelled from that exit.
			startDelay += new Vector2(teleportCandyIndex.Value.x - targetX, teleportCandyIndex.Value.y - targetY).magnitude * 0.06f;
			Index2D? nextTeleportIndex = GetTeleportCandyIndex(targetX, targetY);
			// Stopping at an already visited exit keeps portals that lead into each other from
			// looping forever.
			if (nextTeleportIndex.HasValue && visitedTeleports.Contains(nextTeleportIndex.Value))
			{
				teleportCandyIndex = null;
			}
			else
			{
				teleportCandyIndex = nextTeleportIndex;
			}
		}
		// The model is updated once, from the origin to the final landing cell, after all portal
		// legs.
		MoveCandy(new Index2D(x, y), new Index2D(targetX, targetY));
		return commands;
	}

	private ICommand GetTeleportMoveInCommand(ICandy candy, ref int x, ref int y, float startDelay)
	{
		int targetY = y;
		int targetX = x;
		List<Index2D> indexesToMatchCheck = new List<Index2D>();
		MoveCandyDown(ref targetX, ref targetY, indexesToMatchCheck);
		Index2D? teleportCandyIndex = GetTeleportCandyIndex(targetX, targetY);
		// The command flags whether its landing cell leads into another portal; x and y are
		// rewritten to that landing cell for the caller.
		MoveInCandyCommand result = new MoveInCandyCommand(candy, new Index2D(x, y), new Index2D(targetX, targetY), startDelay, indexesToMatchCheck, teleportCandyIndex.HasValue);
		x = targetX;
		y = targetY;
		return result;
	}

	private Index2D? GetTeleportCandyIndex(int x, int y)
	{
		FreeCell freeCell = _field.Cells.GetItem(x, y) as FreeCell;
		// A portal is used only when its exit cell is passable and free for a candy.
		if (freeCell.IsPortalIn && !CellIsImpassable(freeCell.PortalOutIndex) && CellIsFreeForCandy(freeCell.PortalOutIndex))
		{
			return freeCell.PortalOutIndex;
		}
		return null;
	}

	private List<ICommand> GetSpawnCanidesCommands(float spawnTimeout)
	{
		List<ICommand> commands = new List<ICommand>();
		// Columns 0 to 8 are scanned in the current direction, and each column's rows from 8 down
		// to 0.
		int startX = (_forwardXDirection ? 0 : 8);
		int endX = (_forwardXDirection ? 8 : 0);
		for (int x = startX; (_forwardXDirection) ? (x <= endX) : (x >= endX); x += ((!_forwardXDirection) ? (-1) : 1))
		{
			for (int y = 8; y >= 0; y--)
			{
				if (IsSpawnPoint(x, y))
				{
					AppendMoveInCandiesCommandsForPoint(commands, x, y, spawnTimeout);
				}
			}
		}
		return commands;
	}

	private void AppendMoveInCandiesCommandsForPoint(List<ICommand> commands, int x, int y, float spawnTimeout)
	{
		int spawnedCount = 0;
		// Spawning repeats at this point for as long as its cell stays free for a candy.
		while (CellIsFreeForCandy(x, y))
		{
			int targetY = y;
			int targetX = x;
			List<Index2D> indexesToMatchCheck = new List<Index2D>();
			MoveCandyDown(ref targetX, ref targetY, indexesToMatchCheck);
			CandyColors? colorBelow = null;
			// Only the first candy from a point looks at the colored candy just past its landing
			// cell and passes that color to GetCandyToAllocate.
			if (spawnedCount == 0 && _field.Candies.Contains(targetX, targetY + 1))
			{
				BaseColoredCandy baseColoredCandy = _field.Candies.GetItem(targetX, targetY + 1) as BaseColoredCandy;
				if (baseColoredCandy != null)
				{
					colorBelow = baseColoredCandy.Color;
				}
			}
			ICandy candy = GetCandyToAllocate(colorBelow);
			_levelProvider.LevelStats.OnCandyCreated(candy);
			Index2D? teleportCandyIndex = GetTeleportCandyIndex(targetX, targetY);
			// Each further candy from the same point waits 0.21 more; the third one waits
			// spawnTimeout + 0.42.
			float spawnDelay = spawnTimeout + spawnedCount * 0.21000001f;
			commands.Add(new MoveInCandyCommand(candy, new Index2D(x, y), new Index2D(targetX, targetY), spawnDelay, indexesToMatchCheck, teleportCandyIndex.HasValue));
			float distance = new Vector2((targetX - x), targetY - y).magnitude;
			List<Index2D> visitedTeleports = new List<Index2D>();
			while (teleportCandyIndex.HasValue)
			{
				visitedTeleports.Add(teleportCandyIndex.Value);
				targetX = teleportCandyIndex.Value.x;
				targetY = teleportCandyIndex.Value.y;
				// Portal legs of spawned candies start after 0.1 per unit of the total distance
				// travelled so far.
				float startDelay = spawnDelay + distance * 0.099999994f;
				ICommand teleportMoveInCommand = GetTeleportMoveInCommand(candy, ref targetX, ref targetY, startDelay);
				distance += new Vector2(teleportCandyIndex.Value.x - targetX, teleportCandyIndex.Value.y - targetY).magnitude;
				commands.Add(teleportMoveInCommand);
				Index2D? nextTeleportIndex = GetTeleportCandyIndex(targetX, targetY);
				if (nextTeleportIndex.HasValue && visitedTeleports.Contains(nextTeleportIndex.Value))
				{
					teleportCandyIndex = null;
				}
				else
				{
					teleportCandyIndex = nextTeleportIndex;
				}
			}
			// The candy is placed at the spawn point and then moved in the model to its final
			// cell, so the free-cell check sees the result on the next loop.
			_field.Candies.SetItem(new Index2D(x, y), candy);
			MoveCandy(new Index2D(x, y), new Index2D(targetX, targetY));
			spawnedCount++;
		}
	}

	private List<Index2D> GetStartProcessingIndexes()
	{
		List<Index2D> indexes = new List<Index2D>();
		int startX = (_forwardXDirection ? 0 : 8);
		int endX = (_forwardXDirection ? 8 : 0);
		for (int y = 8; y >= 0; y--)
		{
			for (int x = startX; (_forwardXDirection) ? (x <= endX) : (x >= endX); x += ((!_forwardXDirection) ? (-1) : 1))
			{
				FreeCell freeCell = _field.Cells.GetItem(x, y) as FreeCell;
				// Start indexes are free cells that are not portal entrances and have no cell, or
				// a blocked cell, at y + 1. They are listed from row 8 to row 0.
				if (freeCell != null && !freeCell.IsPortalIn && (!_field.Cells.Contains(x, y + 1) || _field.Cells.GetItem(x, y + 1) is BlockedCell))
				{
					indexes.Add(new Index2D(x, y));
				}
			}
		}
		return indexes;
	}
}
