using UnityEngine;

/// <summary>
/// Feeds the zoo's dino; the feed button hides when tapped.
/// </summary>
public class DinoFeedPanel : MonoBehaviour
{
	public UIScreenButton feedBtn;

	void Start()
	{
		UIEventListener.get(feedBtn.gameObject).OnTapDelegateList += delegate { feedBtn.hide(); };
	}

	// 우리 종류마다 먹이: 고기, 풀, 물고기, 조개
	public static DatabaseManager.ItemType getDinoFoodType(int dinoZooType)
	{
		DatabaseManager.ItemType[] foods = { DatabaseManager.ItemType.meat, DatabaseManager.ItemType.grass, DatabaseManager.ItemType.fish, DatabaseManager.ItemType.shell };
		return foods[dinoZooType % foods.Length];
	}
}
