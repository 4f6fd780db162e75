/*
 * Holds the player's session and data and drives start-up. Awake creates the command queue and
 * starts its run loop before adding the social hub, mailbox and chat room, so commands can be
 * queued from then on. Start runs boot, which reads the bundled settings, logs in, builds the
 * village through enter, fetches mail, then connects chat. readSettings loads the server's tables
 * from the login reply. reboot clears the session and runs boot again, while softRestart repeats
 * only enter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using LitJson;

/// <summary>
/// Keeps the player's session and data, and boots the game: it reads the settings, logs in and
/// loads the player's data. Commands reach the server through commandQueue.
/// </summary>
public class DatabaseManager : MonoBehaviour
{
	/// <summary>
	/// Awake sets this. getRuntime also sets it when none exists yet, by building a new GameObject
	/// with this component.
	/// </summary>
	private static DatabaseManager instance;

	/// <summary>
	/// The command extensions push through this; it stays null until Awake runs.
	/// </summary>
	public DBCommandQueue commandQueue { get; private set; }

	public enum ItemType
	{
		coin = 1, soulGem = 2, friendlyPoint = 3, clover = 4, meat = 5, grass = 6, fish = 7, shell = 8,
		wood = 9, stone = 10, honey = 16,
		backpackItem = 500, dinoPiece = 1000, soulBone = 2000, battleItem = 3000, itemManualBook = 4000, dinoSkin = 5000
	}

	public enum BlessingEffect { dinoAtk }

	// 부족 경험치를 주는 일 (eventExp의 인덱스)
	public enum EventType { buildHouse, buildDinoZoo }

	/// <summary>
	/// The id and login hash come from the login reply, and reboot sets both back to 0.
	/// </summary>
	public long id;
	public long loginHash;
	public UserInfoObject userInfo;
	public TribalInfoObject tribeInfo;
	public GuildSummaryInfoObject guildSummary;

	public TribalManager tribalManager;
	public SocialHub socialHub;
	public Mailbox mailbox;
	public ChatRoom chatRoom;
	/// <summary>
	/// The social hub, mailbox and chat room are added as components in Awake, but the mission
	/// center is a plain object created with the manager.
	/// </summary>
	public MissionCenter missionCenter = new MissionCenter();
	public MissionTutorialTutor tutor;
	public Dictionary<string, Cutscene> cutscenes = new Dictionary<string, Cutscene>();
	public Dictionary<int, ProduceSetting> produceSetting = new Dictionary<int, ProduceSetting>();
	public Dictionary<int, bool> dinoBookList = new Dictionary<int, bool>();
	public int peopleFullStaminaHoneyCost;
	public int[] arenaResetHours = new int[0];	// 경기장을 초기화하는 시각 (UTC)
	public List<int> formulaList = new List<int>();
	public List<int> possessDinoSkinsList = new List<int>();

	// 전투 상대
	public PvPSetInfoObject pvpSetInfoObject;
	public TribalInfoObject enemyTribeInfo;
	public GuildSummaryInfoObject enemyGuildSummary;
	public TribalInfoObject tribeInfoBackup;
	// 다시 볼 전투 (다시 보기 목록은 어느 파일에도 없음)
	public ReplayInfoObject replayInfo;

	// 국가전: 거점마다 세 상대
	public List<PvPSetInfoObject> nationWarOpponentSummaries = new List<PvPSetInfoObject>();
	public List<TribalInfoObject> nationWarOpponentTribes = new List<TribalInfoObject>();
	public List<GuildSummaryInfoObject> nationWarOpponentGuildList = new List<GuildSummaryInfoObject>();
	public NationWarDymanicInfoObject nationWarStatus;
	public int currentNationWarSession;
	public int[] nationWarDinos = new int[3];
	public int[] nationWarResults = new int[3];
	public int totalNWTimes;
	public int nationWarTimesCost;
	public int nationWarTimesAmount;
	public int nationWarRefreshOpponentCost;
	public List<RankRewardInfoObject> nationWarRewards = new List<RankRewardInfoObject>();
	/// <summary>
	/// Three ranking lists are built up front so any of the three indexes can be filled without a
	/// null check.
	/// </summary>
	public List<RankingInfoObject>[] nationWarRankingList = { new List<RankingInfoObject>(), new List<RankingInfoObject>(), new List<RankingInfoObject>() };

	public List<PvPlogSummaryInfoObject> pvpAttackerRaidLogs = new List<PvPlogSummaryInfoObject>();
	public List<PvPlogSummaryInfoObject> pvpDefenderRaidLogs = new List<PvPlogSummaryInfoObject>();
	public List<PvPlogSummaryInfoObject> pvpAttackerRankLogs = new List<PvPlogSummaryInfoObject>();
	public List<PvPlogSummaryInfoObject> pvpDefenderRankLogs = new List<PvPlogSummaryInfoObject>();
	public List<DvDlogSummaryInfoObject> dvdAttackerRankLogs = new List<DvDlogSummaryInfoObject>();
	public List<DvDlogSummaryInfoObject> dvdDefenderRankLogs = new List<DvDlogSummaryInfoObject>();

	// 서버 설정 (로그인 때 받음)
	public Dictionary<int, BlessingStaticInfoObject> blessingSettings = new Dictionary<int, BlessingStaticInfoObject>();
	public Dictionary<int, AbilityInfoObject> abilitySettings = new Dictionary<int, AbilityInfoObject>();
	public List<SoulBoneStaitcInfo> soulBoneStaticInfo = new List<SoulBoneStaitcInfo>();
	public List<SoulBoneBonusStaticInfo> soulBoneBonusStaticInfo = new List<SoulBoneBonusStaticInfo>();
	public Dictionary<int, BuildLimitInfoObject> buildLimit = new Dictionary<int, BuildLimitInfoObject>();
	/// <summary>
	/// Max over the keys picks the highest level, e.g. 12 from {1, 5, 12}. It throws while
	/// buildLimit is empty, such as before readSettings has run.
	/// </summary>
	public BuildLimitInfoObject topBuildLimit { get { return buildLimit[buildLimit.Keys.Max()]; } }	// 가장 높은 레벨의 한도
	/// <summary>
	/// This is keyed by house type, then by level; both keys are parsed from JSON object keys.
	/// </summary>
	public Dictionary<int, Dictionary<int, HouseStaticInfoObject>> houseSettings = new Dictionary<int, Dictionary<int, HouseStaticInfoObject>>();
	public int dailyIncomeSoulgem;
	public int[] eventExp = new int[0];
	public int receiveFriendlyPointLimitPerDay;
	public int friendFinishYourEventFriendPoint;
	public int soulBoneLimit;
	public int dinoPiecesToDinoRate;
	public float tribalConstructionValueDinoZooCountWeight;
	public float tribalConstructionValueWorkerLiveAreaWeight;
	public float tribalConstructionValueDefenderLiveAreaWeight;
	public float tribalConstructionValueAttackerLiveAreaWeight;
	public float tribalDefenseValueHouseLevelWeight;
	public float tribalDefenseValuePeopleHpWeight;
	public float tribalDefenseValuePeopleDpsWeight;
	public float tribalDefenseValueHouseEquipSoulLevelWeight;

	// 채팅 설정 ("" 이면 #CH000)
	public string preferredChannelName = string.Empty;
	public bool silentChat;
	public bool hideJoinLeaveMessage;
	public bool hideNewDinoMessage;
	public bool hideHocEnhanceMessage;
	public string locale = "en";
	public SettingsInfoObject gameSettings = new SettingsInfoObject();

	private JsonData localeTable;
	/// <summary>
	/// Handle of the running boot or enter coroutine, kept so reboot can stop it.
	/// </summary>
	private Coroutine booting;

	/// <summary>
	/// Current UTC time in Unix milliseconds.
	/// </summary>
	public static long now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }

	public static DatabaseManager getRuntime()
	{
		// When the component was added through getRuntime, Awake already runs during AddComponent
		// and assigns instance as well.
		if (instance == null) {
			instance = new GameObject("DatabaseManager").AddComponent<DatabaseManager>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
		commandQueue = new DBCommandQueue(this);
		// The run loop runs as a coroutine of this component, so queued commands are executed only
		// while this object keeps running coroutines.
		StartCoroutine(commandQueue.run());
		socialHub = gameObject.AddComponent<SocialHub>();
		socialHub.initialize();
		mailbox = gameObject.AddComponent<Mailbox>();
		mailbox.initialize(this);
		chatRoom = gameObject.AddComponent<ChatRoom>();
		chatRoom.initialize(this);
	}

	// 로그인 응답의 설정값
	public void readSettings(JsonData settings)
	{
		// Each table is cleared before refilling, so a repeated login replaces values rather than
		// merging them.
		blessingSettings.Clear();
		foreach (JsonData blessing in settings["blessings"]) {
			BlessingStaticInfoObject info = new BlessingStaticInfoObject(blessing);
			// A repeated id overwrites the earlier entry, so the last one in the array wins.
			blessingSettings[info.id] = info;
		}
		abilitySettings.Clear();
		foreach (JsonData ability in settings["abilities"]) {
			AbilityInfoObject info = new AbilityInfoObject(ability);
			abilitySettings[info.id] = info;
		}
		soulBoneStaticInfo.Clear();
		foreach (JsonData info in settings["soulBoneStatic"])
			soulBoneStaticInfo.Add(new SoulBoneStaitcInfo(info));
		soulBoneBonusStaticInfo.Clear();
		foreach (JsonData info in settings["soulBoneBonus"])
			soulBoneBonusStaticInfo.Add(new SoulBoneBonusStaticInfo(info));
		buildLimit.Clear();
		foreach (string level in settings["buildLimit"].Keys)
			buildLimit[int.Parse(level)] = new BuildLimitInfoObject(settings["buildLimit"][level]);
		houseSettings.Clear();
		foreach (string type in settings["houseSettings"].Keys) {
			houseSettings[int.Parse(type)] = new Dictionary<int, HouseStaticInfoObject>();
			foreach (string level in settings["houseSettings"][type].Keys)
				houseSettings[int.Parse(type)][int.Parse(level)] = new HouseStaticInfoObject(settings["houseSettings"][type][level]);
		}
		dailyIncomeSoulgem = JsonToValue.Int(settings, "dailyIncomeSoulgem", 0);
		peopleFullStaminaHoneyCost = JsonToValue.Int(settings, "peopleFullStaminaHoneyCost", 0);
		arenaResetHours = JsonToValue.IntArray(settings, "arenaResetHours", new int[0]);
		produceSetting.Clear();
		foreach (string id in settings["produceSettings"].Keys)
			produceSetting[int.Parse(id)] = new ProduceSetting(settings["produceSettings"][id]);
		eventExp = JsonToValue.IntArray(settings, "eventExp", new int[0]);
		receiveFriendlyPointLimitPerDay = JsonToValue.Int(settings, "receiveFriendlyPointLimitPerDay", 0);
		friendFinishYourEventFriendPoint = JsonToValue.Int(settings, "friendFinishYourEventFriendPoint", 0);
		totalNWTimes = JsonToValue.Int(settings, "totalNWTimes", 0);
		nationWarTimesCost = JsonToValue.Int(settings, "nationWarTimesCost", 0);
		nationWarTimesAmount = JsonToValue.Int(settings, "nationWarTimesAmount", 0);
		nationWarRefreshOpponentCost = JsonToValue.Int(settings, "nationWarRefreshOpponentCost", 0);
		nationWarRewards.Clear();
		foreach (JsonData reward in settings["nationWarRewards"])
			nationWarRewards.Add(new RankRewardInfoObject(reward));
		dinoPiecesToDinoRate = JsonToValue.Int(settings, "dinoPiecesToDinoRate", 0);
		soulBoneLimit = JsonToValue.Int(settings, "soulBoneLimit", 0);
		// All eight tribe value weights are read from this one nested object.
		JsonData weights = settings["tribalValueWeights"];
		tribalConstructionValueDinoZooCountWeight = JsonToValue.Float(weights, "constructionDinoZooCount", 0);
		tribalConstructionValueWorkerLiveAreaWeight = JsonToValue.Float(weights, "constructionWorkerLiveArea", 0);
		tribalConstructionValueDefenderLiveAreaWeight = JsonToValue.Float(weights, "constructionDefenderLiveArea", 0);
		tribalConstructionValueAttackerLiveAreaWeight = JsonToValue.Float(weights, "constructionAttackerLiveArea", 0);
		tribalDefenseValueHouseLevelWeight = JsonToValue.Float(weights, "defenseHouseLevel", 0);
		tribalDefenseValuePeopleHpWeight = JsonToValue.Float(weights, "defensePeopleHp", 0);
		tribalDefenseValuePeopleDpsWeight = JsonToValue.Float(weights, "defensePeopleDps", 0);
		tribalDefenseValueHouseEquipSoulLevelWeight = JsonToValue.Float(weights, "defenseHouseEquipSoulLevel", 0);
	}

	void Start()
	{
		booting = StartCoroutine(boot());
	}

	// 설정 읽기 -> 로그인 -> 플레이어 데이터와 마을 -> 메일, 채팅
	IEnumerator boot()
	{
		// The bundled settings file gives the server URL before any command is sent. It also gives
		// the chat server and port, used once mail has been fetched.
		JsonData settings = JsonMapper.ToObject(Resources.Load<TextAsset>("settings").text);
		DBCommandBase.serverURL = JsonToValue.String(settings, "serverURL", string.Empty);
		// boot yields on enter, so it waits for the login and the new village before fetching
		// mail.
		yield return enter();
		yield return StartCoroutine(mailbox.fetchMail());
		chatRoom.server = JsonToValue.String(settings, "chatServer", string.Empty);
		chatRoom.port = JsonToValue.Int(settings, "chatPort", 0);
		chatRoom.connect(false);
	}

	// 로그인하고, 옛 마을을 치운 뒤 플레이어의 마을을 새로 지음
	IEnumerator enter()
	{
		yield return StartCoroutine(this.login());
		if (tribalManager != null) {
			tribalManager.destroy();
			// One frame is yielded after destroying the old village, so its removal is done before
			// the new one is created.
			yield return null;
		}
		TribeCreator creator = gameObject.AddComponent<TribeCreator>();
		// The callback stores the new manager. The next line reads its boundary, so create must
		// have called the callback by the time it finishes.
		yield return creator.create(tribeInfo, guildSummary, TribeCreator.InstantiateOption.SLG, tribeInfo.photoID_Background, manager => tribalManager = manager);
		CameraControl.getRuntime().mouseBoundary = tribalManager.tribalBoundary;
		NationWarSceneManager.getRuntime().placeTower();
		// Any earlier tutor is destroyed, so a repeated enter keeps only one.
		if (tutor != null)
			Destroy(tutor.gameObject);
		tutor = Instantiate(Resources.Load<MissionTutorialTutor>("Tutorial/MissionTutorialTutor"));
		tutor.initialize();
	}

	// 재화마다 글자 색
	public Color getCurrencyColor(ItemType type)
	{
		// Only wood and stone get their own colour; every other type is white.
		switch (type) {
		case ItemType.wood: return new Color(0.6f, 0.4f, 0.2f);
		case ItemType.stone: return new Color(0.5f, 0.5f, 0.55f);
		default: return new Color(1, 1, 1);
		}
	}

	// 먹이마다 그 먹이를 얻는 직업
	public People.Profession getProfesstionByFoodType(ItemType foodType)
	{
		// Types without a food profession fall to valueHolder, e.g. coin or wood.
		switch (foodType) {
		case ItemType.meat: return People.Profession.hunter;
		case ItemType.grass: return People.Profession.farmer;
		case ItemType.fish: return People.Profession.fisher;
		case ItemType.shell: return People.Profession.diver;
		default: return People.Profession.valueHolder;
		}
	}

	public bool isArenaResetTime()
	{
		// True during any UTC hour listed in arenaResetHours. E.g. with {0, 12} it is true from
		// 12:00 to 12:59 UTC; an empty list makes it always false.
		return Array.IndexOf(arenaResetHours, DateTime.UtcNow.Hour) >= 0;
	}

	public Sprite getItemIcon(int type)
	{
		// The path ends in the numeric type, e.g. type 5 loads Icons/Items/5.
		return Resources.Load<Sprite>("Icons/Items/" + type);
	}

	public string localeString(params object[] keys)
	{
		// The locale table is loaded on first use and then kept for later calls.
		if (localeTable == null) {
			localeTable = JsonMapper.ToObject(Resources.Load<TextAsset>("locale").text);
		}
		JsonData node = localeTable;
		// Each key steps into one nested object, e.g. keys ("dino", "name") read table.dino.name.
		// A missing key, a non-object node or a non-string leaf gives back the keys joined by
		// dots, here "dino.name".
		foreach (object key in keys) {
			if (node == null || !node.IsObject || !node.ContainsKey(key.ToString())) {
				return string.Join(".", keys);
			}
			node = node[key.ToString()];
		}
		return node != null && node.IsString ? (string)node : string.Join(".", keys);
	}

	// 기기에 저장된 파일 (없으면 빈 문자열)
	public string readFromFile(string filename)
	{
		// Files live under Unity's persistent data path. A missing file gives an empty string
		// instead of an exception.
		string path = Path.Combine(Application.persistentDataPath, filename);
		return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
	}

	public void writeToFile(string filename, string text)
	{
		// The directory is created first so the write works before the folder exists; WriteAllText
		// replaces any existing file.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, filename), text);
	}

	// 처음부터 다시 시작
	public static void reboot()
	{
		DatabaseManager dbm = getRuntime();
		// The running boot is stopped first, so two boot sequences are not started side by side.
		if (dbm.booting != null) {
			dbm.StopCoroutine(dbm.booting);
		}
		dbm.id = 0;
		dbm.loginHash = 0;
		// Only the session is cleared here; the other data stays until the next login reply
		// replaces it.
		dbm.userInfo = null;
		dbm.booting = dbm.StartCoroutine(dbm.boot());
	}

	public static void hardRestart()
	{
		// Does the same as reboot.
		reboot();
	}

	// 다시 로그인하여 플레이어 데이터와 마을을 새로 받음
	public static void softRestart()
	{
		DatabaseManager dbm = getRuntime();
		// Skips reading settings, fetching mail and connecting chat. enter's handle is kept in
		// booting so reboot can stop it.
		dbm.booting = dbm.StartCoroutine(dbm.enter());
	}
}
