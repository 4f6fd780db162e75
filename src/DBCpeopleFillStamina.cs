/*
 * Fills the given villagers' stamina on the server and writes the reply back into the local tribe.
 * The extension waits on pushAndWait and ignores the result. On success, execute matches each
 * returned entry to a villager by id and updates that villager's stamina and the tribe's honey.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

[APItype.InformServerWithACK]
public static class DBCpeopleFillStaminaExt
{
	/// <summary>
	/// Fills the villagers' stamina with honey on the server; the reply sets their stamina.
	/// </summary>
	public static IEnumerator peopleFillStamina(this DatabaseManager dbm, List<int> peopleIds)
	{
		return dbm.commandQueue.pushAndWait(new DBCpeopleFillStamina(dbm, peopleIds), delegate { });
	}
}

public class DBCpeopleFillStamina : DBCommandBase
{
	public DBCpeopleFillStamina(DatabaseManager dbm, List<int> peopleIds) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "PeopleAction/peopleFillStamina";
		apiDebugCode = "PFST";
		data["peopleIds"] = JsonMapper.ToObject(JsonMapper.ToJson(peopleIds));
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());

		if(result.isSuccess) {
			foreach (JsonData filled in result.data["people"]) {
				// The entry's id is read with -1 as the fallback. A villager that is not found is
				// skipped, and the current stamina is passed as the fallback.
				People people = dbm.tribeInfo.people.Find(x => x.id == JsonToValue.Int(filled, "id", -1));
				if (people != null)
					people.stamina = JsonToValue.Int(filled, "stamina", people.stamina);
			}
			dbm.tribeInfo.honey = JsonToValue.Int(result.data, "honey", dbm.tribeInfo.honey);
		}
		executing = Status.completed;
	}
}
