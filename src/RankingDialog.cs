using System;

/// <summary>
/// The rankings, a page per category.
/// </summary>
public class RankingDialog : UIIcon
{
	[NonSerialized] public UIIcon[] pages;
	[NonSerialized] public RankingPageButton[] pageBtns;

	void Awake()
	{
		pages = new[] { transform.Find("Page0").GetComponent<UIIcon>() };
		pageBtns = new[] { transform.Find("PageBtn0").GetComponent<RankingPageButton>() };
	}
}
