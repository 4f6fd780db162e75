/*
 * Checks the command framework beneath the game commands: login at start, and how server errors
 * become dialogs, error logs and reboots. It also covers re-login on expired sessions, the queue's
 * ordering by priority, the system dialogs, the FPS readout and the advertising id. Two small
 * DBCommandBase subclasses feed the queue directly: one aims at an API the server rejects, and the
 * other records when it runs.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using Xunit;

public class FoundationTests
{
	// A command whose API the server does not know: it answers SYSTEM_ERROR.
	class UnknownCommand : DBCommandBase
	{
		/// <summary>
		/// The TEST debug code becomes the prefix inside the error dialog's parentheses.
		/// </summary>
		public UnknownCommand(DatabaseManager dbm) : base(dbm)
		{
			priority = tribalOptPriority;
			targetAPI = "TestAction/unknown";
			apiDebugCode = "TEST";
		}
	}

	[Fact]
	public void startLogsInWithTheDeviceIdAndKeepsThePlayer()
	{
		using (var play = new Play()) {
			Assert.Equal("Ugga", play.dbm.userInfo.name);
			JsonData login = play.server.requests("MemberAction/login")[0];
			Assert.Equal(AdvertisingId.val, (string)login["deviceId"]);
			JsonData member = play.player;
			// The client's id, loginHash and showId are expected to match the member that the
			// server created at login.
			Assert.Equal((long)member["id"], play.dbm.id);
			Assert.Equal((long)member["loginHash"], play.dbm.loginHash);
			Assert.Equal((int)member["userInfo"]["showId"], play.dbm.userInfo.showId);
		}
	}

	[Fact]
	public void systemErrorShowsTheDialogUploadsTheLogAndBootsAgain()
	{
		using (var play = new Play()) {
			play.dbm.commandQueue.push(new UnknownCommand(play.dbm));
			play.run(0.5f);
			// The message is the server error, then <p>, then a code made of the debug code, a
			// number and the player's showId.
			Assert.Matches(@"^Unknown API: TestAction/unknown<p>\(TEST-\d+-" + play.dbm.userInfo.showId + @"\)$", play.label("ConfirmDialog/Message"));

			play.tap("ConfirmDialog/OkButton");
			play.run(1f);
			Assert.Null(GameObject.Find("ConfirmDialog"));
			Assert.Equal("Unknown API: TestAction/unknown", (string)play.server.requests("MessageAction/sendErrorLog")[0]["errorMsg"]);
			// At least two logins are expected, because the reboot after OK logs in again; the
			// client then carries the new login hash.
			Assert.True(play.server.requests("MemberAction/login").Count >= 2);
			Assert.Equal((long)play.player["loginHash"], play.dbm.loginHash);
		}
	}

	[Fact]
	public void aSystemErrorToACommandThatIsWaitedForShowsOneDialogAndOneLog()
	{
		using (var play = new Play()) {
			bool? success = null;
			// pushAndWait reports failure to the waiting caller, and the error dialog and the
			// stored error log each appear once.
			play.start(play.dbm.commandQueue.pushAndWait(new UnknownCommand(play.dbm), ok => success = ok));
			play.run(0.5f);
			play.tap("ConfirmDialog/OkButton");
			play.run(2f);
			Assert.Null(GameObject.Find("ConfirmDialog"));
			Assert.False(success);
			Assert.Equal(1, play.server.state["errorLogs"].Count);
		}
	}

	[Fact]
	public void reloginLogsInAgainAndResends()
	{
		using (var play = new Play()) {
			// Expired sessions make the first upload fail, so the client logs in again and
			// resends. The server therefore sees two requests but stores one log, and the resent
			// request carries the new login hash as a string.
			play.server.expireSessions();
			play.dbm.sendErrorLog("after expiry");
			play.run(1f);
			Assert.Equal(2, play.server.requests("MemberAction/login").Count);
			List<JsonData> logs = play.server.requests("MessageAction/sendErrorLog");
			Assert.Equal(2, logs.Count);
			Assert.Equal((long)play.player["loginHash"], long.Parse((string)logs[1]["member"]["loginHash"]));
			Assert.Equal(1, play.server.state["errorLogs"].Count);
			Assert.Null(GameObject.Find("ConfirmDialog"));
		}
	}

	[Fact]
	public void softRestartShowsItsMessageAndLogsInAgain()
	{
		using (var play = new Play()) {
			// After a daily reset the server answers with a reload request. The dialog appears
			// before any new login, and the second login follows the OK tap and clears the stale
			// flag.
			play.server.dailyReset();
			play.dbm.sendErrorLog("stale");
			play.run(0.5f);
			Assert.StartsWith("The game data has changed. The game will reload.<p>(SEROL-", play.label("ConfirmDialog/Message"));
			Assert.Single(play.server.requests("MemberAction/login"));

			play.tap("ConfirmDialog/OkButton");
			play.run(1f);
			Assert.Equal(2, play.server.requests("MemberAction/login").Count);
			Assert.False((bool)play.player["stale"]);
		}
	}

	[Fact]
	public void aReplyThatCannotBeReadBeforeLoginShowsItsTextAndBootsAgain()
	{
		// Play(false) skips the automatic boot, so the server is already stopped before firstScene
		// tries to log in.
		using (var play = new Play(false)) {
			play.server.stop();
			Host.firstScene();
			play.run(0.5f);
			Assert.Contains("(LOGIN-", play.label("ConfirmDialog/Message"));
			Assert.Contains(" showID error)", play.label("ConfirmDialog/Message"));
		}
	}

	[Fact]
	public void commandsRunOneAfterAnotherLowestPriorityFirst()
	{
		using (var play = new Play()) {
			var order = new List<string>();
			// Lower priority values run first, and equal values keep push order: "first" and
			// "second" share 100 and run as pushed, while "late" at 200 runs last.
			play.dbm.commandQueue.push(new OrderedCommand(play.dbm, 200, "late", order));
			play.dbm.commandQueue.push(new OrderedCommand(play.dbm, 100, "first", order));
			play.dbm.commandQueue.push(new OrderedCommand(play.dbm, 100, "second", order));
			play.run(1f);
			Assert.Equal(new[] { "first", "second", "late" }, order);
		}
	}

	/// <summary>
	/// Records its text when the queue executes it, then sends that text as an error log so the
	/// request goes to an API the server knows.
	/// </summary>
	class OrderedCommand : DBCommandBase
	{
		readonly List<string> order;
		readonly string text;

		public OrderedCommand(DatabaseManager dbm, int priority, string text, List<string> order) : base(dbm)
		{
			this.priority = priority;
			this.order = order;
			this.text = text;
			targetAPI = "MessageAction/sendErrorLog";
			data["errorMsg"] = text;
		}

		public override System.Collections.IEnumerator execute()
		{
			// The text is added before the base call, so the list shows the order in which the
			// queue started the commands.
			order.Add(text);
			yield return base.execute();
		}
	}

	[Fact]
	public void confirmAndYesNoDialogsShowTheMessageAndAnswerTheTap()
	{
		using (var play = new Play()) {
			Coroutine confirm = play.start(SystemDialog.confirmDialog("Read me"));
			play.run(0.2f);
			Assert.Contains("ConfirmDialog", play.screen);
			Assert.Contains("\"Read me\"", play.screen);
			play.tap("ConfirmDialog/OkButton");
			play.run(0.1f);
			Assert.Null(GameObject.Find("ConfirmDialog"));

			int answer = -1;
			// The callback gets 1 for Yes; for No the test requires only something other than 1.
			play.start(SystemDialog.yesNoDialog("Sure?", r => answer = r));
			play.run(0.2f);
			Assert.Equal("Sure?", play.label("YesNoDialog/Message"));
			play.tap("YesNoDialog/YesButton");
			Assert.Equal(1, answer);

			play.start(SystemDialog.yesNoDialog("Again?", r => answer = r));
			play.run(0.2f);
			play.tap("YesNoDialog/NoButton");
			Assert.NotEqual(1, answer);
		}
	}

	[Fact]
	public void fpsReadoutShowsTheRateAfterItsInterval()
	{
		// Without a boot, the readout has no label at 0.2 seconds and shows the rate once the
		// total passes 0.6 seconds.
		using (var play = new Play(false)) {
			Host.firstScene();
			play.run(0.2f);
			Assert.Null(play.label("HUDFPS"));
			play.run(0.4f);
			Assert.Equal("30.00 FPS", play.label("HUDFPS"));
		}
	}

	[Fact]
	public void advertisingIdIsGeneratedWhenTrackingIsOff()
	{
		using (var play = new Play()) {
			Coroutine fetch = play.start(AdvertisingId.fetch());
			play.run(0.1f);
			// With tracking off, fetch is expected to generate a 32-digit numeric id.
			Assert.False(AdvertisingId.couldBeTrack);
			Assert.Matches("^[0-9]{32}$", AdvertisingId.val);
		}
	}

	[Fact]
	public void advertisingIdIsGeneratedWhereTheDecimalSeparatorIsAComma()
	{
		// Clones the invariant culture with a comma as decimal separator, and the generated id
		// must still be 32 digits. The previous culture is restored in finally so that later tests
		// run under it again.
		var culture = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
		culture.NumberFormat.NumberDecimalSeparator = ",";
		var before = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = culture;
		try {
			using (var play = new Play()) {
				play.start(AdvertisingId.fetch());
				play.run(0.1f);
				Assert.Matches("^[0-9]{32}$", AdvertisingId.val);
			}
		} finally {
			System.Globalization.CultureInfo.CurrentCulture = before;
		}
	}
}
