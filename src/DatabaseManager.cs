using System;
using System.Collections;
using UnityEngine;
using LitJson;

/// <summary>
/// Keeps the player's session and data, and boots the game: it reads the settings, logs in and
/// loads the player's data. Commands reach the server through commandQueue.
/// </summary>
public class DatabaseManager : MonoBehaviour
{
	private static DatabaseManager instance;

	public DBCommandQueue commandQueue { get; private set; }

	public long id;
	public long loginHash;
	public UserInfoObject userInfo;

	private JsonData localeTable;
	private Coroutine booting;

	public static long now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }

	public static DatabaseManager getRuntime()
	{
		if (instance == null) {
			instance = new GameObject("DatabaseManager").AddComponent<DatabaseManager>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
		commandQueue = new DBCommandQueue(this);
		StartCoroutine(commandQueue.run());
	}

	void Start()
	{
		booting = StartCoroutine(boot());
	}

	// 설정 읽기 -> 로그인 -> 플레이어 데이터
	IEnumerator boot()
	{
		JsonData settings = JsonMapper.ToObject(Resources.Load<TextAsset>("settings").text);
		DBCommandBase.serverURL = JsonToValue.String(settings, "serverURL", string.Empty);
		yield return StartCoroutine(this.login());
	}

	public string localeString(params object[] keys)
	{
		if (localeTable == null) {
			localeTable = JsonMapper.ToObject(Resources.Load<TextAsset>("locale").text);
		}
		JsonData node = localeTable;
		foreach (object key in keys) {
			if (node == null || !node.IsObject || !node.ContainsKey(key.ToString())) {
				return string.Join(".", keys);
			}
			node = node[key.ToString()];
		}
		return node != null && node.IsString ? (string)node : string.Join(".", keys);
	}

	// 처음부터 다시 시작
	public static void reboot()
	{
		DatabaseManager dbm = getRuntime();
		if (dbm.booting != null) {
			dbm.StopCoroutine(dbm.booting);
		}
		dbm.id = 0;
		dbm.loginHash = 0;
		dbm.userInfo = null;
		dbm.booting = dbm.StartCoroutine(dbm.boot());
	}

	public static void hardRestart()
	{
		reboot();
	}

	// 다시 로그인하여 플레이어 데이터를 새로 받음
	public static void softRestart()
	{
		DatabaseManager dbm = getRuntime();
		dbm.StartCoroutine(dbm.login());
	}
}
