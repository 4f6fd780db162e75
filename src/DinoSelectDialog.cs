/*
 * Shows the tribe's dinos that pass a filter and waits until one is tapped or the dialog is left.
 * open rebuilds the entries on each call, clears any old answer, shows the dialog and polls each
 * frame. initialize must run once first to hook up Back and Close and hide the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks one of the tribe's dinos that a filter lets through: answers its id, -2 for Back and -1
/// for Close.
/// </summary>
public class DinoSelectDialog : UIIcon
{
	private List<GameObject> entries = new List<GameObject>();
	/// <summary>
	/// Null while open is waiting; any tap handler sets it and ends the wait loop.
	/// </summary>
	private int? answer;

	public void initialize()
	{
		UIEventListener.get(transform.Find("Back").gameObject).OnTapDelegateList += go => answer = -2;
		UIEventListener.get(transform.Find("Close").gameObject).OnTapDelegateList += go => answer = -1;
		transform.Find("Back").localPosition = new Vector3(-6f, 3f, -0.5f);
		transform.Find("Close").localPosition = new Vector3(6f, 3f, -0.5f);
		gameObject.SetActive(false);
	}

	public IEnumerator open(bool animate, int selectedID, DinoFilter filter, Action<int> result)
	{
		foreach (GameObject entry in entries)
			Destroy(entry);
		entries.Clear();
		foreach (DinoDynamicInfoObject dino in DatabaseManager.getRuntime().tribeInfo.dinos) {
			if (!filter.test(dino))
				continue;
			// The id is copied into a local so each tap handler keeps its own dino's id.
			int id = dino.id;
			GameObject entry = new GameObject("Dino" + id);
			entry.transform.SetParent(transform, false);
			// Entries are spaced 2 units apart starting from x = -4, e.g. the third lands at x =
			// 0.
			entry.transform.localPosition = new Vector3(entries.Count * 2f - 4f, 0f, -0.5f);
			entry.AddComponent<UILabel>().text = "Lv " + dino.level;
			UIEventListener.get(entry).OnTapDelegateList += go => answer = id;
			entries.Add(entry);
		}
		// Reset after the entries are built, so an answer from an earlier opening cannot end this
		// one at once.
		answer = null;
		gameObject.SetActive(true);
		show();
		while (answer == null)
			yield return null;
		gameObject.SetActive(false);
		result(answer.Value);
	}
}
