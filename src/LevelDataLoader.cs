using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads a level's file into the level model and starts the level's run afresh. The file's keys are
/// the names of LevelMetadata's fields.
/// </summary>
public static class LevelDataLoader
{
    public static void SetupLevelModel(int level)
    {
        var path = new LevelsMetaABTest().GetMetaPath(level);
        var asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
        AppModel.LevelModel.Metadata = (LevelMetadata)Read(JSON.JsonDecode(asset.text), typeof(LevelMetadata));
        AppModel.LevelModel.TimeLeft = AppModel.LevelModel.Metadata.TimeLimit;
        AppModel.LevelModel.GameIsEnding = false;
        AppModel.LevelModel.PopcornsOnFieldCount = 0;
        AppModel.LevelModel.TimeBonusesCountAtScene = 0;
    }

    /// <summary>
    /// Builds a value of the type from decoded JSON: numbers, flags, enums by name or number, arrays,
    /// lists, and objects by their fields' names.
    /// </summary>
    private static object Read(object json, Type type)
    {
        if (json == null)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        if (type == typeof(int))
        {
            return int.Parse(json.ToString());
        }
        if (type == typeof(bool))
        {
            return (bool)json;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, json.ToString());
        }
        var list = json as ArrayList;
        if (type.IsArray)
        {
            var array = Array.CreateInstance(type.GetElementType(), list.Count);
            for (var i = 0; i < list.Count; i++)
            {
                array.SetValue(Read(list[i], type.GetElementType()), i);
            }
            return array;
        }
        var result = Activator.CreateInstance(type);
        if (list != null)
        {
            var itemType = type.GetGenericArguments()[0];
            foreach (var item in list)
            {
                ((IList)result).Add(Read(item, itemType));
            }
            return result;
        }
        var table = (Hashtable)json;
        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (table.ContainsKey(field.Name))
            {
                field.SetValue(result, Read(table[field.Name], field.FieldType));
            }
        }
        return result;
    }
}
