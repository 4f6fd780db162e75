using UnityEngine;

/// <summary>
/// The village's walking villagers and backpackers; none walk yet, so the space they keep to and
/// the backdoor they start from change nothing.
/// </summary>
public class SLGpeopleManager : MonoBehaviour
{
	private TribalManager tribalManager;

	// 입구에서 기다리는 새 사람 (없으면 null)
	public Villager newPeople;
	public bool moveInPaused { get; private set; }
	public People.Profession moveInProfession { get; private set; }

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
		moveInProfession = profession;
	}

	public void resetMoveInPeopleParameters()
	{
		moveInProfession = People.Profession.valueHolder;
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
