/*
 * Creates one villager object per member of the tribe, named by nickname and placed on the ground
 * line at its house's x, and keys each member by id; destroy removes every object held in
 * villagers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tribe's villagers in the village, each by the house it lives in.
/// </summary>
public class PeopleManager : MonoBehaviour
{
	public List<GameObject> villagers = new List<GameObject>();
	public Dictionary<int, People> people = new Dictionary<int, People>();

	public void initialize(TribalManager tribalManager)
	{
		foreach (People people in tribalManager.tribe.people) {
			this.people[people.id] = people;
			// A member with no house stands at x 0.
			float x = people.livedHouse != null ? HouseManager.getPositionX(people.livedHouse.positionID) : 0f;
			GameObject villager = Instantiate(Resources.Load<GameObject>("People/People"), new Vector3(x, tribalManager.ground), Quaternion.identity);
			villager.name = people.nickname;
			villagers.Add(villager);
		}
	}

	public void destroy()
	{
		foreach (GameObject villager in villagers)
			Destroy(villager);
		villagers.Clear();
	}
}
