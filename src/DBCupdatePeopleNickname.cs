/*
 * Queues a fire-and-forget request sending one People object's id and nickname to
 * PeopleAction/updatePeopleNickname; the caller resumes after one frame and never sees the reply.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

[APItype.InformServerWithoutACK]
public static class DBCupdatePeopleNicknameExt
{
    public static IEnumerator updatePeopleNickname( this DatabaseManager dbm, People people)
	{
		DBCupdatePeopleNickname command = new DBCupdatePeopleNickname( dbm, people);
		dbm.commandQueue.push( command);
		yield return null;
	}
}

public class DBCupdatePeopleNickname : DBCommandBase
{
	public DBCupdatePeopleNickname( DatabaseManager dbm, People people) : base( dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "PeopleAction/updatePeopleNickname";
		apiDebugCode = "PUPN";
		
		data["peopleId"	]			= people.id;
		data["nickname"	]	= people.nickname;
	}
}
