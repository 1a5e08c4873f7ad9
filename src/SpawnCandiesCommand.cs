using System.Collections.Generic;

/// <summary>
/// Shows the specials made by matches appearing where the matched candies were.
/// </summary>
public class SpawnCandiesCommand : ICommand
{
    private readonly List<SpawnSpecialCandyInfo> _spawnInfos = new List<SpawnSpecialCandyInfo>();

    public List<SpawnSpecialCandyInfo> SpawnInfos
    {
        get { return _spawnInfos; }
    }

    public void Add(SpawnSpecialCandyInfo info)
    {
        _spawnInfos.Add(info);
    }
}
