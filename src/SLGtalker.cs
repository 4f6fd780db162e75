using System;
using UnityEngine;

/// <summary>
/// A villager's speech bubble, while one shows.
/// </summary>
public class SLGtalker : MonoBehaviour
{
	[NonSerialized] public Transform currentDialogBubble;
}
