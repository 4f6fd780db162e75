/*
 * Fills the inbox list from the mailbox. updateInfo copies the mails into mailList and adds
 * entries until there is one per mail. It then sets each entry's message and claim button, and
 * hides spare entries instead of destroying them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inbox list: an entry per mail with its message; a gift's entry has a claim button.
/// </summary>
public class MailScrollAdder : UIScrollFieldAdder
{
	private MailboxDialog mailboxDialog;
	private Mailbox mailbox;

	private List<Mail> mailList = new List<Mail>();
	public List<Transform> items = new List<Transform>();

	public void initializingAdder(MailboxDialog mailboxDialog, Mailbox mailbox)
	{
		this.mailboxDialog = mailboxDialog;
		this.mailbox = mailbox;
		base.initializingAdder();
	}

	public override void updateInfo()
	{
		mailList = new List<Mail>(mailbox.mails.Values);
		for (int i = items.Count; i < mailList.Count; i++)
			createNewElement(i);

		for (int i = 0; i < items.Count; i++) {
			if (i < mailList.Count) {
				int id = mailList[i].id;
				items[i].Find("Message").GetComponent<UILabel>().text = mailList[i].message;
				// The claim button shows only when a gift carries this mail's id as its messageID.
				items[i].Find("ClaimButton").gameObject.SetActive(mailbox.gifts.Find(x => x.messageID == id) != null);
				showAnItem(items[i]);
			} else {
				hideAnItem(items[i]);
			}
		}
	}

	protected override void createNewElement(int i)
	{
		Transform item = Instantiate(Resources.Load<Transform>("UI/Mailbox/MailEntry"));
		item.name = "Mail" + i;
		content.addChild(item.GetComponent<UIIcon>());
		float itemY = item.GetComponent<UIComponent>().height;
		// Entries stack downward. With height 1 and zero padding and margins, entry 0 sits at y
		// -0.5 and entry 1 at -1.5.
		item.localPosition = new Vector3(0f, -(padding.y + margin.y + itemY / 2 + i * (itemY + margin.w + margin.y)), 0f);
		Transform claimBtn = item.Find("ClaimButton");
		claimBtn.localPosition = Vector3.right * item.GetComponent<UIComponent>().width * 2;
		// mailList is read at tap time, so the button claims the mail at index i as of the latest
		// updateInfo.
		UIEventListener.get(claimBtn.gameObject).OnTapDelegateList += go => StartCoroutine(claim(mailList[i].id));
		items.Add(item);
	}

	IEnumerator claim(int mailID)
	{
		yield return StartCoroutine(mailbox.receiveGift(mailID));
		updateInfo();
	}
}
