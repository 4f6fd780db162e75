using UnityEngine;

/// <summary>
/// Shown while the player looks round an opponent's village: whose it is, and Back.
/// </summary>
public class NationWarScoutingDialog : NationWarDialog
{
	private WindowManager windowManager;
	public TextMeshEx playerName;

	public void initialize(WindowManager windowManager)
	{
		this.windowManager = windowManager;
		initializeDialog();
		button("Back", -6f, 3f, dialogs.back);
	}

	public void open(int slot)
	{
		playerName.setText(DatabaseManager.getRuntime().nationWarOpponentSummaries[slot].memberName);
		showDialog();
	}
}
