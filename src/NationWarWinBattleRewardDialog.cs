/*
 * Lists the win reward tiers, creating any tier displays still missing, and marks the tier the
 * player's wins have reached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The win reward tiers, the player's current one marked: the last whose standings the wins reach.
/// </summary>
public class NationWarWinBattleRewardDialog : NationWarDialog
{
	private List<NationWarRewardDisplay> displays = new List<NationWarRewardDisplay>();

	public void initialize()
	{
		initializeDialog();
		button("Back", -6f, 3f, dialogs.back);
	}

	public void open(bool animate)
	{
		DatabaseManager dbManager = DatabaseManager.getRuntime();
		List<RankRewardInfoObject> tiers = dbManager.nationWarRewards;
		// Searches from the end: standings 0, 5 and 10 with 7 wins give index 1. If no tier is
		// reached, the result is -1 and no tier is marked.
		int current = tiers.FindLastIndex(x => x.standings <= dbManager.nationWarStatus.wins);
		for (int i = displays.Count; i < tiers.Count; i++) {
			NationWarRewardDisplay display = Instantiate(Resources.Load<NationWarRewardDisplay>("UI/NationWar/RewardDisplay"), transform);
			display.name = "Reward" + (i + 1);
			display.transform.localPosition = new Vector3(0f, 2f - i * 1.5f, -0.5f);
			display.initialize();
			displays.Add(display);
		}
		// The second argument is the tier's number counted from 1.
		for (int i = 0; i < tiers.Count; i++)
			displays[i].setData(tiers[i], i + 1, i == current);
		showDialog();
	}

	public override void show()
	{
		base.show();
		foreach (NationWarRewardDisplay display in displays)
			display.show();
	}
}
