/*
 * Returns a new, empty list on every call; no level ids are looked up.
 */
using System.Collections.Generic;
using Node;

public static class LevelsService
{
    public static List<int> GetPerfectLevelIds()
    {
        return new List<int>();
    }
}
