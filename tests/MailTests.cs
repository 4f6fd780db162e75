using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class MailTests
{
	const string inbox = "WindowManager/MailboxDialog(Clone)/inboxPage";

	static Mail mailOf(Play play, Mailbox.MailType type) { return play.dbm.mailbox.mails.Values.First(m => m.type == (int)type); }

	static string[] entries(Play play)
	{
		var shown = new List<string>();
		// Inactive rows are skipped, so only mail actually shown is listed.
		foreach (Transform entry in GameObject.Find(inbox + "/mailScrollAdder/content").transform)
			if (entry.gameObject.activeSelf)
				shown.Add(entry.Find("Message").GetComponent<UILabel>().text);
		return shown.ToArray();
	}

	[Fact]
	public void theBootFillsFriendsAndMailAndTheArchiveServesTheNextStart()
	{
		using (var play = new Play()) {
			Assert.Equal(new[] { "Grok", "Mala" }, play.dbm.socialHub.myFriendList.ConvertAll(f => f.name).ToArray());
			Assert.Equal(2, play.dbm.socialHub.gameFriendsNum);
			Assert.Equal(6, play.dbm.mailbox.mails.Count);
			Mail report = Assert.Single(play.dbm.mailbox.defenceReports);
			Assert.Equal(52001, mailOf(play, Mailbox.MailType.requestClover).senderShowID);

			bool assigned = true;
			// The pvp assignment shows a confirm dialog; after OK the callback reports false and
			// the one defence report is deleted through delMessage.
			play.start(play.dbm.assignPvpList(52005, ok => assigned = ok));
			play.run(0.5f);
			play.tap("ConfirmDialog/OkButton");
			play.run(0.5f);
			Assert.False(assigned);
			Assert.Empty(play.dbm.mailbox.defenceReports);
			Assert.Equal(report.id, (int)play.server.requests("MessageAction/delMessage")[0]["delId"][0]);

			// 다음 시작: 서버에 메일이 없어도 보관함에서 읽음
			play.server.state["messages"].Clear();
			restart(play);
			Assert.Equal(6, play.dbm.mailbox.mails.Count);
		}
	}

	static void restart(Play play)
	{
		// The loop is quit and reset before booting again, while the play object's server state
		// carries over to the next start.
		PlayerLoop.quit();
		PlayerLoop.reset();
		play.boot();
	}

	[Fact]
	public void theInboxListsTheMailAndRefreshesOnceInTenSeconds()
	{
		using (var play = new Play()) {
			WindowManager.getRuntime().open("mailboxDialog");
			play.run(0.1f);
			Assert.Equal("Refresh", GameObject.Find(inbox + "/refreshBtn/Label").GetComponent<TextMeshEx>().text);
			Assert.Equal(play.dbm.mailbox.mails.Values.Select(m => m.message).ToArray(), entries(play));

			// The first refresh brings the readMessage count to 2.
			play.tap(inbox + "/refreshBtn");
			play.run(0.5f);
			Assert.Equal(2, play.server.requests("MessageAction/readMessage").Count);
			// A second tap within ten seconds sends no request.
			play.tap(inbox + "/refreshBtn");
			play.run(0.5f);
			Assert.Equal(2, play.server.requests("MessageAction/readMessage").Count);
			// After ten more seconds the refresh is allowed again and the count goes to 3.
			play.run(10f);
			play.tap(inbox + "/refreshBtn");
			play.run(0.5f);
			Assert.Equal(3, play.server.requests("MessageAction/readMessage").Count);
		}
	}

	[Fact]
	public void receiveAllTakesTheCloversPaysBackAndCollectsTheCappedEventPoints()
	{
		using (var play = new Play()) {
			TribalInfoObject tribe = play.dbm.tribeInfo;
			int[] clovers = { mailOf(play, Mailbox.MailType.requestClover).id, mailOf(play, Mailbox.MailType.giveClover).id };
			// With 98 of the daily 100 already received, only 2 more count, so friendlyPoint goes
			// from 40 to 42.
			tribe.receiveFriendlyPoint = 98;
			WindowManager.getRuntime().open("mailboxDialog");
			play.run(0.1f);

			play.tap("WindowManager/MailboxDialog(Clone)/receiveAllBtn");
			play.run(0.5f);
			JsonData convert = play.server.requests("MessageAction/convertClover")[0];
			// Both clover mails go in one convert request, the request mail first, with payback
			// set.
			Assert.Equal(clovers, new[] { (int)convert["messageIds"][0], (int)convert["messageIds"][1] });
			Assert.True((bool)convert["payback"]);
			Assert.Equal("You received all clovers and sent one back to each friend.", play.label("ConfirmDialog/Message"));
			play.tap("ConfirmDialog/OkButton");
			play.run(1f);
			// Two clovers on top of the starting 5 give 7, both locally and in the server's player
			// record.
			Assert.Equal(7, tribe.clover);
			Assert.Equal(7, (int)play.player["tribal"]["clover"]);

			// The payback goes to 52001, the friend who sent the clover request.
			Assert.Equal(52001, (long)play.server.requests("FriendAction/giveClover")[0]["friendIds"][0]);
			Assert.True(play.dbm.socialHub.useShowIdGetFriend(52001).lastSendCloverTime > 0);
			Assert.Equal("You sent the clovers your friends asked for.", play.label("ConfirmDialog/Message"));
			play.tap("ConfirmDialog/OkButton");
			play.run(0.5f);
			Assert.Equal(42, tribe.friendlyPoint);
			Assert.Equal("You have received the most friendly points for today.", play.label("ConfirmDialog/Message"));
			play.tap("ConfirmDialog/OkButton");
			play.run(0.5f);

			// After receive-all, only the welcome and the soul-bone mail remain.
			Assert.Equal(new[] { "Welcome to the tribe!", "A soul bone for you" }, entries(play));
			Assert.Equal(new[] { 2, 4, 1 }, play.server.state["messages"].Cast<JsonData>().Where(m => (long)m["to"] == play.dbm.id).Select(m => (int)m["type"]).ToArray());
		}
	}

	[Fact]
	public void theServerKeepsTheEventPointsReceiveAllCollects()
	{
		using (var play = new Play(false)) {
			// Set before boot so the login already carries 98 received points.
			play.server.state["newMember"]["tribal"]["receiveFriendlyPoint"] = 98;
			play.boot();
			WindowManager.getRuntime().open("mailboxDialog");
			play.run(0.1f);
			play.tap("WindowManager/MailboxDialog(Clone)/receiveAllBtn");
			// Receive-all raises three dialogs in turn; each must be confirmed to go on.
			for (int i = 0; i < 3; i++) {
				play.run(1f);
				play.tap("ConfirmDialog/OkButton");
			}
			play.run(0.5f);

			restart(play);
			// After a restart the values come from the server, so both must have been stored
			// there.
			Assert.Equal(42, play.dbm.tribeInfo.friendlyPoint);
			Assert.Equal(100, play.dbm.tribeInfo.receiveFriendlyPoint);
		}
	}

	[Fact]
	public void convertingCloverMailsTheServerHasNotGotIsRefused()
	{
		using (var play = new Play()) {
			// The mails now exist only in the client's archive, so the server refuses the clover
			// conversion and the count stays at 5.
			play.server.state["messages"].Clear();
			restart(play);
			WindowManager.getRuntime().open("mailboxDialog");
			play.run(0.1f);
			play.tap("WindowManager/MailboxDialog(Clone)/receiveAllBtn");
			play.run(0.5f);
			Assert.StartsWith("No such clover mail", play.label("ConfirmDialog/Message"));
			Assert.Equal(5, (int)play.player["tribal"]["clover"]);
		}
	}

	[Fact]
	public void claimingAGiftAddsItsItemsShowsTheBoneAndDeletesTheMail()
	{
		using (var play = new Play()) {
			int coin = play.dbm.tribeInfo.coin;
			WindowManager.getRuntime().open("mailboxDialog");
			play.run(0.1f);
			play.tap(inbox + "/mailScrollAdder/content/Mail1/ClaimButton");
			play.run(0.5f);
			Assert.Single(play.server.requests("MessageAction/receiveGift"));
			// Item type 2013 is a bone, so it is converted through the soul-bone request; the 100
			// coins go straight to the tribe.
			Assert.Equal(2013, (int)play.server.requests("SoulBoneAction/convertSoulBone")[0]["itemTypes"][0]);
			Assert.Equal(coin + 100, play.dbm.tribeInfo.coin);
			// The backpack held 2 bones before the claim.
			Assert.Equal(3, play.dbm.tribeInfo.soulBoneBackPack.Count);
			Assert.NotNull(GameObject.Find("SoulBoneGet"));
			// Waiting lets the bone display finish before the list is checked.
			play.run(3f);
			Assert.DoesNotContain("A soul bone for you", entries(play));

			// 배낭이 넘치면 받지 않음
			play.dbm.soulBoneLimit = 0;
			// The new gift hangs on the gm message, and the refresh fetches it into the list.
			play.server.state["gifts"].Add(JsonMapper.ToObject("{\"messageId\":" + mailOf(play, Mailbox.MailType.gmMessage).id + ",\"to\":" + play.dbm.id + ",\"items\":[{\"type\":2014,\"amount\":1}]}"));
			play.tap(inbox + "/refreshBtn");
			play.run(1f);
			play.tap(inbox + "/mailScrollAdder/content/Mail0/ClaimButton");
			play.run(0.5f);
			Assert.Equal("Your soul-bone backpack is full.", play.label("ConfirmDialog/Message"));
			// Still one receiveGift request: the full backpack stops the claim before it is sent.
			Assert.Single(play.server.requests("MessageAction/receiveGift"));
		}
	}

	[Fact]
	public void aFriendsPictureShowsThePresetThenThePictureOnceLoaded()
	{
		using (var play = new Play()) {
			var shown = new List<Sprite>();
			string url = DBCommandBase.serverURL + "pictures/grok.png";
			play.dbm.socialHub.getFBimage(url, shown.Add);
			play.run(0.5f);
			// The callback runs twice: first with the preset picture, then with the loaded
			// 4-pixel-wide one.
			Assert.Equal(2, shown.Count);
			Assert.Equal(4, shown[1].texture.width);

			play.dbm.socialHub.getFBimage(url, shown.Add);
			// A second request for the same URL answers at once, without a loop step, with the
			// same cached sprite.
			Assert.Same(shown[1], shown[3]);

			play.dbm.socialHub.getFBimage(DBCommandBase.serverURL + "pictures/none.txt", shown.Add);
			play.run(0.5f);
			Assert.Equal(5, shown.Count);
			// A file that is not a picture leaves only the preset.
			Assert.Same(shown[0], shown[4]);
		}
	}

	[Fact]
	public void stoppingThePictureLoaderStopsTheLoadUnderWay()
	{
		using (var play = new Play()) {
			SocialHub hub = play.dbm.socialHub;
			string pictures = DBCommandBase.serverURL + "pictures/";
			var stopped = new List<Sprite>();
			var shown = new List<Sprite>();
			hub.getFBimage(pictures + "a.png", stopped.Add);
			hub.stopFBImageLoader();
			hub.getFBimage(pictures + "b.png", shown.Add);
			play.run(0.5f);
			// The stopped load delivered only its preset.
			Assert.Single(stopped);
			Assert.Equal(2, shown.Count);

			// 앞의 그림이 끝나고 이어서 시작된 로드도 멈춤
			hub.getFBimage(pictures + "c.png", shown.Add);
			hub.getFBimage(pictures + "d.png", stopped.Add);
			// Stepping until c has loaded means d's load is already under way when the loader is
			// stopped.
			while (shown.Count < 4)
				PlayerLoop.step();
			hub.stopFBImageLoader();
			hub.getFBimage(pictures + "e.png", shown.Add);
			play.run(0.5f);
			Assert.Equal(2, stopped.Count);
			Assert.Equal(6, shown.Count);
		}
	}

	[Fact]
	public void theBootPreloadsAFriendsPicture()
	{
		using (var play = new Play()) {
			var shown = new List<Sprite>();
			string url = play.dbm.socialHub.myFriendList[0].fbImageURL;
			Assert.StartsWith("https://", url);
			play.dbm.socialHub.getFBimage(url, shown.Add);
			// Both callbacks arrive without a loop step, so the boot must already have loaded this
			// picture.
			Assert.Equal(2, shown.Count);
			Assert.Equal(4, shown[1].texture.width);
		}
	}

	[Fact]
	public void theSaleGridSortsByStarsInRowsOfThreeAndMarksTheTappedBone()
	{
		using (var play = new Play()) {
			List<SoulBoneInfoObject> backpack = play.dbm.tribeInfo.soulBoneBackPack;
			for (int i = 0; i < 14; i++)
				backpack.Add(new SoulBoneInfoObject(JsonMapper.ToObject("{\"id\":" + (20 + i) + ",\"slot\":" + (i % 6) + ",\"classId\":2,\"star\":" + (5 - i % 5) + ",\"level\":1,\"mainEffect\":{\"type\":0,\"value\":1},\"subEffectList\":[]}")));
			WindowManager manager = WindowManager.getRuntime();
			SellSoulBoneScrollAdder adder = manager.sellSoulBoneDialog.scrollAdder;
			adder.padding = new Vector4(0.1f, 0.2f, 0.3f, 0.4f);
			adder.margin = new Vector4(0.01f, 0.02f, 0.03f, 0.04f);
			manager.open("sellSoulBoneDialog");
			play.run(0.1f);

			List<Transform> items = adder.items;
			// 14 added bones plus the 2 from login give 16 items.
			Assert.Equal(16, items.Count);
			Assert.Equal(items[0].localPosition.x, items[3].localPosition.x, 3);
			// Rows hold three items, so items[3] sits right under items[0], one item height of 1
			// plus the margins 0.02 + 0.04 lower.
			Assert.Equal(items[0].localPosition.y - 1.06f, items[3].localPosition.y, 3);
			// 16 items in rows of three make 6 rows: 0.2 + 0.4 padding plus 6 × (1 + 0.06) = 6.96.
			Assert.Equal(0.2f + 0.4f + 6 * 1f + 6 * 0.06f, adder.content.height, 3);

			// 별이 적은 것부터
			Host.tap(items[0].gameObject);
			Host.tap(items[15].gameObject);
			List<SoulBoneInfoObject> selected = manager.sellSoulBoneDialog.selectedSoulBoneInList;
			Assert.Equal(new[] { backpack.Min(b => b.star), backpack.Max(b => b.star) }, selected.Select(b => b.star).ToArray());
			Assert.True(items[15].Find("Selected").gameObject.activeSelf);
			// Tapping a selected item again deselects it and clears its mark.
			Host.tap(items[0].gameObject);
			Assert.False(items[0].Find("Selected").gameObject.activeSelf);
			Assert.Single(selected);

			manager.sellSoulBoneDialog.soulBoneFilter = new SoulBoneFilter(SoulBonePosition.skull);
			adder.updateInfo();
			Assert.Equal(4, items.Count(t => t.gameObject.activeSelf));
		}
	}
}
