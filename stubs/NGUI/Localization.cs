// Stand-in for NGUI's Localization: looks texts up by key in a language table of "key = value"
// lines from a TextAsset. A key missing from the table (or with no table loaded) comes back as is.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization g_instance = null;

	Dictionary<string, string> m_table = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (g_instance == null)
			{
				g_instance = new Localization();
			}
			return g_instance;
		}
	}

	/// <summary>The host hands in the language; null empties the table. Blank and "//" lines are skipped.</summary>
	public static void Load(TextAsset language)
	{
		Dictionary<string, string> table = new Dictionary<string, string>();
		string text = language != null ? language.text : null;
		if (text != null)
		{
			foreach (string rawLine in text.Split('\n'))
			{
				string line = rawLine.Trim();
				int equals = line.IndexOf('=');
				if (line.StartsWith("//") || equals <= 0)
				{
					continue;
				}
				string key = line.Substring(0, equals).Trim();
				table[key] = line.Substring(equals + 1).Trim().Replace("\\n", "\n");
			}
		}
		instance.m_table = table;
	}

	public string Get(string key)
	{
		string value;
		if (key != null && m_table.TryGetValue(key, out value))
		{
			return value;
		}
		return key;
	}
}
