using UnityEngine;

/// <summary>
/// The stop sign at the village's entrance, where newcomers wait.
/// </summary>
public class StopSign : MonoBehaviour
{
}
