// Stand-in for the MiniJSON library: only the member the game calls, handed on to the JsonFx
// stand-in, which reads with System.Text.Json.
using System.Collections.Generic;
using JsonFx.Json;

public static class MiniJsonExtensions
{
	/// <summary>
	/// Parses a JSON object: nested objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;,
	/// numbers as long when whole else double. Malformed JSON throws.
	/// </summary>
	public static Dictionary<string, object> dictionaryFromJson(this string json)
	{
		return JsonReader.Deserialize<Dictionary<string, object>>(json);
	}
}
