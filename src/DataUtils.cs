/*
 * Random list helpers built on Unity's random generator, plus an in-place insertion sort driven by
 * a caller's comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DataUtils
{
    public static IEnumerable<Index2D> GetRandomSubList(List<Index2D> list, int subListSize)
    {
        if (list.Count < subListSize)
        {
            throw new ArgumentException("Can't create sublist with size " + subListSize +
                                        " from list with size " + list.Count);
        }

        // Shuffles by pairing each item with a random key and sorting by key; the first
        // subListSize items then form the sample.
        var randomizedList = new List<KeyValuePair<float, Index2D>>();

        foreach (var index2D in list)
        {
            randomizedList.Add(new KeyValuePair<float, Index2D>(UnityEngine.Random.value, index2D));
        }
        randomizedList.Sort((v1, v2) => v1.Key.CompareTo(v2.Key));

        return randomizedList.Take(subListSize).Select(kvp => kvp.Value);
    }

    public static IEnumerable<Index2D> RandomizeList(this List<Index2D> list)
    {
        var randomizedList = new List<KeyValuePair<float, Index2D>>();

        foreach (var index2D in list)
        {
            randomizedList.Add(new KeyValuePair<float, Index2D>(UnityEngine.Random.value, index2D));
        }
        randomizedList.Sort((v1, v2) => v1.Key.CompareTo(v2.Key));

        return randomizedList.Select(kvp => kvp.Value);
    }

    public static T ExtractRandomItem<T>(List<T> items)
    {
        // Range with int bounds excludes the upper bound, so the index is 0 to Count-1; items must
        // not be empty.
        int randomIndex = UnityEngine.Random.Range(0, items.Count);
        T item = items[randomIndex];
        items.RemoveAt(randomIndex);

        return item;
    }

    /// <summary>
    /// Insertion sort in place that returns the same array: each element moves left until isGreater
    /// says it exceeds its left neighbour. With a &gt; b, [3,1,2] becomes [1,3,2], then [1,2,3].
    /// </summary>
    public static T[] Sort<T>(T[] array, Func<T, T, bool> isGreater)
    {
        for (int i = 1; i < array.Length; i++)
        {
            for (int j = i; j > 0; j--)
            {
                if (isGreater(array[j], array[j - 1])) break;

                var temp = array[j];
                array[j] = array[j - 1];
                array[j - 1] = temp;
            }
        }

        return array;
    }
}
