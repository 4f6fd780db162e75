/*
 * Logs the player in with the device's advertising id. On success it fills the DatabaseManager
 * with the session, user, settings, tribe, missions, cutscenes, guild summary and friend list from
 * the reply. The extension fetches the id only when it has none yet, then queues the command and
 * polls until it completes. It checks no result itself.
 */
using System.Collections;
using UnityEngine;
using LitJson;

[APItype.RequestingData]
public static class DBCloginExt
{
	/// <summary>
	/// Sends the device id (fetched once) and keeps the session and the player that come back. A
	/// failure has already shown its dialog and rebooted inside the command.
	/// </summary>
	public static IEnumerator login(this DatabaseManager dbm)
	{
		if (string.IsNullOrEmpty(AdvertisingId.val))
			yield return dbm.StartCoroutine(AdvertisingId.fetch());

		DBClogin command = new DBClogin(dbm, AdvertisingId.val);
		dbm.commandQueue.push(command);

		while(command.executing != DBCommandBase.Status.completed)
			yield return null;
	}
}

public class DBClogin : DBCommandBase
{
	public DBClogin(DatabaseManager dbm, string deviceId) : base(dbm)
	{
		// The queue runs a command at once when its priority value is lower than the running
		// command's. So this priority decides whether a login can cut in.
		priority = connectOptPriority;
		targetAPI = "MemberAction/login";
		apiDebugCode = "LOGIN";

		data["deviceId"] = deviceId;
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());

		if(result.isSuccess) {
			dbm.id = JsonToValue.Long(result.data, "id", 0);
			dbm.loginHash = JsonToValue.Long(result.data, "loginHash", 0);
			dbm.userInfo = new UserInfoObject(result.data["userInfo"]);
			dbm.readSettings(result.data["settings"]);
			dbm.tribeInfo = new TribalInfoObject(result.data["tribal"]);
			dbm.missionCenter.read(result.data["missions"], result.data["settings"]["missionSettings"]);
			// This is cleared first so a repeated login drops cutscenes that the new reply no
			// longer lists.
			dbm.cutscenes.Clear();
			foreach (string name in result.data["cutscenes"].Keys)
				dbm.cutscenes[name] = new Cutscene(result.data["cutscenes"][name]);
			// Without a bandSummary key an empty summary is used, so a successful login never
			// leaves guildSummary null.
			dbm.guildSummary = result.data.Contains("bandSummary") ? new GuildSummaryInfoObject(result.data["bandSummary"]) : new GuildSummaryInfoObject();
			dbm.socialHub.setMyFriendList(result.data);
			Debug.Log("Logged in as " + dbm.userInfo.name);
		}
		executing = Status.completed;
	}
}
