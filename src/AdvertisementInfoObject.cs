/*
 * Holds one advertisement entry (an id, a portal value, a URL, a picture and a start/end time
 * pair), filled from explicit arguments or from a JSON object, with both paths going through init.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class AdvertisementInfoObject
{
	public int id;
	public int advertisementPortal;
	public string advertisementURL;
	/// <summary>
	/// No constructor here assigns this field, so it starts out null.
	/// </summary>
	public Sprite advertisementPicture;
	public long advertisementStartTime;
	public long advertisementEndTime;
	
	public AdvertisementInfoObject () {}

	public AdvertisementInfoObject (int id, int advertisementPortal, string advertisementURL, long advertisementStartTime, long advertisementEndTime)
	{
		init(id, advertisementPortal, advertisementURL, advertisementStartTime, advertisementEndTime);
	}

	public AdvertisementInfoObject (JsonData json)
	{
		// The portal value is read from the "action" key, not from a key named after the field;
		// the ids and times pass -1 as their default and the URL an empty string.
		init(JsonToValue.Int(json, "id", -1), 
		     JsonToValue.Int(json, "action", -1),
		     JsonToValue.String(json, "url", string.Empty),
		     JsonToValue.Long(json, "startTime", -1),
		     JsonToValue.Long(json, "endTime", -1));

	}

	private void init(int id, int advertisementPortal, string advertisementURL, long advertisementStartTime, long advertisementEndTime)
	{
		this.id = id;
		this.advertisementPortal  = advertisementPortal;
		this.advertisementURL = advertisementURL;

		this.advertisementStartTime = advertisementStartTime;
		this.advertisementEndTime = advertisementEndTime;
	}
}
