/*
 * Holds one AI action with a list of triggers; each update advances every trigger and, only when
 * all of them report triggered, passes the action to the AI manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPAIController {
	public enum ActionType
	{
		Soldier_01,
		Soldier_02,
		Skill,
		Soldier_Retreat,
		CollectAngerPoint,
	}

	PVPGameManager pvpGameManager;
	ActionType actionType;
	public PVPAIManager aiManager;
	List<PVPAITrigger> AIList = new List<PVPAITrigger>();

	public int priority;
	/// <summary>
	/// Any value other than -1 turns on a debug log line each time the action fires.
	/// </summary>
	public int id = -1;

	public PVPAIController (ActionType actionType,PVPAITrigger trigger,PVPAIManager aiManager) {
		this.actionType = actionType;
		AIList.Add(trigger);
		this.aiManager = aiManager;
	}

	public PVPAIController (ActionType actionType,PVPAITrigger[] triggers,PVPAIManager aiManager) {
		this.actionType = actionType;
		AIList.AddRange (triggers);
		this.aiManager = aiManager;
	}

	public PVPAIController (ActionType actionType,List<PVPAITrigger> triggers,PVPAIManager aiManager) {
		this.actionType = actionType;
		AIList.AddRange (triggers);
		this.aiManager = aiManager;
	}
		
	public void update (float time) {
		// This starts true, so a controller with no triggers fires on every update.
		bool isActionTime = true;
		// Every trigger is updated even after one fails, so none skips a tick of time.
		for (int i = 0;i < AIList.Count;i++) {
			AIList [i].update (time);
			if (!AIList [i].isTrigger ()) {
				isActionTime = false;
			}
		}

		if (isActionTime) {
			aiAction (actionType);
			if(id != -1) {
				Debug.Log ("ID "  + id + " Action : " + actionType);
			}
		}
	}

	void aiAction (ActionType type) {
		aiManager.aiAction (type);
	}
}
