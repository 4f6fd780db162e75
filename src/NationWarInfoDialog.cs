using UnityEngine;

/// <summary>
/// How the nation war goes, as text.
/// </summary>
public class NationWarInfoDialog : NationWarDialog
{
	public TextMeshEx text;

	public void initialize()
	{
		initializeDialog();
		text.setText(DatabaseManager.getRuntime().localeString("dialogs", "nationWar", "info"));
	}

	public void open(bool animate)
	{
		showDialog();
	}
}
