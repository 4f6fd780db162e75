/*
 * Shows the player's inbox, refreshes it from the server on demand with a cooldown, and handles
 * clover and help mails in one batch. initialize must run first: it caches the database runtime
 * and its mailbox, binds the scroll list to the parent MailboxDialog and hooks the refresh button.
 * A refresh disables the button for refreshDelay seconds, a countdown that Update runs only while
 * the page is visible, then fetches mail behind a connecting splash. onPressMassiveOpt makes three
 * passes over mailbox.mails, each collecting matching ids before deleting them, then redraws the
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InboxPage : UIIcon
{
	private DatabaseManager dbManager;
	private Mailbox mailbox;
	private MailboxDialog mailboxDialog;

	public UILabeledButton refreshBtn;
	public MailScrollAdder mailScrollAdder;
	public TextMeshEx hint;
	public TextMeshEx mailNum;

	const float refreshDelay = 10f;
	/// <summary>
	/// Seconds left before Update re-enables the refresh button; zero or below lets it enable on
	/// the next visible frame.
	/// </summary>
	float refreshTimer = 0f;
	
	public void initialize()
	{
		dbManager = DatabaseManager.getRuntime();
		mailbox = dbManager.mailbox;
		mailboxDialog = transform.parent.GetComponent<MailboxDialog>();

		mailScrollAdder.initializingAdder( mailboxDialog, mailbox );

		refreshBtn.transform.Find( "Label" ).GetComponent<TextMeshEx>().setText( dbManager.localeString( "dialogs", "friendList", "refresh" ) );

		UIEventListener listener = refreshBtn.GetComponent<UIEventListener>();
		// Both tap and press-end are subscribed, and each call to onRefresh restarts the cooldown
		// and starts another fetch.
		listener.OnTapDelegateList += onRefresh;
		listener.OnPressEndDelegateList += onRefresh;
	}

	void Update()
	{
		if( !isHiding() )
		{
			// The countdown pauses while the page is hidden, so the cooldown only elapses while
			// the page is shown.
			if( refreshTimer > 0f )
			{
				refreshTimer -= Time.deltaTime;
			}
			else
			{
				refreshBtn.enabled = true;
			}
		}
	}

	public void updateInfo()
	{
		mailScrollAdder.updateInfo();
	}

	public override void show()
	{
		// Clearing the timer lets Update re-enable the button as soon as the page is visible
		// again.
		refreshTimer = 0f;
		mailbox.newMailArrives = false;
		updateInfo();
		base.show();
	}

	public void onPressMassiveOpt()
	{
		StartCoroutine( reciveAllAnim() );
	}

	IEnumerator reciveAllAnim()
	{
		// Ids are gathered first and deleted after each loop, so mailbox.mails is not changed
		// while it is being enumerated.
		List<int> mailIDs = new List<int>();
		foreach( KeyValuePair<int,Mail> pair in mailbox.mails )
		{
			if( pair.Value.type == (int)MailType.requestClover || pair.Value.type == (int)MailType.giveClover )
			{
				mailIDs.Add( pair.Value.id );
			}
		}
		if( mailIDs.Count > 0 )
		{
			SystemDialog.showConnectingSplash(0.1f);
			yield return StartCoroutine(dbManager.convertClover( mailIDs.ToArray(), true ) );
			SystemDialog.hideConnectingSplash();
			yield return StartCoroutine( SystemDialog.confirmDialog( dbManager.localeString( "dialogs", "mail", "allCloverReceiveAndPayback" ), string.Empty ));
			// The local count rises by one per converted mail, and only after the server call and
			// the dialog finish; three clover mails add three.
			dbManager.tribeInfo.clover += mailIDs.Count;
			foreach( int id in mailIDs )
			{
				mailbox.deleteMail( id );
			}
		}
		
		mailIDs.Clear();
		// friendIDs stays index-aligned with mailIDs, one sender per return-clover mail.
		List<long> friendIDs = new List<long>();
		foreach( KeyValuePair<int,Mail> pair in mailbox.mails )
		{
			if( pair.Value.type == (int)MailType.returnClover )
			{
				mailIDs.Add( pair.Value.id );
				friendIDs.Add( pair.Value.senderShowID );
			}
		}
		if( mailIDs.Count > 0 )
		{
			SystemDialog.showConnectingSplash(0.1f);
			yield return StartCoroutine( dbManager.giveClover( friendIDs.ToArray() ) );
			mailbox.justSentSomething = true;
			SystemDialog.hideConnectingSplash();
			yield return StartCoroutine( SystemDialog.confirmDialog( dbManager.localeString( "dialogs", "mail", "allRequestClovers" ), string.Empty ));
			
			foreach( int id in mailIDs )
			{
				mailbox.deleteMail( id );
			}
		}
		
		mailIDs.Clear();
		foreach( KeyValuePair< int, Mail > pair in mailbox.mails )
		{
			if( pair.Value.type == (int)MailType.helpEvent )
			{
				mailIDs.Add( pair.Value.id );
			}
		}
		if( mailIDs.Count > 0 )
		{
			// Points are granted locally per help mail, for example two mails give twice
			// friendFinishYourEventFriendPoint.
			dbManager.tribeInfo.addFriendlyPoint( mailIDs.Count * dbManager.friendFinishYourEventFriendPoint );

			foreach( int id in mailIDs )
			{
				mailbox.deleteMail( id );
			}
			
			// Started without waiting, so updateInfo below redraws before the server deletion
			// finishes.
			StartCoroutine( dbManager.delMessage( mailIDs.ToArray() ) );
		}
		
		updateInfo();
	}

	public void onRefresh( GameObject go )
	{
		refreshTimer = refreshDelay;
		refreshBtn.enabled = false;
		StartCoroutine( refreshAnim() );
	}

	IEnumerator refreshAnim()
	{
		SystemDialog.showConnectingSplash( 0.1f );
		yield return StartCoroutine( mailbox.fetchMail() );
		updateInfo();
		// Cleared after the fetch, so mail counted by this fetch does not raise the new-mail flag.
		mailbox.newMailArrives = false;
		SystemDialog.hideConnectingSplash();
	}
}
