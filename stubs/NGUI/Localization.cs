// Stand-in for the UI library: the texts of the current language by key; without loaded texts a key reads as itself.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	private static Dictionary<string, string[]> mDictionary;
	private static string[] mLanguages;
	private static string mLanguage;

	/// <summary>The languages of the "Localization" text resource (a table: KEY,Lang1,Lang2... then key,text1,text2...).</summary>
	public static string[] knownLanguages
	{
		get { Load(); return mLanguages; }
	}

	/// <summary>Switching the language re-localizes every interface (OnLocalize is broadcast under each UIRoot).</summary>
	public static string language
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			foreach (UIRoot root in Object.FindObjectsOfType<UIRoot>())
				root.gameObject.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The text of the key in the current language, or the key itself.</summary>
	public static string Get(string key)
	{
		Load();
		string[] texts;
		int index = System.Array.IndexOf(mLanguages, mLanguage);
		if (key != null && index >= 0 && mDictionary.TryGetValue(key, out texts) && index < texts.Length)
			return texts[index];
		return key;
	}

	private static void Load()
	{
		if (mDictionary != null) return;
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		var asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null || string.IsNullOrEmpty(asset.text)) return;
		string[] lines = asset.text.Replace("\r", "").Split('\n');
		string[] header = lines[0].Split(',');
		mLanguages = new string[header.Length - 1];
		System.Array.Copy(header, 1, mLanguages, 0, mLanguages.Length);
		for (int i = 1; i < lines.Length; i++)
		{
			int comma = lines[i].IndexOf(',');
			if (comma <= 0) continue;
			mDictionary[lines[i].Substring(0, comma)] = lines[i].Substring(comma + 1).Replace("\\n", "\n").Split(',');
		}
	}
}
