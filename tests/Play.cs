// Test helper: a fresh engine, the game server stand-in on the settings' port, and the host's
// first scene, for each test.
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	public readonly GameServer server;

	// Without the tutorial, the new player's teaching tasks are all finished.
	public Play(bool boot = true, bool tutorial = false)
	{
		PlayerLoop.reset();
		Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory().FullName;
		server = new GameServer(GameServer.settingsPort());
		server.start();
		if (!tutorial)
			foreach (JsonData mission in server.state["newMember"]["missions"])
				mission["finished"] = true;
		if (boot)
			this.boot();
	}

	// Boots with only the given teaching tasks of the new player open, and its tribe changed first.
	public Play(int[] open, Action<JsonData> change = null) : this(false)
	{
		JsonData member = server.state["newMember"];
		foreach (JsonData mission in member["missions"])
			mission["finished"] = Array.IndexOf(open, (int)mission["taskId"]) < 0;
		change?.Invoke(member["tribal"]);
		boot();
	}

	// The host's first scene, booted: login and the player's village.
	public void boot()
	{
		Host.firstScene();
		run(1f);
	}

	public DatabaseManager dbm { get { return DatabaseManager.getRuntime(); } }

	// The server's record of the player: the member made at the first login.
	public JsonData player { get { JsonData members = server.state["members"]; return members[members.Count - 1]; } }

	public void run(float seconds) { PlayerLoop.run(seconds); }

	public void tap(string path)
	{
		Assert.True(Host.tap(path), "nothing to tap at " + path);
	}

	public void drag(Vector3 from, Vector3 to) { Host.drag(from, to); }

	// Whether the server holds the player's teaching task as finished.
	public bool closed(int taskId)
	{
		foreach (JsonData mission in player["missions"])
			if ((int)mission["taskId"] == taskId)
				return (bool)mission["finished"];
		return false;
	}

	// Any tap moves the tutor's hint or talk line on.
	public void tapOn(int times = 1)
	{
		for (int i = 0; i < times; i++) {
			Host.tap(dbm.tutor.instructionPanel.gameObject);
			run(0.1f);
		}
	}

	public string screen { get { return Host.dump(); } }

	public string label(string path) { return GameObject.Find(path).GetComponent<TextMesh>().text; }

	// Runs a coroutine on the database manager, as the game's own callers do.
	public Coroutine start(IEnumerator routine) { return dbm.StartCoroutine(routine); }

	// The game quits first, so its chat connection leaves the server and frees its nick.
	public void Dispose()
	{
		PlayerLoop.quit();
		PlayerLoop.reset();
		server.stop();
	}
}
