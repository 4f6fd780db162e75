/*
 * Decides when the dino leveling tutorial can run and which zoo it should lead to. It needs a
 * backpack entry of type 501 to 535, an occupied zoo and tribal level of at least condition.
 * Candidate zoos hold a dino that passes the undiscovering, unequipped, not-in-HOC and
 * not-in-arena filter, sits below maxLevel and has staticDataID under 996. A candidate already
 * holding its required item is chosen first.
 */
using UnityEngine;

/// <summary>
/// 恐龍升級教學.
/// 此教學因為流程最複雜, 所以用另一個class來package
/// </summary>
public class GrowingTutor : MissionState
{
	public GrowingTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		tutorProcess = executor.growingTutor(this);
	}

	public Zoo targetZoo { get; private set; }

	public override bool checkExecutable {
		get {
			if(isUIDialogShowing && !isDinoLevelingDialogShowing)
				return false;

			// Any entry in that range counts here, even with zero amount; the amount is checked
			// later for each dino.
			if(dbManager.tribeInfo.backpack.Find(x=>x.type >= 501 && x.type <= 535) == null)
				return false;

			var zoos = executor.tribalManager.zooManager.zoos.FindAll(x=>x.dino != null);
			if(zoos.Count == 0)
				return false;

			if(dbManager.tribeInfo.tribalLevel >= condition)
			{
				var zooList = new System.Collections.Generic.List<Zoo>();

				var testFilter = new DinoFilter(new DinoFilterType[]{DinoFilterType.undiscoverying, DinoFilterType.unequipped, DinoFilterType.notInHOC, DinoFilterType.notArena});
				foreach(var z in zoos)
				{
					if(testFilter.test(z.dino.dynamicData)
						&& z.dino.curLevelCap < z.dino.maxLevel
						&& z.dino.staticDataID < 996)
					{
						zooList.Add(z);
					}
				}

				if(zooList.Count == 0)
					return false;

				//check need eat item
				foreach(var z in zooList)
				{
					var info = dbManager.dinoSettings[z.dino.staticDataID];
					// Example: dinoZooType 2 and curLevelCap 30 give 500 + 10 + 3 = 513. Integer
					// division makes caps 30 to 39 share one item.
					int requiredItemID = 500 + (info.dinoZooType - 1) * 10 + (z.dino.curLevelCap / 10);						
					var requiredItem = dbManager.tribeInfo.backpack.Find(x=>x.type == requiredItemID);
					if(requiredItem != null && requiredItem.amount > 0)
					{
						targetZoo = z;
						return true;
					}
				}

				// targetZoo keeps its last value across checks, so an earlier pick is reused while
				// it is still a candidate, before falling back to the first candidate.
				if(targetZoo == null || !zooList.Contains(targetZoo))
					targetZoo = zooList[0];

				return true;
			}
			else
			{
				targetZoo = null;
				return false;
			}
		}
	}
}
