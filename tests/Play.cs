// Test helper: a fresh engine, the game server stand-in on the settings' port, and the host's
// first scene, for each test.
using System;
using System.Collections;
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
			foreach (LitJson.JsonData mission in server.state["newMember"]["missions"])
				mission["finished"] = true;
		if (boot)
			this.boot();
	}

	// The host's first scene, booted: login and the player's village.
	public void boot()
	{
		Host.firstScene();
		run(1f);
	}

	public DatabaseManager dbm { get { return DatabaseManager.getRuntime(); } }

	// The server's record of the player: the member made at the first login.
	public LitJson.JsonData player { get { LitJson.JsonData members = server.state["members"]; return members[members.Count - 1]; } }

	public void run(float seconds) { PlayerLoop.run(seconds); }

	public void tap(string path)
	{
		Assert.True(Host.tap(path), "nothing to tap at " + path);
	}

	public void drag(Vector3 from, Vector3 to) { Host.drag(from, to); }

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
