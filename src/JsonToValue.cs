/*
 * Each reader looks the key up through get and converts only a value of an accepted kind, so a
 * missing or wrongly typed field yields the caller's default.
 */
namespace LitJson
{
	/// <summary>
	/// Reads one value of a JSON object; a missing key, or a value of another kind, gives back the
	/// default. Long and Float also accept whole-number values.
	/// </summary>
	public static class JsonToValue
	{
		static JsonData get(JsonData json, string key)
		{
			// A null argument or a non-object node, such as an array, is treated like a missing
			// key.
			if (json == null || !json.IsObject || !json.ContainsKey(key))
				return null;
			return json[key];
		}

		public static int Int(JsonData json, string key, int defaultValue)
		{
			JsonData v = get(json, key);
			// A value stored as a long gives the default here, not a truncated number.
			return v != null && v.IsInt ? (int)v : defaultValue;
		}

		public static long Long(JsonData json, string key, long defaultValue)
		{
			JsonData v = get(json, key);
			if (v != null && v.IsLong)
				return (long)v;
			// An int value widens, so 5 stored as an int yields 5L.
			return v != null && v.IsInt ? (int)v : defaultValue;
		}

		public static float Float(JsonData json, string key, float defaultValue)
		{
			JsonData v = get(json, key);
			if (v != null && v.IsDouble)
				return (float)(double)v;
			if (v != null && v.IsLong)
				return (long)v;
			return v != null && v.IsInt ? (int)v : defaultValue;
		}

		public static bool Bool(JsonData json, string key, bool defaultValue)
		{
			JsonData v = get(json, key);
			return v != null && v.IsBoolean ? (bool)v : defaultValue;
		}

		public static string String(JsonData json, string key)
		{
			return String(json, key, null);
		}

		public static string String(JsonData json, string key, string defaultValue)
		{
			JsonData v = get(json, key);
			return v != null && v.IsString ? (string)v : defaultValue;
		}

		public static int[] IntArray(JsonData json, string key)
		{
			return IntArray(json, key, new int[0]);
		}

		public static int[] IntArray(JsonData json, string key, int[] defaultValue)
		{
			JsonData v = get(json, key);
			if (v == null || !v.IsArray)
				return defaultValue;
			int[] r = new int[v.Count];
			for (int i = 0; i < r.Length; i++)
				r[i] = (int)v[i];
			return r;
		}
	}
}
