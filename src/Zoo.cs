using System;
using UnityEngine;

/// <summary>
/// A dino pen of the village, with the dino it shows and, in the arena, the defending dino.
/// </summary>
public class Zoo : MonoBehaviour
{
	[NonSerialized] public Dino dino;
	[NonSerialized] public Dino defendDino;
}
