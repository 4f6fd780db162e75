using UnityEngine;

/// <summary>
/// The tab of a rankings page.
/// </summary>
public class RankingPageButton : MonoBehaviour
{
	public UIScreenButton categoryBtn;
}
