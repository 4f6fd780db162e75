/*
 * Loads a practice match against a friend. The command sends the friend's member id, then stores
 * the returned match, opposing tribe and buff summary in DatabaseManager. The extension waits for
 * completion and, on failure, shows the error and calls DatabaseManager.softRestart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[APItype.RequestingData]
public static class DBCreadFriendlyPvpListExt
{
	public static IEnumerator readFriendlyPvpList( this DatabaseManager dbm, long friendID)
	{
		DBCreadFriendlyPvpList command = new DBCreadFriendlyPvpList( dbm, friendID);
		dbm.commandQueue.push( command);

		while(command.executing != DBCommandBase.Status.completed)
			yield return null;

		if(!command.result.isSuccess) {
			yield return dbm.StartCoroutine(SystemDialog.confirmDialog(command.getErrorMessage(), string.Empty));
			DatabaseManager.softRestart();
		}

		yield break;
	}
}

public class DBCreadFriendlyPvpList : DBCommandBase
{
	private long friendMemberId;

	public DBCreadFriendlyPvpList( DatabaseManager dbm, long friendID) : base( dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "PvpAction/readFriendlyPvpList";
		apiDebugCode = "RDFP";

		data["memberId"] = friendID;
		friendMemberId = friendID;
	}

	public override IEnumerator execute()
	{
		executing = Status.executing;

		yield return dbm.StartCoroutine(send());

		if(result.isSuccess) {
			// 매치를 찾아낸 경우
			if(result.data.Contains("pvpSet")) {
				dbm.pvpSetInfoObject = new PvPSetInfoObject(result.data["pvpSet"]);
				// The mode is practice here, and fbId and isFbFriend are copied from the social
				// hub entry found by the member id cast to int.
				dbm.pvpSetInfoObject.pvpMode = PvPuiManager.PvpModeSet.practice;
				FriendInfoObject friendInfo = dbm.socialHub.useShowIdGetFriend((int)friendMemberId);
				string friendImageURL		= friendInfo.fbImageURL;
				dbm.pvpSetInfoObject.fbId = friendInfo.fbId;
				dbm.pvpSetInfoObject.isFbFriend = friendInfo.isFbFriend;
				if(friendImageURL.Contains("https://")){
					dbm.pvpSetInfoObject.img = friendImageURL;
				}
			}
			else
				dbm.pvpSetInfoObject = null;

			// 상대편 정보를 받았을 경우
			if(result.data.Contains("tribal"))
				dbm.enemyTribeInfo = new TribalInfoObject(result.data["tribal"]);
			else
				dbm.enemyTribeInfo = null;

			// 상대편에 버프가 걸려있을 경우
			if(result.data.Contains("bandSummary"))
				dbm.enemyGuildSummary = new GuildSummaryInfoObject(result.data["bandSummary"]);
			else
				dbm.enemyGuildSummary = new GuildSummaryInfoObject();
		}
		executing = Status.completed;
	}
}
