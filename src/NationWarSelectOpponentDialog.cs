/*
 * Shows a station's three opponents. open stores the station and the picked dinos before
 * showDialog, so the overridden show can fill each display from them. selectDino and scouting
 * record the opponent's index in activatedID before turning on the group's trigger.
 */
using UnityEngine;

/// <summary>
/// A station's three opponents, each with the dino picked to fight it and its win ratio.
/// </summary>
public class NationWarSelectOpponentDialog : NationWarDialog
{
	private NationWarOpponentDisplay[] opponents = new NationWarOpponentDisplay[3];
	private int station;
	private int[] dinoIDs;

	public float[] winRatio = new float[3];
	public int activatedID;

	public void initialize()
	{
		initializeDialog();
		for (int i = 0; i < 3; i++) {
			opponents[i] = transform.Find("Opponent" + (i + 1)).GetComponent<NationWarOpponentDisplay>();
			opponents[i].id = i;
			// Lays the three displays out at x -4, 0 and 4.
			opponents[i].transform.localPosition = new Vector3((i - 1) * 4f, 1.5f, -0.5f);
			UIEventListener.get(opponents[i].transform.Find("SelectDinoHint").gameObject).transform.localPosition = new Vector3(0f, 1f, 0f);
			UIEventListener.get(opponents[i].transform.Find("Scouting").gameObject).transform.localPosition = new Vector3(0f, -0.8f, 0f);
			opponents[i].initialize();
		}
		button("Refresh", -4.5f, -3f, dialogs.refresh);
		button("Attack", -1.5f, -3f, dialogs.attack);
		button("AutoAttack", 1.5f, -3f, dialogs.autoAtk);
		button("Back", 4.5f, -3f, dialogs.back);
	}

	public void open(bool animate, int station, int[] dinoIDs)
	{
		this.station = station;
		this.dinoIDs = dinoIDs;
		showDialog();
	}

	public override void show()
	{
		DatabaseManager dbManager = DatabaseManager.getRuntime();
		foreach (NationWarOpponentDisplay opponent in opponents) {
			// Each station owns three consecutive slots: station 2, opponent 1 reads slot 2*3-3+1
			// = 4.
			int slot = station * 3 - 3 + opponent.id;
			opponent.setData(dinoIDs[opponent.id], dbManager.nationWarOpponentSummaries[slot], dbManager.nationWarOpponentTribes[slot]);
			winRatio[opponent.id] = opponent.winRatio;
			opponent.show();
		}
		base.show();
	}

	public override void hide()
	{
		foreach (NationWarOpponentDisplay opponent in opponents)
			opponent.hide();
		base.hide();
	}

	public void selectDino(int id)
	{
		// Set before the trigger, so whatever reacts to selectDino can read which opponent was
		// tapped.
		activatedID = id;
		dialogs.selectDino.turnOn();
	}

	public void scouting(int id)
	{
		activatedID = id;
		dialogs.scouting.turnOn();
	}
}
