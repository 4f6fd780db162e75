using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The village's walking villagers and backpackers: now and then a newcomer arrives at the stop
/// sign and waits, with a speech bubble, to be dragged onto a house with room, where it moves in.
/// None walk about yet, so the space they keep to and the backdoor they start from change nothing.
/// </summary>
public class SLGpeopleManager : MonoBehaviour
{
	private TribalManager tribalManager;

	// 입구에서 기다리는 새 사람 (없으면 null)
	public Villager newPeople;
	public bool moveInPaused { get; private set; }
	public People.Profession moveInProfession { get; private set; }

	public const float defaultMoveInDelay = 10f;
	private float moveInDelay = defaultMoveInDelay;	// 다음 새 사람까지 (초)
	private float moveInTimer;

	public void pauseMoveInPeople()
	{
		moveInPaused = true;
	}

	public void resumeMoveInPeople()
	{
		moveInPaused = false;
	}

	// 다음 새 사람이 오는 때와 직업
	public void setMoveInPeopleParameters(float delay, float vipRate, float interval, People.Profession profession)
	{
		moveInDelay = delay;
		moveInTimer = 0f;
		moveInProfession = profession;
	}

	public void resetMoveInPeopleParameters()
	{
		moveInDelay = defaultMoveInDelay;
		moveInProfession = People.Profession.valueHolder;
	}

	void Update()
	{
		if (tribalManager == null || newPeople != null || moveInPaused)
			return;
		moveInTimer += Time.deltaTime;
		if (moveInTimer >= moveInDelay) {
			moveInTimer = 0f;
			newPeople = arrive();
		}
	}

	// 정지 표지판에서 말풍선을 띄우고 기다림
	private Villager arrive()
	{
		TribalInfoObject tribe = tribalManager.tribe;
		int id = 1;
		foreach (People p in tribe.people)
			if (p.id >= id)
				id = p.id + 1;
		JsonData json = new JsonData();
		json["id"] = id;
		json["profession"] = (int)moveInProfession;
		Villager villager = Instantiate(Resources.Load<Villager>("People/Newcomer"), tribalManager.houseManager.stopSign.transform.position, Quaternion.identity);
		villager.data = new People(new People.Data(json), tribe, null, null);
		villager.slgPeople.aiCtrl.setAI("AIenterTribe");
		villager.slgPeople.slgTalker.currentDialogBubble = villager.transform.Find("DialogBubble");
		UIEventListener.get(villager.gameObject).OnDragStartDelegateList += villager.startDrag;
		tribalManager.peopleManager.villagers.Add(villager.gameObject);	// 마을과 함께 사라짐
		return villager;
	}

	// 끌어다 놓은 곳의 집에 들어가 삶; 집이 없거나 꽉 찼으면 표지판으로 돌아감
	public void drop(Villager villager)
	{
		foreach (KeyValuePair<HouseDynamicInfoObject, GameObject> house in tribalManager.houseManager.houses) {
			if (Mathf.Abs(house.Value.transform.position.x - villager.transform.position.x) > HouseManager.houseWidth / 2
				|| house.Key.peopleInHouse.Count >= house.Key.livingAreaSize)
				continue;
			house.Key.peopleInHouse.Add(villager.data.id);
			villager.data.livedHouse = house.Key;
			tribalManager.tribe.people.Add(villager.data);
			villager.transform.position = house.Value.transform.position;
			villager.slgPeople.slgTalker.currentDialogBubble = null;
			newPeople = null;
			return;
		}
		villager.transform.position = tribalManager.houseManager.stopSign.transform.position;
	}

	public void removePeople(int id)
	{
		if (newPeople != null && newPeople.data.id == id)
			newPeople = null;
	}

	public void initialize(TribalManager tribalManager)
	{
		this.tribalManager = tribalManager;
	}

	public void expandSpace()
	{
	}

	public void resetBackpackerPosition()
	{
	}
}
