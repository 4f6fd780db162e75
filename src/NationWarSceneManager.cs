using System.Collections;
using UnityEngine;

/// <summary>
/// The nation war in the village: its tower beside the backdoor opens the war's dialogs, and the
/// results of a war's battles count as wins.
/// </summary>
public class NationWarSceneManager : MonoBehaviour
{
	private static NationWarSceneManager instance;

	private GameObject tower;

	public static NationWarSceneManager getRuntime()
	{
		if (instance == null) {
			instance = new GameObject("NationWarSceneManager").AddComponent<NationWarSceneManager>();
		}
		return instance;
	}

	// 뒷문 오른쪽 7 (TribalManager.expandZoo가 따라 옮김)
	public void placeTower()
	{
		if (tower != null)
			Destroy(tower);
		tower = Instantiate(Resources.Load<GameObject>("NationWarTower"), GameObject.Find("Backdoor(Clone)").transform.position + Vector3.right * 7f, Quaternion.identity);
		UIEventListener.get(tower).OnTapDelegateList += enter;
	}

	private void enter(GameObject go)
	{
		StartCoroutine(openNationWar());
	}

	IEnumerator openNationWar()
	{
		DatabaseManager dbManager = DatabaseManager.getRuntime();
		yield return StartCoroutine(dbManager.readNationWarStatus());
		WindowManager.getRuntime().open("nationWarDialogs", NationWarDialogs.NationWarDialogEntry.selectOpponent, 1, new int[] { -1, -1, -1 });
	}

	public void handleNationWarResult()
	{
		DatabaseManager dbManager = DatabaseManager.getRuntime();
		foreach (int result in dbManager.nationWarResults)
			if (result == 1)
				dbManager.nationWarStatus.wins++;
	}

	// 이긴 보상 창은 지금의 흐름이 끝날 때 열림
	public IEnumerator updateSelfRankingRewardWithUI(int prvWin, int wins)
	{
		WindowManager windowManager = WindowManager.getRuntime();
		windowManager.Add("nationWarDialogs", NationWarDialogs.NationWarDialogEntry.winBattleReward);
		windowManager.nationWarDialogs.next.turnOn();
		yield break;
	}
}
