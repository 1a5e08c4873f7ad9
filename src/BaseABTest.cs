/*
 * Gives each player one stored A/B variant per test. The first construction draws an index, saves
 * it under the prefix plus Name, and CaseIndex reads it back.
 */
using UnityEngine;

public abstract class BaseABTest
{
    public const string TestKeyPrefix = "ABTest_";

    protected BaseABTest()
    {
        if (!IsDistribute)
        {
            Distribute();
        }
    }
    public abstract int VariantsCount { get; }

    protected bool IsDistribute
    {
        get { return PlayerPrefs.HasKey(TestKeyPrefix + Name); }
    }

    protected void Distribute()
    {
        // Integer Random.Range excludes the upper bound, so with VariantsCount 2 the stored index
        // is 0 or 1.
        int caseIndex = Random.Range(0, VariantsCount);
        PlayerPrefs.SetInt(TestKeyPrefix + Name, caseIndex);
        PlayerPrefs.Save();
    }

    public int CaseIndex
    {
        get { return PlayerPrefs.GetInt(TestKeyPrefix + Name); }
    }

    public abstract string Name { get; }
}
