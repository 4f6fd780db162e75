using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The villager cards of the production edit page, one per villager of the tribe.
/// </summary>
public class LaborScrollAdder : MonoBehaviour
{
	[NonSerialized] public ProduceEditPage editPage;
	// 만든 카드 (빈 틀의 Find는 없는 자식도 만들므로 이름으로는 알 수 없음)
	private HashSet<LaborInfoDisplay> initialized = new HashSet<LaborInfoDisplay>();

	public LaborInfoDisplay getLaborItem(int index)
	{
		DatabaseManager dbm = DatabaseManager.getRuntime();
		People people = dbm.tribeInfo.people[index];
		Transform card = transform.Find("Labor" + people.id);
		LaborInfoDisplay labor = card.GetComponent<LaborInfoDisplay>();
		if (initialized.Add(labor)) {
			labor.initialize(editPage);
			int produceId = -1;
			foreach (ProduceData data in dbm.tribeInfo.produceDataList.Values)
				if (data.peopleID == people.id)
					produceId = data.produceId;
			labor.setPeople(people, produceId);
		}
		card.localPosition = new Vector3(index * 1.665f, 0f, 0f);
		return labor;
	}

	// 사람의 카드와 그 순서
	public LaborInfoDisplay getLaborItemByID(int peopleId, Action<int> index)
	{
		int i = DatabaseManager.getRuntime().tribeInfo.people.FindIndex(x => x.id == peopleId);
		index(i);
		return getLaborItem(i);
	}
}
