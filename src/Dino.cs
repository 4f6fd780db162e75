using UnityEngine;

/// <summary>
/// A dino standing in the village.
/// </summary>
public class Dino : MonoBehaviour
{
}
