using System;
using UnityEngine;

/// <summary>
/// A villager walking in the village: its data and its walking self.
/// </summary>
public class Villager : MonoBehaviour
{
	[NonSerialized] public People data;
	public SLGpeople slgPeople;
}
