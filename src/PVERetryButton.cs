/*
 * On tap, it closes the BattleResultDialog on its parent, if there is one, and then has the game
 * manager restart the PvE stage.
 */
using UnityEngine;

public class PVERetryButton : MonoBehaviour {
	private PVPGameManager gameManager;

	// Use this for initialization
	void Start () {
		gameManager = PVPGameManager.getRuntime();
        // Expects a UIEventListener on this same object.
        UIEventListener clickevent = (UIEventListener)gameObject.GetComponent("UIEventListener");
        clickevent.OnTapDelegateList += backButtonPress;
    }

    public void backButtonPress(GameObject gameObj)
    {
        BattleResultDialog resultDialog = transform.parent.GetComponent<BattleResultDialog>();

        if (resultDialog != null)
        {
            resultDialog.closeResult();
        }
		gameManager.retryPvEStage(gameObj);

    }
}
