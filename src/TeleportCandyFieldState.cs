/*
 * Moves candies through portals: for each portal entry it takes the movable candies lined up at
 * the entry and drops them, one by one, from the paired exit cell. The field model is updated as
 * each candy moves, and the out and in animations for all portals are queued as one parallel
 * command. The field goes to filling when anything moved, and to matching otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using MatchController.CandyFieldStates;

public class TeleportCandyFieldState : BaseMovingCandyFieldState
{
    public TeleportCandyFieldState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider)
    {

    }

    public override ICandyFieldState ProcessState()
    {
        var commands = GetTeleportCandiesCommandsList();
        // The batch is queued even when it is empty, and the count then picks the next state.
        CommandsQueue.Instance.Push(new ParallelCommand(commands));
        if (commands.Count > 0)
        {
            return new FillingCandiesState(_field, _levelProvider);
        }

        return new MatchingCandyFieldState(_field, _levelProvider, null);
    }

    private List<ICommand> GetTeleportCandiesCommandsList()
    {
        var result = new List<ICommand>();
        var portalEntries = _field.PortalEnters();
        foreach (var portalIndex in portalEntries)
        {
            ProcessPortal(result, portalIndex);
        }
        return result;
    }

    private void ProcessPortal(List<ICommand> commands, Index2D portalInIndex)
    {
        if (_field.Candies.GetItem(portalInIndex) == null)
        {
            return;
        }
        var portalCell = _field.Cells.GetItem(portalInIndex);
        Index2D portalOut = (portalCell as FreeCell).PortalOutIndex;
        // Counts movable candies from the entry towards lower y, stopping at a cell already
        // changed in the current processing pass; for an entry at y=5 with movable candies at 5, 4
        // and 3 and a blocked one at 2, the result is 3.
        int availableCandies = AvailableCandiesBeforePoint(portalInIndex);
        if (availableCandies <= 0)
        {
            return;
        }

        var availableCandiesList = new List<ICandy>();
        int count = 0;
        var moveinCommands = new ParallelCommand();
        // The entry candy goes first and later ones come from lower y; each drops from the exit as
        // far as it can fall, and the loop stops early once the exit cell is occupied.
        while (count < availableCandies && CellIsFreeForCandy(portalOut.x, portalOut.y))
        {
            Index2D candyIndex = new Index2D(portalInIndex.x, portalInIndex.y - count);
            availableCandiesList.Add(_field.Candies.GetItem(candyIndex));
            int x = portalOut.x;
            int y = portalOut.y;
            var movedIndexes = new List<Index2D>();
            MoveCandyDown(ref x, ref y, movedIndexes, 0);
            var movedCandy = _field.Candies.GetItem(candyIndex);
            // Each further candy appears about 0.1 s after the previous one.
            moveinCommands.Append(new MoveInCandyCommand(movedCandy, portalOut, new Index2D(x, y), count * 0.099999994f, movedIndexes, false));
            MoveCandy(candyIndex,new Index2D(x,y));
            count++; 
        }
        if (count <= 0)
        {
            return;
        }
        // The move-out starts at the lowest-y candy that moved: with the entry at y=5 and three
        // candies moved, it starts at y=3.
        var move = new MoveOutCandiesCommand(new Index2D(portalInIndex.x, portalInIndex.y - count + 1) , count , portalInIndex, 0);
        commands.Add(move);
        commands.Add(moveinCommands);
    }

    private int AvailableCandiesBeforePoint(Index2D index)
    {
        int startY = index.y;
        while (CandyCanBeMoved(new Index2D(index.x, startY)) && _field.Cells.GetItem(index.x, startY).ChangeStateIndex != _field.CurrentProcessingStateIndex)
        {
            startY--;
        }
        return index.y - startY;
    }
}
