using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle, on "PVPManagers" beside the village: the pickups and the tallies, the presses (the
/// player's, the AI's, a replay's), the quit panel and the result. The combat (damage) is in no
/// file; it would call gameOver.
/// </summary>
public class PVPGameManager : MonoBehaviour
{
	public static int gameFrame = 30;

	public enum PVPGameStep { Fighting, GameOver }

	private static PVPGameManager instance;

	// 스테이지 지도가 넘긴 PvE (다시 하기에 씀)
	private static int pveStage;
	private static int pveDino;
	private static List<int> pveStaminaCost;

	public CharmPointTouchPointer touchPointer = new CharmPointTouchPointer();
	public PVPParticleManager pvpParticleManager = new PVPParticleManager();
	public PVPSoldierCreateManager pvpSoldierCreateManager = new PVPSoldierCreateManager();
	public PVPAIManager aiManager = new PVPAIManager();

	public int frame = 0;
	public int dinoAP = 0;
	public int dinoCP = 0;
	public int maxDinoAP = 10;
	public List<PVPAngryPointButton> charms = new List<PVPAngryPointButton>();	// 땅에 있는 AP
	public List<ButtonSaveInfo> buttonActionList = new List<ButtonSaveInfo>();

	// 전투 상태: 전투가 없어 시작 그대로
	public PVPActor dino = new PVPActor();
	public List<PVPHouse> houses = new List<PVPHouse>();
	public List<PVPActor> fightingHouses = new List<PVPActor>();
	public List<PVPActor> soldiers = new List<PVPActor>();
	public float retreatCDTimer = 0;
	public int skillUseTime = 0;

	private GameObject cameraPivot;
	private PlayGamePlay playGamePlay;

	public static PVPGameManager getRuntime()
	{
		if (instance == null) {
			instance = new GameObject("PVPManagers").AddComponent<PVPGameManager>();
		}
		return instance;
	}

	void Awake()
	{
		// 첫 관리자가 남음: 자리표시 줍기의 gameManager 칸이 만든 것은 멈춤
		if (instance != null && instance != this) {
			enabled = false;
			return;
		}
		instance = this;
	}

	/// <summary>
	/// The stage map's call: starts the stage on the server, then opens its battle.
	/// </summary>
	public static IEnumerator enterPvE(int stage, int dino, List<int> staminaCost)
	{
		pveStage = stage;
		pveDino = dino;
		pveStaminaCost = staminaCost;
		DatabaseManager dbm = DatabaseManager.getRuntime();
		dbm.pvpSetInfoObject = new PvPSetInfoObject();
		dbm.pvpSetInfoObject.id = -1;
		dbm.pvpSetInfoObject.pvpMode = PvpModeSet.pve;
		dbm.enemyTribeInfo = null;
		yield return dbm.startPvE(stage, dino, staminaCost);
		// 서버가 거절하면 id가 없음
		if (dbm.pvpSetInfoObject.id != -1)
			LoadingScreen.loadNextScene("PVPTest", string.Empty);
	}

	// 파일들이 찾는 것 (능력 층, 두 집계 자리)과 그만두기 판
	void Start()
	{
		DatabaseManager dbm = DatabaseManager.getRuntime();
		Vector3 front = CameraControl.getRuntime().transform.position + Vector3.forward * 5f;
		transform.position = front;
		child(transform, "AbilityLayer", 0, 0);

		cameraPivot = new GameObject("CameraPivot");
		cameraPivot.transform.position = front;
		Transform content = child(child(child(cameraPivot.transform, "UIAnchors", 0, 0), "BottomLeft", -7f, -4f), "SoldierUIContent", 0, 0);
		child(content, "AngryPointTarget", 0, 0);
		child(content, "CharmPointTarget", 1f, 0);

		if (dbm.enemyTribeInfo != null)
			foreach (HouseDynamicInfoObject house in dbm.enemyTribeInfo.houses)
				houses.Add(new PVPHouse(house));

		PVPCloseButtonUI closeUI = Instantiate(Resources.Load<PVPCloseButtonUI>("PVP/PVPCloseButtonUI"), transform);
		tappable(closeUI.exitButton.gameObject, closeUI.transform, 7f, 4f);
		tappable(closeUI.yesButton.gameObject, closeUI.closeUIPlane.transform, -1.5f, -1.5f);
		tappable(closeUI.noButton.gameObject, closeUI.closeUIPlane.transform, 1.5f, -1.5f);
		closeUI.closeTittle.transform.SetParent(closeUI.closeUIPlane.transform, false);
		closeUI.init();
		closeUI.OnYesButtonPressEndDelegateList += quit;

		if (dbm.replayInfo != null) {
			playGamePlay = gameObject.AddComponent<PlayGamePlay>();
			playGamePlay.init();
			playGamePlay.onStartGamePlay();
		}
	}

	private static Transform child(Transform parent, string name, float x, float y)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		t.localPosition = new Vector3(x, y, -0.1f);
		return t;
	}

	// 판 안의 자리에 놓고 누를 수 있게 (콜라이더와 리스너)
	private static GameObject tappable(GameObject button, Transform parent, float x, float y)
	{
		button.transform.SetParent(parent, false);
		button.transform.localPosition = new Vector3(x, y, -0.1f);
		UIEventListener.get(button);
		return button;
	}

	void Update()
	{
		frame++;
		if (playGamePlay != null)
			playGamePlay.onGamePlayUpDate(frame);
		aiManager.update(1f / gameFrame);
	}

	// 땅에 내려앉은 AP: 쓰이거나 사라지면 빠짐
	public void addCharm(PVPAngryPointButton charm)
	{
		charms.Add(charm);
		VoidDelegate gone = go => charms.Remove(charm);
		charm.useCharmDelegateList += gone;
		charm.destroyDelegate = gone;
	}

	public void addDinoAP(int point)
	{
		dinoAP += point;
	}

	public void addDinoCP(int point)
	{
		dinoCP += point;
	}

	/// <summary>
	/// A press of a battle button (the player's, the AI's or a replay's), kept with its frame.
	/// </summary>
	public void skillItemUseInt(ButtonSaveInfo.ButtonSaveType type, int value)
	{
		buttonActionList.Add(new ButtonSaveInfo(type, frame, value));
		if (type == ButtonSaveInfo.ButtonSaveType.Soldier_Retreat)
			pvpSoldierCreateManager.inRetreatType = true;
	}

	// 그만두기 판의 예: 모드의 그만두기를 알리고 마을로
	private void quit(GameObject go)
	{
		DatabaseManager dbm = DatabaseManager.getRuntime();
		if (dbm.pvpSetInfoObject.pvpMode == PvpModeSet.vsfriend)
			dbm.StartCoroutine(dbm.quitFriendPvP());
		else if (dbm.pvpSetInfoObject.pvpMode == PvpModeSet.pve)
			dbm.StartCoroutine(dbm.quitPVE(pveDino, dino.hpRatio));
		backToSLG(go);
	}

	/// <summary>
	/// The combat's call at the end (1 a win, 0 a loss): the pickups go, the mode's end reaches
	/// the server, and the result shows with its back button (and in PvE retry).
	/// </summary>
	public void gameOver(int result)
	{
		foreach (PVPAngryPointButton charm in charms.ToArray())
			charm.gameStepUse(PVPGameStep.GameOver);

		Transform dialog = child(transform, "BattleResultDialog", 0, 0);
		dialog.gameObject.AddComponent<BattleResultDialog>();
		tappable(new GameObject("BackButton"), dialog, -1.5f, -1.5f).AddComponent<PVPBackButton>();

		DatabaseManager dbm = DatabaseManager.getRuntime();
		PvPSetInfoObject set = dbm.pvpSetInfoObject;
		if (set.pvpMode == PvpModeSet.vsfriend) {
			dbm.StartCoroutine(dbm.endFriendPvP(set.id, result));
		} else if (set.pvpMode == PvpModeSet.pve) {
			// 별: 통과 여부만 (시간과 병사 목표는 어느 데이터에도 없음)
			PVEScorerController scorer = gameObject.AddComponent<PVEScorerController>();
			scorer.init(0, 0);
			scorer.updateChallenge(PVEScorerController.ChallengeType.PassLevelChallenge, result);
			dbm.StartCoroutine(dbm.endPvE(set.id, result, scorer.checkStarNumber(), 0, pveDino, dino.hpRatio, new List<PvPHouseCoinInfoObject>(), new List<int>()));
			tappable(new GameObject("RetryButton"), dialog, 1.5f, -1.5f).AddComponent<PVERetryButton>();
		} else if (set.pvpMode == PvpModeSet.nationWar) {
			// 국가전: 첫 상대와의 결과, 자동 공격처럼 보냄
			int session = dbm.currentNationWarSession;
			long[] memberIDs = new long[3];
			for (int i = 0; i < 3; i++)
				memberIDs[i] = dbm.nationWarOpponentTribes[session + i].memberID;
			dbm.nationWarResults[0] = result == 1 ? 1 : -1;
			dbm.StartCoroutine(dbm.endNationWar(session / 3 + 1, memberIDs, dbm.nationWarDinos, dbm.nationWarResults, false));
			dbm.nationWarStatus.nationWarTimes++;
			NationWarSceneManager.getRuntime().handleNationWarResult();
		}
	}

	public void backToSLG(GameObject go)
	{
		Destroy(cameraPivot);
		Destroy(gameObject);
	}

	public void retryPvEStage(GameObject go)
	{
		backToSLG(go);
		DatabaseManager dbm = DatabaseManager.getRuntime();
		dbm.StartCoroutine(enterPvE(pveStage, pveDino, pveStaminaCost));
	}
}
