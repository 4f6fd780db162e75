using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A dino pen of the village, with the dino it shows and, in the arena, the defending dino.
/// </summary>
public class Zoo : MonoBehaviour
{
	[NonSerialized] public Dino dino;
	[NonSerialized] public Dino defendDino;
	[NonSerialized] public int zooId;	// 0: 경기장

	// 우리에 공룡을 세움
	public void showDino(DinoDynamicInfoObject data)
	{
		if (dino == null) {
			dino = Instantiate(Resources.Load<Dino>("Dinos/Dino"), transform.position + Vector3.back * 0.1f, Quaternion.identity);
			UIEventListener.get(dino.gameObject);
		}
		dino.data = data;
	}

	// 서버에 공룡을 이 우리로 옮기고 세움
	public IEnumerator moveInDino(int dinoId)
	{
		DatabaseManager dbm = DatabaseManager.getRuntime();
		bool moved = false;
		yield return dbm.StartCoroutine(dbm.moveInDino(dinoId, zooId, result => moved = result));
		if (moved)
			showDino(dbm.tribeInfo.dinos.Find(x => x.id == dinoId));
	}
}
