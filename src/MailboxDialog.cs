using UnityEngine;

/// <summary>
/// The mailbox window: the inbox page and the button that receives all clover and event mail.
/// </summary>
public class MailboxDialog : UIIcon
{
	public InboxPage inboxPage;
	public UILabeledButton receiveAllBtn;

	private bool initialized;

	public override void show()
	{
		if (!initialized) {
			initialized = true;
			inboxPage.initialize();
			// 단추 줄은 목록 위에
			receiveAllBtn.transform.localPosition = new Vector3(3f, 3f, 0f);
			inboxPage.refreshBtn.transform.localPosition = new Vector3(-3f, 3f, 0f);
			UIEventListener.get(receiveAllBtn.gameObject).OnTapDelegateList += receiveAll;
		}
		base.show();
		inboxPage.show();
	}

	private void receiveAll(GameObject go)
	{
		inboxPage.onPressMassiveOpt();
	}
}
