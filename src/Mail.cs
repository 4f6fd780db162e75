/*
 * Parses one mailbox message from JSON and writes it back out; ToObject uses exactly the keys the
 * constructor reads, including "senderShowId" for senderShowID.
 */
using LitJson;

/// <summary>
/// A message in the mailbox; its type is one of Mailbox.MailType.
/// </summary>
public class Mail
{
	public int id;
	public int type;
	public int senderShowID;
	public string message;
	public long time;

	public Mail(JsonData json)
	{
		// A missing key gives -1 for the ids and type, an empty message and a time of 0.
		id = JsonToValue.Int(json, "id", -1);
		type = JsonToValue.Int(json, "type", -1);
		senderShowID = JsonToValue.Int(json, "senderShowId", -1);
		message = JsonToValue.String(json, "message", string.Empty);
		time = JsonToValue.Long(json, "time", 0);
	}

	public JsonData ToObject()
	{
		JsonData json = new JsonData();
		json["id"] = id;
		json["type"] = type;
		json["senderShowId"] = senderShowID;
		json["message"] = message;
		json["time"] = time;
		return json;
	}
}
