using System;
using UnityEngine;

/// <summary>
/// Picks the combat mode: raid, rank (with its reward chest) or arena.
/// </summary>
public class CombatModeSelectDialog : UIIcon
{
	public UIScreenButton raidBtn;
	public Transform raidNumOfTimes;
	public Transform raidCost;
	public Transform goldSmall;
	[NonSerialized] public UIScreenButton rankBtn;
	public Transform rankNumOfTimes;
	public Transform rank;
	public Transform soulSmall;
	public bool isArenaDinoTutorialMode;

	void Awake()
	{
		rankBtn = transform.Find("RankBtn").GetComponent<UIScreenButton>();
		transform.Find("RankBtn/RankRewardProgress/Chest").GetComponent<UIScreenButton>();
	}
}
