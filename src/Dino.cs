using UnityEngine;

/// <summary>
/// A dino standing in the village.
/// </summary>
public class Dino : MonoBehaviour
{
	[System.NonSerialized] public DinoDynamicInfoObject data;

	public float stamina { get { return data.stamina; } }
	public int staticDataID { get { return data.staticDataID; } }
	// 도감에서 찾는 중인 공룡의 발견 번호 (없으면 -1)
	public int discoverId = -1;
	public int dinoZooType { get { return data.zooType; } }
}
