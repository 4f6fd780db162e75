/*
 * Requests a versus-friend match for one member id and loads the returned match, opposing tribe
 * and buff summary into shared DatabaseManager fields. The extension pushes the command and polls
 * each frame until execute marks it completed. On failure it shows the error dialog, and in every
 * case it then passes the success flag to the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[APItype.RequestingData]
public static class DBCassignPvpListExt
{
	public static IEnumerator assignPvpList(this DatabaseManager dbm, long friendID, Action<bool> isSuccess)
	{
		DBCassignPvpList command = new DBCassignPvpList(dbm, friendID);
		dbm.commandQueue.push(command);

		while(command.executing != DBCommandBase.Status.completed)
			yield return null;

		if(!command.result.isSuccess) {
			yield return dbm.StartCoroutine(SystemDialog.confirmDialog(command.getErrorMessage(), string.Empty));
		}

		// Runs only after any error dialog is dismissed, so on failure the caller hears false only
		// once the player has confirmed.
		isSuccess(command.result.isSuccess);
	}
}

public class DBCassignPvpList : DBCommandBase
{
	private long friendMemberId;

	public DBCassignPvpList( DatabaseManager dbm, long friendID) : base( dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "PvpAction/assignPvpList";
		apiDebugCode = "PAPL";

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
				dbm.pvpSetInfoObject.pvpMode = PvPuiManager.PvpModeSet.vsfriend;
				// The member id kept from the constructor is cast to int to find the friend whose
				// fbId and isFbFriend are copied onto the match.
				FriendInfoObject friendInfo = dbm.socialHub.useShowIdGetFriend((int)friendMemberId);
				dbm.pvpSetInfoObject.fbId = friendInfo.fbId;
				dbm.pvpSetInfoObject.isFbFriend = friendInfo.isFbFriend;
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

            // Both match and tribe must be present; the match then gets its rewards filled and
            // zero win and loss standings points.
            if (dbm.pvpSetInfoObject != null && dbm.enemyTribeInfo != null)
            {
                PvPSetInfoObject.fillinRewards(dbm.pvpSetInfoObject);

                dbm.pvpSetInfoObject.winStandingsPoint = 0;
                dbm.pvpSetInfoObject.loseStandingsPoint = 0;
            }
        }
        else
        {
            // 매칭 결과가 없을 시 리포트 초기화 하기 - DB상으로는 그대로 남아있으니 받아와지지 않은 경우에는 그냥 초기화해주는 것으로.
            dbm.mailbox.clearDefenceReport();
        }
		executing = Status.completed;
	}
}
