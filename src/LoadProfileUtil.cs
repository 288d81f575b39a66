using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// Reads a file written by SaveProfileUtil and hands its values to the OnLoadProfile and
/// OnLoadTweaks handlers. A key missing from the file leaves the value as it was.
/// </summary>
public class LoadProfileUtil
{
	List<string>				m_path = new List<string>();
	Dictionary<string, string>	m_values = new Dictionary<string, string>();

	public LoadProfileUtil(string file)
	{
		foreach (string line in File.ReadAllLines(file))
		{
			int split = line.IndexOf('=');
			m_values[line.Substring(0, split)] = line.Substring(split + 1);
		}
	}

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
		value = (T)GetValue(key, typeof(T), value);
	}

	/// <summary>
	/// The stored value, or defaultValue (the type's default when none is given) if there is none.
	/// </summary>
	public object GetValue(string key, Type type, object defaultValue = null)
	{
		string text;
		string path = m_path.Count == 0 ? key : string.Join("/", m_path) + "/" + key;
		if (!m_values.TryGetValue(path, out text))
		{
			return defaultValue ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
		}
		if (type == typeof(SecureFloat))
		{
			return (SecureFloat)JsonSerializer.Deserialize<float>(text);
		}
		return JsonSerializer.Deserialize(text, type);
	}
}
