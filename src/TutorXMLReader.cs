using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The tutorials' data by level, read once from Resources/Metadata/Tutors.xml.
/// </summary>
public class TutorXMLReader
{
    private const string Path = "Metadata/Tutors";

    private static TutorXMLReader _instance;

    public static TutorXMLReader Instance
    {
        get { return _instance ?? (_instance = new TutorXMLReader()); }
    }

    public Dictionary<int, TutorLevelData> Data { get; private set; }

    private TutorXMLReader()
    {
        Data = new Dictionary<int, TutorLevelData>();
        var document = new XmlDocument();
        document.LoadXml(((TextAsset)Resources.Load(Path, typeof(TextAsset))).text);
        foreach (XmlElement level in document.DocumentElement.GetElementsByTagName("level"))
        {
            var levelData = new TutorLevelData();
            foreach (var slot in level.GetAttribute("boostersDisabled").Split(','))
            {
                if (slot != string.Empty)
                {
                    levelData.BoostersDisabled.Add(int.Parse(slot));
                }
            }
            foreach (XmlElement step in level.GetElementsByTagName("step"))
            {
                var data = new TutorData(step.GetAttribute("text"), new Vector2(Number(step, "x"), Number(step, "y")));
                foreach (XmlElement cell in step.GetElementsByTagName("cell"))
                {
                    data.Candies.Add(new Index2D((int)Number(cell, "x"), (int)Number(cell, "y")));
                }
                levelData.Steps.Add(data);
            }
            Data[int.Parse(level.GetAttribute("id"))] = levelData;
        }
    }

    private static float Number(XmlElement element, string attribute)
    {
        return float.Parse(element.GetAttribute(attribute), System.Globalization.CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// A level's tutorial: the pre-level booster slots it disables and its steps.
/// </summary>
public class TutorLevelData
{
    public readonly List<int> BoostersDisabled = new List<int>();
    public readonly List<TutorData> Steps = new List<TutorData>();
}

/// <summary>
/// A tutorial step: its text, the hint's offset on screen, and the cells a swipe may start from.
/// </summary>
public class TutorData
{
    public readonly string TextKey;
    public readonly Vector2 Position;
    public readonly List<Index2D> Candies = new List<Index2D>();

    public TutorData(string textKey, Vector2 position)
    {
        TextKey = textKey;
        Position = position;
    }

    /// <summary>A copy whose cells a tutor may add to.</summary>
    public TutorData Copy()
    {
        var copy = new TutorData(TextKey, Position);
        copy.Candies.AddRange(Candies);
        return copy;
    }
}
