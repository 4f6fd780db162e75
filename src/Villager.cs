using System;
using UnityEngine;

/// <summary>
/// A villager walking in the village: its data and its walking self.
/// </summary>
public class Villager : MonoBehaviour
{
	[NonSerialized] public People data;
	public SLGpeople slgPeople;

	private bool dragging;

	public void startDrag(GameObject go, Vector2 delta)
	{
		dragging = true;
	}

	// 누르고 있는 동안 손가락을 따라가다 놓이면 그 자리의 집으로
	void Update()
	{
		// 집으로 돌아간 새 사람은 마을을 떠남
		if (data.livedHouse == null && slgPeople.aiCtrl.currentName == "AIgoHome") {
			Destroy(gameObject);
			return;
		}
		if (!dragging)
			return;
		Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3(pointer.x, transform.position.y, transform.position.z);
		if (!Input.GetMouseButton(0)) {
			dragging = false;
			GameObject.Find("Managers").GetComponent<SLGpeopleManager>().drop(this);
		}
	}
}
