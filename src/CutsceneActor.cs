using UnityEngine;

/// <summary>
/// An actor of the cutscenes, standing at its anchor while a cutscene plays.
/// </summary>
public class CutsceneActor : MonoBehaviour
{
}
