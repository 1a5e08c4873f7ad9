/*
 * Runs the once-per-move upkeep of special board cells after a player move settles. ProcessState
 * first grows one popcorn, then ticks bomb timers, where a blast ends the level as a loss. It then
 * fires cannons that drop jelly onto random free cells, and lets crystals recolour a neighbouring
 * candy. Every change is written to the field model right away and queued on CommandsQueue for
 * animation. The next state is matching when a crystal recoloured something, and a status check
 * otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MatchController.CandyFieldStates;

public class ProcessSpecialCellsCandyFieldState : BaseCandyFieldState
{
    /// <summary>
    /// Four orthogonal neighbour offsets, built once in the static constructor, shared by all
    /// instances and shuffled on each lookup when choosing where popcorn grows.
    /// </summary>
    private static List<Index2D> _deltaIndexes; 
    public ProcessSpecialCellsCandyFieldState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider)
    {
        // The game state is evaluated as soon as this state is created, before ProcessState runs.
        levelProvider.GameStateController.ProcessGameState();
    }

    static ProcessSpecialCellsCandyFieldState()
    {
        _deltaIndexes = new List<Index2D> {new Index2D(-1, 0), new Index2D(1, 0), new Index2D(0, -1), new Index2D(0, 1)};
    }

    public override ICandyFieldState ProcessState()
    {
        // Upkeep happens once per move: if CandyMoves has not grown since the last processed
        // value, or the game is no longer in play, nothing is done.
        if (_levelProvider.LevelStats.LastProcessedCandyMoves == _levelProvider.LevelStats.CandyMoves || _levelProvider.LevelStats.GameStatus != GameState.Game)
        {
            return new CheckStatusFieldState(_field, _levelProvider);
        }

        // The flag is raised by a successful player move and cleared here, so popcorn grows at
        // most once per move.
        if (_levelProvider.LevelStats.SpawnPopcornAwailable)
        {
            SpawnPopcorn();
            _levelProvider.LevelStats.SpawnPopcornAwailable = false;
        }
        // A bomb reaching zero ends the level as a loss before cannons or crystals get to act.
        bool isBlast = ProcessBombs();
        if (isBlast)
        {
            Loose();
            return new CheckStatusFieldState(_field, _levelProvider);
        }

        ProcessCannons();
        _levelProvider.LevelStats.LastProcessedCandyMoves = _levelProvider.LevelStats.CandyMoves;

        // Recoloured candies can form new lines, so any change sends the field back to matching
        // with no precomputed matches.
        bool crystalProcessing = ProcessCrystals();
        if (crystalProcessing)
        {
            return new MatchingCandyFieldState(_field, _levelProvider, null);
        }
        return new CheckStatusFieldState(_field, _levelProvider);
    }

    private bool ProcessBombs()
    {
        if (_levelProvider.LevelStats.BombsCountAtScene <= 0)
        {
            return false;
        }

        bool isBlast = false;
        var commands = new ParallelCommand();
        _field.Candies.ForEach((x, y, candy) =>
        {
            var bomb = candy as BombCandy;
            // Bombs created during the current move skip this tick; every other bomb loses one,
            // and a bomb at 1 drops to 0, which also queues its blast.
            if (bomb != null && bomb.CreationMoveCount != _levelProvider.LevelStats.CandyMoves)
            {
                bomb.Timer--;
                commands.Append(new UpdateBombTimerCommand(new Index2D(x, y), bomb.Timer));
                if (bomb.Timer <= 0)
                {
                    isBlast = true;
                    commands.Append(new BlastBombCommand(new Index2D(x, y)));
                }
            }
        });
        // The batch is queued whenever bombs are counted on the scene, even if no bomb ticked.
        CommandsQueue.Instance.Push(commands);
        return isBlast;
    }

    private void ProcessCannons()
    {
        var cannons = _field.AllCellsByType(typeof(CannonCell));
        if (cannons.Count == 0)
        {
            return;
        }
        // Free cells are shuffled once and each unlocked cannon takes the next one, so no two
        // cannons target the same cell and firing stops when the cells run out.
        var freeCellsIndexes = GetAvailableCellsToSpawnJelly().RandomizeList().ToList();
        var commands = new List<ICommand>();
        foreach (var index2D in cannons)
        {
            if (freeCellsIndexes.Count <= 0)
            {
                break;
            }
            CannonCell cannonCell = _field.Cells.GetItem(index2D).FindChild(typeof(CannonCell)) as CannonCell;
            // A locked cannon is skipped without using up a free cell.
            if (cannonCell.LockStage > 0)
            {
                continue;
            }
            Index2D jellyIndex = freeCellsIndexes[0];
            freeCellsIndexes.RemoveAt(0);
            commands.Add(GetSpawnJellyCommand(jellyIndex, index2D));
        }
        if (commands.Count > 0)
        {
            CommandsQueue.Instance.Push(new ParallelCommand(commands));
        }
    }

    private bool ProcessCrystals()
    {
        var crystals = _field.AllCellsByType(typeof(CrystalCell));
        if (crystals.Count == 0)
        {
            return false;
        }

        // Shared by all crystals in this pass, so two crystals never recolour the same candy.
        var ignoreIndexes = new List<Index2D>();
        var commands = new List<ICommand>();
        foreach (var index2D in crystals)
        {
            CandyColors color = ((_field.Cells.GetItem(index2D) as FreeCell).FindChild(typeof(CrystalCell)) as CrystalCell).Color;
            ChangeAroundCandyColor(index2D, color, ignoreIndexes, commands);
        }
        if (commands.Count > 0)
        {
            CommandsQueue.Instance.Push(new ParallelCommand(commands));
        }

        // True when at least one candy changed colour.
        return ignoreIndexes.Count > 0;
    }

    /// <summary>
    /// Picks one random neighbour that holds an ordinary candy of another colour, is not locked and
    /// was not already recoloured in this pass. It replaces that candy with a new one of the
    /// crystal's colour that keeps the bonus-time flag, and records the animation; it returns false
    /// when no neighbour qualifies.
    /// </summary>
    private bool ChangeAroundCandyColor(Index2D index, CandyColors color, List<Index2D> ignoreIndexes, List<ICommand> commands)
    {
        List<Index2D> availableIndexes = GetAroundIndexes(index, true);
        var indexesToChange = new List<Index2D>();
        foreach (var index2D in availableIndexes)
        {
            ICell cell = _field.Cells.GetItem(index2D);
            var candy = _field.Candies.GetItem(index2D) as OrdynaryCandy;
            if (candy != null && candy.Color != color && !cell.IsLockedForActions && !ignoreIndexes.Contains(index2D))
            {
                indexesToChange.Add(index2D);
            }
        }

        if (indexesToChange.Count == 0)
        {
            return false;
        }

        Index2D changedIndex = indexesToChange[Random.Range(0, indexesToChange.Count)];
        ignoreIndexes.Add(changedIndex);
        var prevCandy = _field.Candies.GetItem(changedIndex) as OrdynaryCandy;
        var newCandy = new OrdynaryCandy(color, prevCandy.WithBonusTime);
        _field.Candies.SetItem(changedIndex, newCandy);
        UpdateCellsStateIndex(changedIndex.x, changedIndex.y);
        commands.Add(new ChangeCandyColorCommand(index, changedIndex, newCandy));
        return true;
    }

    private bool SpawnPopcorn()
    {
        // Popcorn already on the field is used as a source only while the counter is positive;
        // popcorn-producing cells are always sources.
        var popcornSources = AppModel.LevelModel.PopcornsOnFieldCount > 0 ? _field.AllCellsByType(typeof(PopcornCell), false) : new List<Index2D>();
        popcornSources.AddRange(_field.AllCellsByType(typeof(PopcornPecsCell)));
        if (popcornSources.Count <= 0)
        {
            return false;
        }
        // Sources are tried in random order, and the first one with a usable neighbour spawns a
        // single popcorn.
        foreach (var index2D in popcornSources.RandomizeList())
        {
            Index2D? aroundCellToSpawnPopcorn = GetAroundCellToSpawnPopcorn(index2D);
            if (aroundCellToSpawnPopcorn.HasValue)
            {
                SpawnPopcorn(aroundCellToSpawnPopcorn.Value);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The cell model gains the popcorn immediately, and the counter rise lets this new popcorn act
    /// as a source on later moves.
    /// </summary>
    private void SpawnPopcorn(Index2D index)
    {
        PopcornCell popcorn = new PopcornCell();
        _field.Cells.GetItem(index).AddChild(popcorn);
        AppModel.LevelModel.PopcornsOnFieldCount++;
        CommandsQueue.Instance.Push(new SpawnCellCommand(index, popcorn));
    }

    private Index2D? GetAroundCellToSpawnPopcorn(Index2D index)
    {
        foreach (var point in _deltaIndexes.RandomizeList())
        {

            if (CellAvailableForPopcorn(index.x + point.x, index.y + point.y))
            {
                return new Index2D(index.x + point.x, index.y + point.y);
            }
        }
        
        return null;
    }

    private bool CellAvailableForPopcorn(int x, int y)
    {
        // The bounds tests come first, so the short-circuiting && keeps GetItem from being called
        // outside the grid; the target must also hold a candy and be unlocked.
        return y >= 0 && y < Field.HEIGHT && x >= 0 && x < Field.WIDTH && _field.Candies.GetItem(x,y) != null && !_field.Cells.GetItem(x,y).IsLockedForActions;
    }

    private ICommand GetSpawnJellyCommand(Index2D jellyIndex, Index2D cannonIndex)
    {
        ICell cell = _field.Cells.GetItem(jellyIndex);
        ICell jelly;
        // A cell that already has jelly gets a star jelly layered on top instead of a second plain
        // jelly.
        if (cell.FindChild(typeof(JellyCell)) == null)
        {
            jelly = new JellyCell();
        }
        else
        {
            jelly = new StarJellyCell();
        }
        _field.Cells.GetItem(jellyIndex).AddChild(jelly);
        return new CannonSpawnCellCommand(cannonIndex, jellyIndex, jelly);
    }

    private bool CellAvailableForJelly(ICell cell, int x, int y)
    {
        return y >= 0 && y < Field.HEIGHT && x >= 0 && x < Field.WIDTH && _field.Candies.GetItem(x,y) != null && !cell.IsLockedForActions;
    }

    private List<Index2D> GetAvailableCellsToSpawnJelly()
    {
        var result = new List<Index2D>();

        _field.Cells.ForEach((x,y,cell) =>
        {
            if (CellAvailableForJelly(cell, x, y))
            {
                result.Add(new Index2D(x,y));
            }
        });

        return result;
    }
}
