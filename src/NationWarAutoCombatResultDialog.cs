using System.Collections;
using UnityEngine;

/// <summary>
/// The results of an auto attack, a win or a loss per opponent, until OK.
/// </summary>
public class NationWarAutoCombatResultDialog : NationWarDialog
{
	private CoroutineUtility.Trigger ok = new CoroutineUtility.Trigger();

	public void initialize()
	{
		initializeDialog();
		button("OK", 0f, -3f, ok);
	}

	public IEnumerator open(int station, int[] dinoIDs, int[] results)
	{
		DatabaseManager dbManager = DatabaseManager.getRuntime();
		for (int i = 0; i < 3; i++)
			transform.Find("Result" + (i + 1)).GetComponent<TextMeshEx>().setText(string.Format(dbManager.localeString("dialogs", "nationWar", results[i] == 1 ? "win" : "lose"), dbManager.nationWarOpponentSummaries[station * 3 - 3 + i].memberName));
		ok.reset();
		showDialog();
		while (!ok.isOn())
			yield return null;
		close();
	}
}
