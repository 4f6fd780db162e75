/*
 * Tests the game's chat against a real IRC server. ChatServer starts ngircd once for the test
 * class. Watcher clients join channels and keep every line they read. until steps the game loop
 * and has each watcher read, until a condition holds or five seconds pass. Watchers are joined
 * before the game boots, so they see its join messages. Each test disconnects them in finally,
 * which empties the shared list for the next test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;
using yIRC;

// Debian's ngircd on 127.0.0.1 at the settings' chat port, for the chat tests.
public class ChatServer : IDisposable
{
	readonly Process ngircd;

	public ChatServer()
	{
		// The config is found three folders up from the test output folder.
		string conf = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../ngircd.conf"));
		// ngircd's -n flag keeps it in the foreground, so the process started here is the server
		// that Dispose kills.
		ngircd = Process.Start(new ProcessStartInfo("ngircd", "-n -f " + conf) { RedirectStandardOutput = true, RedirectStandardError = true });
		// Probes up to 100 times, 50 ms apart, for about five seconds. If the server never listens
		// it goes on anyway, and the tests then fail or time out.
		for (int i = 0; i < 100 && !ChatTests.listening(); i++)
			Thread.Sleep(50);
	}

	public void Dispose()
	{
		ngircd.Kill();
		ngircd.WaitForExit();
	}
}

public class ChatTests : IClassFixture<ChatServer>
{
	const int chatPort = 18471;

	public static bool listening()
	{
		try {
			// Opening and closing a connection only probes whether anything listens on the port.
			new TcpClient("127.0.0.1", chatPort).Close();
			return true;
		} catch (SocketException) {
			return false;
		}
	}

	// Another chat user: it reads what reaches its channels.
	class Watcher
	{
		public readonly IrcClient irc = new IrcClient();
		public readonly List<IrcMessageData> lines = new List<IrcMessageData>();

		public Watcher(string nick, params string[] channels)
		{
			irc.OnRawMessage += (s, e) => lines.Add(e.Data);
			irc.Connect("127.0.0.1", chatPort);
			irc.Login(nick, nick, 0, nick);
			foreach (string channel in channels)
				irc.Join(channel);
		}

		/// <summary>
		/// 366 is the IRC end-of-names reply, which a server sends after a join with the channel
		/// among its params. So this holds once every channel's join is complete.
		/// </summary>
		public bool joined(string[] channels) { return channels.All(c => lines.Any(l => l.Command == "366" && l.Params.Contains(c))); }

		public void listen() { irc.ListenOnce(false); }

		// The chat messages from the game, as the game reads them.
		public string[] said(string channel)
		{
			// Keeps only channel messages in that channel from nicks beginning with Dino, and
			// unwraps each one's text with ChatTemplate.unwarp.
			return lines.Where(l => l.Type == ReceiveType.ChannelMessage && l.Channel == channel && l.Nick.StartsWith("Dino")).Select(l => ChatTemplate.unwarp(l.Message).message).ToArray();
		}

		public void say(string channel, string message) { irc.SendMessage(SendType.Message, channel, message); }
	}

	/// <summary>
	/// Static, so until reads for every watcher, not just one test's locals; stopWatching empties
	/// it.
	/// </summary>
	static readonly List<Watcher> watching = new List<Watcher>();

	// Frames outrun real time: steps, with the watchers listening, until the condition holds.
	static void until(Func<bool> condition, float seconds = 5f)
	{
		var clock = Stopwatch.StartNew();
		while (!condition()) {
			// Checked before each step, so a condition that never holds fails the test with "timed
			// out" after the given seconds.
			Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
			PlayerLoop.step();
			foreach (Watcher w in watching)
				w.listen();
			// The short sleep gives the server's lines time to reach the reader threads between
			// steps.
			Thread.Sleep(5);
		}
	}

	static Watcher watch(string nick, params string[] channels)
	{
		var w = new Watcher(nick, channels);
		watching.Add(w);
		until(() => w.joined(channels));
		return w;
	}

	static void stopWatching()
	{
		// Only connected watchers get Disconnect, which writes QUIT and waits on the reader
		// thread.
		foreach (Watcher w in watching)
			if (w.irc.IsConnected)
				w.irc.Disconnect();
		watching.Clear();
	}

	static string log(Play play, int channel) { return play.dbm.chatRoom.chatLog[channel].ToString(); }

	[Fact]
	public void theGameJoinsItsChannelsAndCountsTheOthers()
	{
		using (var play = new Play(false)) {
			try {
				Watcher first = watch("Watcher", "#CH000");
				// Adds 39 more watchers, each with a 30-character nick, such as Watcher01 plus 21
				// x. The names of 40 watchers cannot fit in one 512-byte IRC line, so the server
				// sends more than one names reply, and the count of 40 needs them all.
				for (int i = 1; i < 40; i++)
					watch("Watcher" + i.ToString("00") + new string('x', 21), "#CH000");
				play.boot();
				until(() => log(play, 0).Contains("others"));
				Assert.Equal("You joined #CH000.<p>40 others are in this channel.", log(play, 0));
				until(() => log(play, 1).Contains("others") && log(play, 2).Contains("others"));
				// No one else is in #fireTooth or #ROC.
				Assert.Equal("You joined #fireTooth.<p>0 others are in this channel.", log(play, 1));
				Assert.Equal("You joined #ROC.<p>0 others are in this channel.", log(play, 2));
				until(() => first.said("#CH000").Length > 0);
				Assert.Equal(new[] { "Ugga joined the channel." }, first.said("#CH000"));
			} finally {
				stopWatching();
			}
		}
	}

	[Fact]
	public void receivedMessagesGoToTheirLogsAndHiddenKindsStayOut()
	{
		using (var play = new Play()) {
			try {
				Watcher w = watch("Watcher", "#CH000", "#broadcast");
				ChatRoom chat = play.dbm.chatRoom;
				until(() => chat.isConnected && log(play, 0).Contains("others"));
				// Each template carries a number and a name. Number 5 with Grok must log "Grok
				// joined the band.", after the two lines the join wrote.
				w.say("#CH000", "raw:template:[5,\"Grok\"]");
				w.say("#CH000", "raw:hello there");
				w.say("#CH000", "raw:multi-lang:{\"en\":\"Good hunting\",\"ko\":\"x\"}");
				w.say("#broadcast", "raw:template:[9,\"Grok\"]");
				// Number 9 goes to #broadcast and is sent last, so waiting for its announcement
				// waits for all four. It is not logged in channel 0, which must hold 5 lines.
				until(() => chat.lastMessage == "King Grok has arrived!");
				string[] lines = log(play, 0).Split("<p>");
				Assert.Equal("Grok joined the band.", lines[2]);
				// A plain message is logged after an HH:MM stamp in translucent white.
				Assert.Matches(@"^\[<color=#FFFFFF80>\d\d:\d\d</color>\] hello there$", lines[3]);
				// For a multi-lang message the en text is logged.
				Assert.Equal("Good hunting", lines[4]);
				Assert.Equal(5, lines.Length);

				chat.hideJoinLeaveMessage = true;
				// With join and leave messages hidden, only one of these two is logged: the log
				// grows from 5 lines to 6 and ends with the left-the-band line.
				w.say("#CH000", "raw:template:[2,\"Grok\"]");
				w.say("#CH000", "raw:template:[6,\"Grok\"]");
				until(() => log(play, 0).EndsWith("Grok left the band."));
				Assert.Equal(6, log(play, 0).Split("<p>").Length);
			} finally {
				stopWatching();
			}
		}
	}

	[Fact]
	public void sentMessagesAreFilteredAndTheGuildHearsJoinAndQuit()
	{
		using (var play = new Play(false)) {
			try {
				Watcher w = watch("Watcher", "#CH000", "#ROC");
				play.boot();
				ChatRoom chat = play.dbm.chatRoom;
				// Waits for the game's join message in each channel, so the next message is the
				// second one there.
				until(() => w.said("#CH000").Length == 1 && w.said("#ROC").Length == 1);
				chat.sendMessage(new[] { 0 }, "What the heck");
				until(() => w.said("#CH000").Length == 2);
				// "heck" reaches both the game's log and the channel masked as "****". The sent
				// text also carries a stamp and the sender's name in green.
				Assert.EndsWith("<color=#FFEBA6FF>> </color>What the ****", log(play, 0));
				Assert.EndsWith("] [<color=#2CD600FF>Ugga</color>]: What the ****", w.said("#CH000")[1]);

				chat.quitGuild();
				chat.joinGuild();
				until(() => w.said("#ROC").Length == 5);
				// Quitting and rejoining the guild sends these four #ROC lines after the first
				// join, in this order.
				Assert.Equal(new[] { "Ugga joined the channel.", "Ugga left the band.", "Ugga left the channel.", "Ugga joined the channel.", "Ugga joined the band." }, w.said("#ROC"));
			} finally {
				stopWatching();
			}
		}
	}

	[Fact]
	public void aKingIsAnnouncedAndQuittingLeavesTheChannels()
	{
		using (var play = new Play(false)) {
			try {
				// The server marks the new member as king before the game boots.
				play.server.state["newMember"]["userInfo"]["memberNameInfo"]["isKing"] = true;
				Watcher w = watch("Watcher", "#CH000", "#broadcast");
				play.boot();
				until(() => w.said("#broadcast").Length > 0);
				// The king announcement goes to #broadcast, and the game itself shows the welcome
				// line.
				Assert.Equal(new[] { "King Ugga has arrived!" }, w.said("#broadcast"));
				Assert.Equal("Welcome, your majesty!", play.dbm.chatRoom.lastMessage);

				PlayerLoop.quit();
				// Quitting the loop must make the game part the channels and disconnect.
				until(() => w.lines.Any(l => l.Command == "PART" && l.Nick.StartsWith("Dino")));
				Assert.Equal("Ugga left the channel.", w.said("#CH000").Last());
				Assert.False(play.dbm.chatRoom.isConnected);
				// 나가며 QUIT 했으므로 이름이 비었음
				watch("Dino" + play.dbm.id, "#CH000");
			} finally {
				stopWatching();
			}
		}
	}

	[Fact]
	public void withoutAChatServerTheGameWarnsAndGoesOn()
	{
		using (var play = new Play()) {
			var output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try {
				// Port 0 makes the listener take a free port, and stopping it leaves nothing
				// listening there, so the connect must fail.
				var free = new TcpListener(System.Net.IPAddress.Loopback, 0);
				free.Start();
				play.dbm.chatRoom.port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
				free.Stop();
				play.dbm.chatRoom.connect(true);
			} finally {
				Console.SetOut(console);
			}
			// The failure is expected on the console, which is captured and always restored in
			// finally. The chat stays disconnected.
			Assert.Contains("Could not connect to 127.0.0.1", output.ToString());
			Assert.False(play.dbm.chatRoom.isConnected);
			play.tap("DinoLab(Clone)");
			// The game goes on: a tap on the lab still opens houseDialogs on top of the window
			// stack.
			Assert.Equal("houseDialogs", WindowManager.getRuntime().stack.Peek()[0]);
		}
	}
}
