/*
 * Chooses the resource path of a level's metadata from the stored variant. Case 0 uses the default
 * path, and any other case falls back to it when its own asset fails to load.
 */
using UnityEngine;

public class LevelsMetaABTest : BaseABTest
{
    public LevelsMetaABTest() : base()
    {
    }

    public string GetMetaPath(int levelId)
    {
        var caseIndex = CaseIndex;
        if (caseIndex == 0) return GetDefaultPath(levelId);
        // For example, level 5 in case 1 tries Metadata/Levels/1/level5.
        var casePath = GetCasePath(levelId, caseIndex);
        if (Resources.Load(casePath, typeof(TextAsset)) == null)
            return GetDefaultPath(levelId);
        return casePath;
    }

    private string GetDefaultPath(int levelId)
    {
        return "Metadata/Levels/level" + levelId;
    }

    private string GetCasePath(int levelId, int caseIndex)
    {
        return "Metadata/Levels/" + caseIndex + "/level" + levelId;
    }

    public override int VariantsCount
    {
        get { return 2; }
    }

    public override string Name
    {
        get { return "LevelsMetaABTest"; }
    }
}
