/*
 * Language choice and string lookup: the language lives in PlayerPrefs, defaulting to the system
 * language, and setting it reloads the language table, publishes a change event and saves the
 * choice.
 */
using System;
using UnityEngine;

public static class Translator {

	public static void Init()
	{
		if(LanguageXmlReader.Instance.Data != null) return;
		// Self-assignment loads the table for the saved language when none is loaded.
		Language = Language;
	}
	
	
	public static bool IsRussian
	{
		get { return Language == SystemLanguage.Russian || Language == SystemLanguage.Ukrainian || Language == SystemLanguage.Belarusian; }
	}	
	/// <summary>
	/// Missing keys come back unchanged.
	/// </summary>
	public static string Translate(string key) { return LanguageXmlReader.Instance.Data.ContainsKey(key) ? LanguageXmlReader.Instance.Data[key] : key; }
	
	public static SystemLanguage Language { get
		{
			return (SystemLanguage)Enum.Parse(typeof(SystemLanguage), PlayerPrefs.GetString("Language", Application.systemLanguage.ToString()));
		}
		
		set
		{
			LanguageXmlReader.Instance.Read(value);
			EventsBus.Publish(new LanguageChangeEvent());
			PlayerPrefs.SetString("Language", value.ToString());
			PlayerPrefs.Save();
		}
		
	}
}
