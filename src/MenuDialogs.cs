using UnityEngine;

/// <summary>
/// The menu dialogs.
/// </summary>
public class MenuDialogs : MonoBehaviour
{
	public RankingDialog rankingDialog;
	public MainMenuDialog mainMenuDialog;
	public MarketDialog marketDialog;
}
