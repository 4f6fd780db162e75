using LitJson;

/// <summary>
/// The Contains(key) form the game calls on a JSON object (stock LitJson names it ContainsKey).
/// </summary>
public static class JsonDataExtension
{
	public static bool Contains(this JsonData json, string key)
	{
		return json.IsObject && json.ContainsKey(key);
	}
}
