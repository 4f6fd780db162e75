using LitJson;

/// <summary>
/// The player's nation war of the day: attempts left and wins.
/// </summary>
public class NationWarDymanicInfoObject
{
	public int nationWarTimes;
	public int wins;

	public NationWarDymanicInfoObject(JsonData json)
	{
		nationWarTimes = JsonToValue.Int(json, "nationWarTimes", 0);
		wins = JsonToValue.Int(json, "wins", 0);
	}
}
