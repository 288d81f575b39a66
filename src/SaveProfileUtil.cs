using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// Gathers what the OnSaveProfile and OnSaveTweaks handlers hand it and writes it to a file, one
/// "path/key=value" line each with the value as JSON. PushPath nests the keys that follow under a
/// name until the matching PopPath.
/// </summary>
public class SaveProfileUtil
{
	List<string>				m_path = new List<string>();
	Dictionary<string, string>	m_values = new Dictionary<string, string>();

	public void PushPath(string name)
	{
		m_path.Add(name);
	}

	public void PopPath()
	{
		m_path.RemoveAt(m_path.Count - 1);
	}

	public void SerialiseValue<T>(string key, ref T value)
	{
		AddValue(key, value, typeof(T));
	}

	public void AddValue(string key, object value, Type type = null)
	{
		// A SecureFloat is stored as its plain value.
		if (value is SecureFloat)
		{
			value = (float)(SecureFloat)value;
			type = typeof(float);
		}
		string path = m_path.Count == 0 ? key : string.Join("/", m_path) + "/" + key;
		m_values[path] = JsonSerializer.Serialize(value, type ?? value.GetType());
	}

	public void Write(string file)
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> pair in m_values)
		{
			lines.Add(pair.Key + "=" + pair.Value);
		}
		File.WriteAllLines(file, lines);
	}
}
