/*
 * Shows a country's nation war ranking, fetched from the server on each open. The rows are created
 * on demand and reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A country's nation war ranking: each row's rank, name and points, read from the server.
/// </summary>
public class NationWarRankingDialog : NationWarDialog
{
	private List<Transform> rows = new List<Transform>();

	public void initialize()
	{
		initializeDialog();
		button("Back", -6f, 3f, dialogs.back);
	}

	public void open(bool animate, int countryID)
	{
		showDialog();
		StartCoroutine(showRanking(countryID));
	}

	IEnumerator showRanking(int countryID)
	{
		DatabaseManager dbManager = DatabaseManager.getRuntime();
		yield return StartCoroutine(dbManager.getNationWarRankingList());
		// countryID counts from 1, so country 1 reads list index 0.
		List<RankingInfoObject> ranking = dbManager.nationWarRankingList[countryID - 1];
		// Creates only the rows still missing; row i sits at y 2 - i, so the fourth row (i 3) is
		// at -1.
		for (int i = rows.Count; i < ranking.Count; i++) {
			Transform row = Instantiate(Resources.Load<Transform>("UI/NationWar/RankingRow"), transform);
			row.name = "Row" + i;
			row.localPosition = new Vector3(0f, 2f - i * 1f, -0.5f);
			rows.Add(row);
		}
		for (int i = 0; i < rows.Count; i++) {
			// Rows beyond the current list are hidden, not destroyed, so a longer ranking later
			// can reuse them.
			rows[i].gameObject.SetActive(i < ranking.Count);
			if (i < ranking.Count) {
				rows[i].Find("Name").GetComponent<UILabel>().text = ranking[i].rank + ". " + ranking[i].memberInfo.name;
				rows[i].Find("Points").GetComponent<UILabel>().text = ranking[i].standingsPoint.ToString();
			}
		}
	}
}
