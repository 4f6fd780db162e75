/*
 * Keeps friend lists parsed from JSON, share-reward entries and a cache of Facebook profile
 * images. Image downloads are queued in waiteToLoadImageList and fetched one at a time by a
 * coroutine that starts the next one when it finishes. Adding to an empty queue starts that
 * coroutine. getFBimage hands the preset sprite back at once and the downloaded sprite later
 * through per-image callbacks. initialize loads that preset, so it should run before getFBimage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

public class SocialHub : MonoBehaviour {
	public int gameFriendsNum;
	public int gameFriendsUpperLimit = 50;

	private Sprite fbImagePreset;

	public List<FriendInfoObject> myFriendList = new List<FriendInfoObject>();
	public List<FriendInfoObject> recommendList = new List<FriendInfoObject>();
	public List<FriendInfoObject> searchResult = new List<FriendInfoObject>();

	public List<FBInfoObject> fbInvitedFriendList = new List<FBInfoObject>();
	private List<FBShareInfoObject> fbShareInfoList = new List<FBShareInfoObject>();

	private const int cacheSize = 10;
	/// <summary>
	/// fbImageCache holds images first asked for through getFBimage; myFriendFBImageCache holds
	/// friend and user images. The head of waiteToLoadImageList is the one being downloaded.
	/// </summary>
	private List<FBimage> fbImageCache = new List<FBimage>();
	private List<FBimage> myFriendFBImageCache = new List<FBimage>();
	private List<FBimage> waiteToLoadImageList = new List<FBimage>();

	private IEnumerator fbImageLoader;
	private WWW fbImageLoaderWWWObj;

	public void initialize() {
		fbImagePreset = Resources.Load<Sprite>("UI/General/Textures/FBImagePreset");
	}

	#region Game friend get friend/search friend
	public void setFriendListRecommendList(JsonData data) {
		recommendList.Clear();
		addFriends(data, "friendList", recommendList);
	}

	public void setFriendListSearchResult(JsonData data) {
		searchResult.Clear();
		searchResult.Add(new FriendInfoObject(data));
	}

	public void setMyFriendList(JsonData data) {
		myFriendList.Clear();
		// gameFriendsNum is reset here, and addFriends recounts it while filling myFriendList.
		gameFriendsNum = 0;

		addFriends(data, "friendList", myFriendList);
		setFriendListFBImage();
	}

	private void addFriends(JsonData data, string key, List<FriendInfoObject> target) {
		// If the key is missing, the target list stays as the caller left it, which is empty for
		// every caller here.
		if (((IDictionary)data).Contains(key)) {
			for (int i = 0; i < data[key].Count; i++) {
				target.Add(new FriendInfoObject(data[key][i]));

				// Only myFriendList entries whose fbFriend flag is false count toward
				// gameFriendsNum.
				if (target == myFriendList) {
					if (!(bool)data[key][i]["fbFriend"]) {
						gameFriendsNum++;
					}
				}
			}
		}
	}
	#endregion

	#region Facebook friend Info
	public void cleanFBInfo() {
		fbInvitedFriendList.Clear();
	}

	//load photoURL image
	public void setUserFBInfo(FBInfoObject info) {
		createFBImage(info.photoURL);
	}

	//set FBFriendList
	public void setFBFriend(List<FBInfoObject> fbList) {
		fbInvitedFriendList.Clear();
		fbInvitedFriendList.AddRange(fbList);
	}
	#endregion

	#region FB image
	public void getFBimage(string fbImageURL, Action<Sprite> setSprite) {
		// The preset is set first, so the caller has a sprite while the download runs or if it
		// fails.
		setSprite(fbImagePreset);

		// The friend cache is searched before the general cache. A finished entry gives its sprite
		// at once. A pending entry stores the callback, which runs when its download ends.
		if (haveFBImageInCache(fbImageURL) == true) {
			FBimage img = myFriendFBImageCache.Find(x => x.fbImageURL == fbImageURL);

			if (img != null) {
				if (img.isGetImage == true) {
					if (img.img != null) {
						setSprite(img.img);
					}
				} else {
					img.fbImageSpriteSetting += setSprite;
				}
				return;
			} else {
				img = fbImageCache.Find(x => x.fbImageURL == fbImageURL);
				if (img != null) {
					if (img.isGetImage == true) {
						if (img.img != null) {
							setSprite(img.img);
						}
					} else {
						img.fbImageSpriteSetting += setSprite;
					}
					return;
				}
			}
		}

		// An uncached URL gets a new entry and joins the queue. A count of 1 means the queue was
		// empty and no loader was running.
		FBimage fbImg = new FBimage(fbImageURL);
		fbImg.fbImageSpriteSetting += setSprite;
		fbImageCache.Add(fbImg);
		waiteToLoadImageList.Add(fbImg);

		if (waiteToLoadImageList.Count == 1) {
			fbImageLoader = fbImageObjectLoadingImage(fbImg);
			StartCoroutine(fbImageLoader);
		}
	}

	private bool haveFBImageInCache(string fbImageURL) {
		if (myFriendFBImageCache.Find(x => x.fbImageURL == fbImageURL) != null ||
			fbImageCache.Find(x => x.fbImageURL == fbImageURL) != null) {
			return true;
		}

		return false;
	}

	private void setFriendListFBImage() {
		for (int i = 0; i < myFriendList.Count; i++) {
			FriendInfoObject info = myFriendList[i];

			if (info.fbImageURL.Contains("https://")) {
				createFBImage(info.fbImageURL);
			}
		}
	}

	private void createFBImage(string fbImageURL) {
		if (fbImageURL.Contains("https://") == false) {
			return;
		}

		// An existing entry for the same URL is reused, so each friend image is downloaded once.
		FBimage fbImg = myFriendFBImageCache.Find(x => x.fbImageURL == fbImageURL);
		if (fbImg == null) {
			fbImg = new FBimage(fbImageURL);
			myFriendFBImageCache.Add(fbImg);
			waiteToLoadImageList.Add(fbImg);

			if (waiteToLoadImageList.Count == 1) {
				fbImageLoader = fbImageObjectLoadingImage(fbImg);
				StartCoroutine(fbImageLoader);
			}
		}
	}

	private IEnumerator fbImageObjectLoadingImage(FBimage fbImg) {
		fbImageLoaderWWWObj = new WWW(fbImg.fbImageURL);

		while (!fbImageLoaderWWWObj.isDone) {
			yield return null;
		}

		// The entry is marked as done even when the download fails. Later getFBimage calls then
		// return at once, with the preset left in place.
		fbImg.isGetImage = true;
		// Each read of texture makes a new texture, so it is read once.
		Texture2D wwwTexture = fbImageLoaderWWWObj.error == null ? fbImageLoaderWWWObj.texture : null;
		if (wwwTexture != null) {
			Texture2D fbImageTexture2D = new Texture2D(wwwTexture.width, wwwTexture.height, TextureFormat.RGB24, false);
			fbImageTexture2D.SetPixels(wwwTexture.GetPixels());
			fbImageTexture2D.Apply();

			fbImg.img = Sprite.Create(wwwTexture, new Rect(0.0f, 0.0f, fbImageTexture2D.width, fbImageTexture2D.height), new Vector2(0.5f, 0.5f), 32);
			fbImg.img.texture.filterMode = FilterMode.Point;
			// This runs the waiting callbacks once with the new sprite.
			fbImg.getSprite(fbImg.img);

			Destroy(fbImageTexture2D);
			fbImageTexture2D = null;
		}

		fbImageLoaderWWWObj = null;
		fbImageLoader = null;

		// Removing the finished entry and starting the new head keeps downloads sequential until
		// the queue is empty.
		waiteToLoadImageList.Remove(fbImg);
		if (waiteToLoadImageList.Count != 0) {
			fbImageLoader = fbImageObjectLoadingImage(waiteToLoadImageList[0]);
			StartCoroutine(fbImageLoader);
		}
	}

	public void stopFBImageLoader() {
		// Disposing the request and stopping the coroutine prevent it from chaining to the next
		// entry. The queue is then emptied, but cache entries remain.
		if (fbImageLoaderWWWObj != null && !fbImageLoaderWWWObj.isDone) {
			fbImageLoaderWWWObj.Dispose();
			fbImageLoaderWWWObj = null;
		}

		if (fbImageLoader != null) {
			StopCoroutine(fbImageLoader);
			fbImageLoader = null;
		}

		waiteToLoadImageList.Clear();
	}

	private class FBimage {
		public string fbImageURL;
		public bool isGetImage;
		public Sprite img;

		public FBimage(string fbImageURL) {
			this.fbImageURL = fbImageURL;
		}

		public event Action<Sprite> fbImageSpriteSetting;
		public void getSprite(Sprite fbImage) {
			if (fbImageSpriteSetting == null || fbImage == null) {
				return;
			}

			// The invocation list is copied, and each handler is unsubscribed after its turn, so
			// every callback runs at most once. Handlers whose target equals null, as destroyed
			// Unity objects do, are skipped but still removed.
			List<Delegate> invList = new List<Delegate>(fbImageSpriteSetting.GetInvocationList());
			for (int i = 0; i < invList.Count; i++) {
				Action<Sprite> action = (Action<Sprite>)invList[i];
				if (invList[i].Target.Equals(null) == false) {
					action(fbImage);
				}

				fbImageSpriteSetting -= action;
			}

			invList.Clear();
			invList = null;
		}
	}
	#endregion

	#region fb share friends info function
	public void setFBShareInfo(JsonData data) {
		string key = "fBShareInfo";
		// The share list is only replaced when the key is present; otherwise the old entries are
		// kept.
		if (((IDictionary)data).Contains(key)) {
			fbShareInfoList.Clear();

			for (int i = 0; i < data[key].Count; i++) {
				fbShareInfoList.Add(new FBShareInfoObject(data[key][i]));
			}
		}
	}

	public bool checkLinkedFB() {
		// The type 2 entry counts as linked when its amount is above zero. setLinkFB sets amount
		// to 1, so this returns true afterwards.
		FBShareInfoObject fbInfo = fbShareInfoList.Find(x => x.type == 2);
		if (fbInfo.amount > 0) {
			return true;
		}
		return false;
	}

	public void setLinkFB() {
		FBShareInfoObject fbInfo = fbShareInfoList.Find(x => x.type == 2);
		fbInfo.amount = 1;
	}
	#endregion

	/// <summary>
	/// Friends are looked up by memberId here and by showId in the methods below.
	/// </summary>
	public int useMemberIdGetShowId(int id) {
		return myFriendList.Find(x => x.memberId == id).showId;
	}

	public bool checkMemberIdIsFriend(int id) {
		return myFriendList.Find(x => x.memberId == id) != null;
	}

	public FriendInfoObject useShowIdGetFriend(int id) {
		return myFriendList.Find(x => x.showId == id);
	}

	public string useShowIDGetFbImage(int id) {
		return myFriendList.Find(x => x.showId == id).fbImageURL;
	}

	public void updateSendCloverTime(long[] friendIDs) {
		for (int i = 0; i < friendIDs.Length; i++) {
			// Each listed friend is stamped with DatabaseManager.now; the long ids are compared
			// against showId.
			FriendInfoObject friendInfo = myFriendList.Find(x => x.showId == friendIDs[i]);
			friendInfo.lastSendCloverTime = DatabaseManager.now;
		}
	}
	public void updateAskCloverTime(long[] friendIDs) {
		for (int i = 0; i < friendIDs.Length; i++) {
			FriendInfoObject friendInfo = myFriendList.Find(x => x.showId == friendIDs[i]);
			friendInfo.lastAskCloverTime = DatabaseManager.now;
		}
	}
}
