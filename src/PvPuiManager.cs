using UnityEngine;

/// <summary>
/// The battle screen's manager; here, the battle modes it runs.
/// </summary>
public class PvPuiManager : MonoBehaviour
{
	public enum PvpModeSet { vsfriend, practice, nationWar, pve, dummyPVP, rank }
}
