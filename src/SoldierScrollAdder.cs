using System;
using UnityEngine;

/// <summary>
/// The soldier cards of the barrack.
/// </summary>
public class SoldierScrollAdder : MonoBehaviour
{
	// 사람의 카드와 그 순서
	public SoldierInfoDisplay getSoliderItemByID(int peopleId, Action<int> index)
	{
		index(0);
		return transform.Find("Soldier" + peopleId).GetComponent<SoldierInfoDisplay>();
	}
}
