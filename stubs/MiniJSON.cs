// Stand-in for MiniJSON: JSON text to and from Hashtable / ArrayList / double / string / bool / null,
// handing the parsing and writing on to System.Text.Json.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// Turns JSON text into Hashtable, ArrayList, double, string, bool or null and back through
/// System.Text.Json; decoding gives null for empty or malformed text, and encoding passes any other
/// value to Convert.ToInt64, which throws if it cannot convert.
/// </summary>
public class MiniJSON
{
	/// <summary>Objects come back as Hashtable, arrays as ArrayList, numbers as double; null on bad input.</summary>
	public static object JsonDecode(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return null;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return FromElement(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	/// <summary>Writes dictionaries, lists, strings, numbers, bools and null.</summary>
	public static string JsonEncode(object json)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			JsonWriterOptions options = new JsonWriterOptions();
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
			{
				Write(writer, json);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	static object FromElement(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					table[p.Name] = FromElement(p.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
				{
					list.Add(FromElement(item));
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	static void Write(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string)
		{
			writer.WriteStringValue((string)value);
		}
		else if (value is bool)
		{
			writer.WriteBooleanValue((bool)value);
		}
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				writer.WritePropertyName(entry.Key.ToString());
				Write(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			writer.WriteStartArray();
			foreach (object item in (IEnumerable)value)
			{
				Write(writer, item);
			}
			writer.WriteEndArray();
		}
		else if (value is float)
		{
			writer.WriteNumberValue((float)value);
		}
		else if (value is double)
		{
			writer.WriteNumberValue((double)value);
		}
		else
		{
			writer.WriteNumberValue(Convert.ToInt64(value));
		}
	}
}
