using UnityEngine;

public class PVPBackButton : MonoBehaviour
{
	private	PVPGameManager	gameManager;
	private DatabaseManager	dbManager;
	
	private void Start ()
	{
		gameManager = PVPGameManager.getRuntime();
		dbManager = DatabaseManager.getRuntime();
		UIEventListener listener = this.gameObject.GetComponent<UIEventListener> ();
		// Needs a UIEventListener on this same object.
		listener.OnTapDelegateList += backButtonPress;
	}

	public	void	backButtonPress(GameObject gameObj)
	{
		BattleResultDialog resultDialog;
		// The result dialog is looked up on this button's direct parent only.
		resultDialog = this.transform.parent.GetComponent<BattleResultDialog> ();
		if (resultDialog != null) {
				resultDialog.closeResult();
		}

		// Ranked and dummy practice matches show the reward chest on the result dialog; every
		// other mode, or a button with no result dialog, returns straight to the main map.
		if (resultDialog != null && (dbManager.pvpSetInfoObject.isRankMode () ||
		    dbManager.pvpSetInfoObject.pvpMode == PvpModeSet.dummyPVP)) {
			resultDialog.setChestData ();
		} else {
				gameManager.backToSLG (gameObj);
		}
	}
}
