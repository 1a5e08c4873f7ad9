using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads the texts of a language from its XML file in Resources/Languages: one text element per
/// key. Russian, Ukrainian and Belarusian read the Russian file, every other language the English
/// one.
/// </summary>
public class LanguageXmlReader
{
    private const string Folder = "Languages/";

    private static LanguageXmlReader _instance;

    public static LanguageXmlReader Instance
    {
        get { return _instance ?? (_instance = new LanguageXmlReader()); }
    }

    /// <summary>
    /// The texts by key; null until a language is read.
    /// </summary>
    public Dictionary<string, string> Data { get; private set; }

    public void Read(SystemLanguage language)
    {
        var isRussian = language == SystemLanguage.Russian || language == SystemLanguage.Ukrainian || language == SystemLanguage.Belarusian;
        var asset = (TextAsset)Resources.Load(Folder + (isRussian ? SystemLanguage.Russian : SystemLanguage.English), typeof(TextAsset));
        var document = new XmlDocument();
        document.LoadXml(asset.text);
        var data = new Dictionary<string, string>();
        foreach (XmlElement text in document.DocumentElement.GetElementsByTagName("text"))
        {
            data[text.GetAttribute("key")] = text.InnerText;
        }
        Data = data;
        Debug.Log("Texts read: " + asset.name + ", " + data.Count + " keys");
    }
}
