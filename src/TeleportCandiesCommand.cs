using System.Collections.Generic;

/// <summary>
/// Shows candies passing from portal entries to exits.
/// </summary>
public class TeleportCandiesCommand : ICommand
{
    public TeleportCandiesCommand(List<KeyValuePair<Index2D, Index2D>> teleportRecords)
    {
        TeleportRecords = teleportRecords;
    }

    public List<KeyValuePair<Index2D, Index2D>> TeleportRecords { get; private set; }
}
