// Stand-in for the third-party JSON parser the game bundled: JSON.JsonDecode and JsonEncode on System.Text.Json.
using System.Collections;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// Decodes JSON text into plain collections: Hashtable for objects, ArrayList for arrays, double
/// for numbers, string, bool and null.
/// </summary>
public static class JSON
{
	/// <summary>
	/// The decoded value, or null when the text is null, empty or not valid JSON.
	/// </summary>
	public static object JsonDecode(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return null;
		}
		try
		{
			// A leading byte order mark may survive a download as text.
			using (JsonDocument document = JsonDocument.Parse(json.TrimStart('\uFEFF')))
			{
				return ToValue(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
		catch (System.FormatException)
		{
			return null;
		}
	}

	// Only what JSON itself needs is escaped, as the bundled parser did (no \u0027 for an apostrophe).
	static readonly JsonSerializerOptions encodeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	/// <summary>
	/// The value as JSON text: dictionaries (Hashtable) as objects, lists as arrays.
	/// </summary>
	public static string JsonEncode(object json)
	{
		return JsonSerializer.Serialize(json, encodeOptions);
	}

	static object ToValue(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					// A repeated name keeps its last value.
					table[property.Name] = ToValue(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ToValue(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
