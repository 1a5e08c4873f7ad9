using System;
using System.Collections.Generic;

/// <summary>
/// The few LINQ helpers the scripts call by class name.
/// </summary>
public static class LinqExtensions
{
    public static IEnumerable<TR> Select<TS, TR>(IEnumerable<TS> source, Func<TS, TR> selector)
    {
        foreach (var item in source)
        {
            yield return selector(item);
        }
    }

    public static List<TS> ToList<TS>(IEnumerable<TS> source)
    {
        return new List<TS>(source);
    }
}
