/*
 * Checks the network helpers on fixed inputs: the encrypt and decrypt round trip, how ResponseType
 * reads a reply, the locale fallback, and LitJson readers that give the caller's default.
 */
using UnityEngine;
using Xunit;

public class NetworkTests
{
	[Fact]
	public void everyDecryptReadsTheWholeText()
	{
		string text = "{\"errorMsg\":\"a message longer than one block of the cipher\"}";
		Assert.Equal(text, DBCommandBase.decrypt(DBCommandBase.encrypt(text)));
		// The same round trip runs a second time, and decrypt must again return the whole text.
		Assert.Equal(text, DBCommandBase.decrypt(DBCommandBase.encrypt(text)));
		// Text that decrypt cannot read as cipher text comes back unchanged.
		Assert.Equal("not hex", DBCommandBase.decrypt("not hex"));
	}

	[Fact]
	public void aReplyThatIsNotAnEnvelopeIsAFailureWithItsText()
	{
		// A reply that is not an encrypted envelope is expected to be a type 1000 failure that
		// keeps the raw text as its message.
		var reply = new ResponseType(null, "<html>maintenance</html>");
		Assert.False(reply.isSuccess);
		Assert.Equal(1000, reply.type);
		Assert.Equal("<html>maintenance</html>", reply.message);

		var ok = new ResponseType(null, DBCommandBase.encrypt("{\"type\":0,\"message\":\"\",\"data\":{\"x\":1}}"));
		Assert.True(ok.isSuccess);
		Assert.Equal(1, (int)ok.data["x"]);
	}

	[Fact]
	public void aMissingLocaleKeyGivesTheKeysJoined()
	{
		using (var play = new Play(false)) {
			Host.firstScene();
			Assert.Equal("The connection timed out.", play.dbm.localeString("connection", "timeout"));
			// A key path with no locale entry comes back as its parts joined by dots.
			Assert.Equal("connection.nothing.here", play.dbm.localeString("connection", "nothing", "here"));
		}
	}

	[Fact]
	public void jsonValuesOfAnotherKindGiveTheDefault()
	{
		LitJson.JsonData json = LitJson.JsonMapper.ToObject("{\"i\":3,\"f\":2.5,\"s\":\"x\"}");
		Assert.Equal(3L, LitJson.JsonToValue.Long(json, "i", -1));
		// An integer value is accepted where a float is asked for, but a float asked for as an int
		// gives the default.
		Assert.Equal(3f, LitJson.JsonToValue.Float(json, "i", -1));
		Assert.Equal(-1, LitJson.JsonToValue.Int(json, "f", -1));
		Assert.Equal("d", LitJson.JsonToValue.String(json, "i", "d"));
		Assert.True(LitJson.JsonToValue.Bool(json, "none", true));
	}
}
