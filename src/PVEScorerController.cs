/*
 * Scores a level out of four stars from up to three challenges. init registers the challenges that
 * startType selects, updateChallenge feeds in results, and checkStarNumber gives one star for
 * passing, one for the timer and two for soldiers. Each challenge starts finished, so every
 * registered one counts until an update says otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeInfoObject
{
	public int type;
	public float count;
	public float targetCount;
	public bool finished = true;

	public ChallengeInfoObject()
	{
	}

	public ChallengeInfoObject(int typeID, float targetCount = 0, float count = 0, bool finished = true)
	{
		init(typeID, targetCount, count, finished);
	}

	private void init(int typeID, float targetCount, float count, bool finished)
	{
		type = typeID;
		this.targetCount = targetCount;
		this.count = count;
		this.finished = finished;
	}
}

public class PVEScorerController : MonoBehaviour {

	public enum ChallengeType
	{
		PassLevelChallenge,
		TimerChallenge,
		SoldierChallenge
	};
	public int startType = 0;
	private Dictionary<int, ChallengeInfoObject> challengeList = new Dictionary<int, ChallengeInfoObject>();

	void Update () 
	{
	}

	public void init(float soldierNum, float timerTarget, int startType = 0)
	{
		this.startType = startType;

		// startType 0 registers all three, 1 timer and soldier, 2 pass and soldier, 3 timer only,
		// and 4 or more nothing. Calling init again on the same instance makes Dictionary.Add
		// throw on the existing keys.
		if (startType >= 4) {
			return;
		}

		ChallengeInfoObject challengeObj;
		if (startType != 1 && startType != 3) {
			challengeObj = new ChallengeInfoObject ((int)ChallengeType.PassLevelChallenge, 0, 0, true);
			challengeList.Add ((int)ChallengeType.PassLevelChallenge, challengeObj);
		}

		if (startType != 2) {
			challengeObj = new ChallengeInfoObject ((int)ChallengeType.TimerChallenge, timerTarget, 0, true);
			challengeList.Add ((int)ChallengeType.TimerChallenge, challengeObj);
		}

		if (startType != 3) {
			challengeObj = new ChallengeInfoObject ((int)ChallengeType.SoldierChallenge, soldierNum, 0, true);
			challengeList.Add ((int)ChallengeType.SoldierChallenge, challengeObj);
		}
	}

	public void updateChallenge(ChallengeType type, float chelengeValue)
	{
		// Types not registered by init are ignored.
		if (!challengeList.ContainsKey((int)type)) {
			return;
		}
		ChallengeInfoObject info = challengeList [(int)type];

		switch (type) 
		{
		case PVEScorerController.ChallengeType.PassLevelChallenge:
			if (chelengeValue == 1) {
				info.finished = true;
			} else {
				info.finished = false;
			}

			break;
		case PVEScorerController.ChallengeType.SoldierChallenge:
			// Soldier values accumulate, and the challenge holds while the total stays at or under
			// target: target 5 after adding 3 and 3 gives 6, unfinished.
			info.count += chelengeValue;
			if (info.targetCount < info.count) {
				info.finished = false;
			} else {
				info.finished = true;
			}
			break;
		case PVEScorerController.ChallengeType.TimerChallenge:
			// Timer replaces its count and is met only strictly below target, so 60 against 60
			// fails.
			info.count = chelengeValue;

			if (info.targetCount > info.count) {
				info.finished = true;
			} else {
				info.finished = false;
			}
			break;
			default:
			break;
		}
	}

	/// <summary>
	/// A type not registered by init makes the dictionary lookup throw.
	/// </summary>
	public bool checkChallengeWithType(ChallengeType type)
	{
		ChallengeInfoObject info = challengeList [(int)type];
		return info.finished;
	}

	public int checkStarNumber()
	{
		if (startType >= 4) {
			return 4;
		}

		int number = 0;
		ChallengeInfoObject info = null;
		if (challengeList.ContainsKey((int)PVEScorerController.ChallengeType.PassLevelChallenge)) {
			info = challengeList [(int)PVEScorerController.ChallengeType.PassLevelChallenge];
			number = info.finished ? 1 : 0;
			// A failed pass challenge scores zero overall, and absent challenges count as met:
			// pass met, timer missed and soldier met give 1 + 0 + 2 = 3.
			if (number == 0) {
				return 0;
			}
		} else {
			number = 1;
		}

		if (challengeList.ContainsKey((int)PVEScorerController.ChallengeType.TimerChallenge)) {
			info = challengeList [(int)PVEScorerController.ChallengeType.TimerChallenge];
			number += info.finished ? 1 : 0;
		} else {
			number++;
		}

		if (challengeList.ContainsKey((int)PVEScorerController.ChallengeType.SoldierChallenge)) {
			info = challengeList [(int)PVEScorerController.ChallengeType.SoldierChallenge];
			number += info.finished ? 2 : 0;
		} else {
			number += 2;
		}

		return number;
	}
}
