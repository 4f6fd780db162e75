using LitJson;

/// <summary>
/// A gift waiting in the mailbox: the items of one message.
/// </summary>
public class Gift
{
	public int messageID;
	public ItemInfoObject[] item;

	public Gift(JsonData json)
	{
		messageID = JsonToValue.Int(json, "messageId", -1);
		item = new ItemInfoObject[json.Contains("items") ? json["items"].Count : 0];
		for (int i = 0; i < item.Length; i++)
			item[i] = new ItemInfoObject(json["items"][i]);
	}
}
