/*
 * Keeps the player's mailbox in three in-memory collections: ordinary mail keyed by id, gifts, and
 * defence reports. Ordinary mail is mirrored to a local JSON archive, which is loaded on
 * initialize and rewritten after every change to the mail dictionary. fetchMail asks the
 * DatabaseManager to read messages and gifts, and flags new mail when the dictionary grew.
 * receiveGift claims a gift on the server, applies its items to local player data and then deletes
 * the gift's mail.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class Mailbox : MonoBehaviour 
{
	private DatabaseManager dbManager;
	public const string mailArchiveFilename = "mail.dat";
	
	public enum MailType
	{
		gmGift = 1,
		gmMessage = 2,
		pvpGiveup = 3,				
		defenceReport = 4,
		addFriend = 5,
		friendAttack = 6,
		requestClover = 7,
		giveClover = 8,
		returnClover = 9,
		helpEvent = 10,
		other = 11
	}
	
	public bool newMailArrives;
	public bool justSentSomething;
	
	/// <summary>
	/// Holds every mail type except defence reports, which live only in defenceReports and are
	/// never written to the archive.
	/// </summary>
	public Dictionary<int, Mail> mails = new Dictionary<int, Mail>();
	public List<Gift> gifts = new List<Gift> ();
	public List<Mail> defenceReports = new List<Mail>();
	
	public int mailsUpperLimit = 100;
	
	public void initialize(DatabaseManager dbManager)
	{
		this.dbManager = dbManager;
		this.readArchive();
	}
	
	/// <summary>
	/// Only growth of the mails count raises newMailArrives, so mail that replaces an existing id
	/// or a new defence report does not raise it.
	/// </summary>
	public IEnumerator fetchMail()
	{
		
		int mailCnt = mails.Count;
		
		yield return StartCoroutine(dbManager.readMessage(this));
		yield return StartCoroutine(dbManager.readGift(this));
		
		if(mailCnt < mails.Count)
		{
			newMailArrives = true;
			this.updateArchive();
		}
	}	
	
	/// <summary>
	/// The server delete runs as a coroutine that is not awaited, so the local removal and archive
	/// rewrite happen right away.
	/// </summary>
	public void deleteMail(int mailID)
	{
		StartCoroutine(dbManager.delMessage(new int[]{mailID})); 		
		this.mails.Remove(mailID);
		this.updateArchive();		
	}
	
	/// <summary>
	/// Sends one delete for all report ids and clears the list without touching the archive,
	/// because reports are not stored there.
	/// </summary>
	public void clearDefenceReport()
	{
		if(this.defenceReports.Count <= 0)
		{
			return;
		}
		
		int[] delIds = new int[defenceReports.Count];
		
		for(int i = 0; i < defenceReports.Count; i++)
		{
			delIds[i] = this.defenceReports[i].id;
		}
		
		StartCoroutine(dbManager.delMessage(delIds)); 		
		defenceReports.Clear();
	}
	
	/// <summary>
	/// Does nothing when no gift has this message id.
	/// </summary>
	public IEnumerator receiveGift(int mailID)
	{
		Gift target = this.gifts.Find(x=>x.messageID == mailID);

		if(target == null)
		{
			yield break;
		}
		List<int> exchangeSoulBoneIDList = new List<int>();
		SoulBoneInfoObject[] soulBoneInfoList = new SoulBoneInfoObject[0];
		for(int i = 0; i < target.item.Length; i++)
		{
			if( ItemInfoObject.getMajorType(target.item[i].type) == DatabaseManager.ItemType.soulBone )
			{
				exchangeSoulBoneIDList.Add(target.item[i].type);
			}
		}
		// Soul bone gifts are refused when the backpack would go over the limit with them, before
		// any server call is made.
		if(exchangeSoulBoneIDList.Count != 0 && dbManager.tribeInfo.soulBoneBackPack.Count + exchangeSoulBoneIDList.Count > dbManager.soulBoneLimit )
		{
			yield return StartCoroutine(SystemDialog.confirmDialog(dbManager.localeString("dialogs", "market", "outOfSoulBoneBackPackSpace"), string.Empty));
			yield break;
		}
		SystemDialog.showConnectingSplash();
		yield return StartCoroutine(dbManager.receiveGift(mailID));

		if(exchangeSoulBoneIDList.Count != 0)
		{
			// The callback is the only way the converted soul bone info comes back out of the
			// coroutine.
			Action<SoulBoneInfoObject[]> setSoulBoneInfoList = (list)=>{soulBoneInfoList = list;};
			yield return StartCoroutine(dbManager.convertSoulBone(exchangeSoulBoneIDList.ToArray(), setSoulBoneInfoList, dbManager.tribeInfo));
		}
		SystemDialog.hideConnectingSplash();
		
		// Manual books and dino skins are added only when not already owned; every other item goes
		// through addToTribe.
		for(int i = 0; i < target.item.Length; i++)
		{
			if( ItemInfoObject.getMajorType(target.item[i].type) == DatabaseManager.ItemType.itemManualBook)
			{
				if (dbManager.formulaList.Contains (target.item [i].type) == false)
				{
					dbManager.formulaList.Add (target.item [i].type);
				}
			}
			else if( ItemInfoObject.getMajorType( target.item[i].type ) == DatabaseManager.ItemType.dinoSkin )
			{
				if(dbManager.possessDinoSkinsList.Contains( target.item[i].type ) == false )
				{
					dbManager.possessDinoSkinsList.Add( target.item[i].type );
					dbManager.missionCenter.updateMissionProgress();
				}
			}
			else
			{
				target.item[i].addToTribe(dbManager.tribeInfo);
			}
		}
		if(soulBoneInfoList.Length != 0)
		{
			yield return StartCoroutine(GameObject.Find("AnimationLayer").GetComponent<AnimationManager>().soulBoneGetAnim
			.play(soulBoneInfoList, true,
			CameraControl.getRuntime().center.position + new Vector3(0f, 0f, -3f)));
		}
		
		// Removes the gift's mail locally and on the server once everything has been applied.
		this.deleteMail(mailID);

	}
	
	/// <summary>
	/// Replaces the whole gift list instead of merging into it.
	/// </summary>
	public void parseGift(JsonData data)
	{
		this.gifts.Clear();
		
		for(int i = 0; i < data.Count; i++)
		{
			this.gifts.Add(new Gift(data[i]));
			
		}

	}	
	
	public void parseMail(string rawData)
	{
		this.parseMail( JsonMapper.ToObject(rawData) );
	}

	/// <summary>
	/// Defence reports are skipped when their id is already listed; other mail is inserted, or
	/// overwritten when its id already exists.
	/// </summary>
	public void parseMail(JsonData data)
	{
		for(int i = 0; i < data.Count; i++)
		{
			Mail mail = new Mail(data[i]);
			if(mail.type == (int)MailType.defenceReport)
			{
				if( defenceReports.Find(x=>x.id == mail.id) == null )
				{
					defenceReports.Add(mail);
				}
				
			}
			else
			{
				if(this.mails.ContainsKey(mail.id))
				{
					this.mails[mail.id] = mail;
				}
				else
				{
					this.mails.Add(mail.id, mail);
				}
			}

			
		}
		
	}

	public void delMailFromArchive(JsonData delList)
	{
		// Ids that are not in the dictionary are ignored by Remove.
		int[] ids = JsonToValue.IntArray(delList, "delId"); 
		for(int i = 0; i < ids.Length; i++)
		{
			this.mails.Remove(ids[i]);
		}
		
		this.updateArchive();
	}	
	
	public void readArchive()
	{
		string raw = dbManager.readFromFile(Mailbox.mailArchiveFilename);
		
		if(!string.IsNullOrEmpty(raw))
		{
			this.parseMail(raw);
		}		
	}

	public void updateArchive()
	{
		
		JsonData archive = new JsonData();
		
		foreach(Mail m in this.mails.Values)
		{
			archive.Add(m.ToObject());
		}
		
		dbManager.writeToFile(mailArchiveFilename, JsonMapper.ToJson(archive));
	}
	
	public int getMailCount()
	{
		return this.mails.Count;
	}	
	
	public int getGiftCount()
	{
		return this.gifts.Count;
	}	
}
