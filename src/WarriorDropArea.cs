using System;
using UnityEngine;

/// <summary>
/// A warrior slot: the villager dropped on it.
/// </summary>
public class WarriorDropArea : MonoBehaviour
{
	[NonSerialized] public People people;
}
