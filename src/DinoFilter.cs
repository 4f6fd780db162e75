using System.Collections.Generic;

/// <summary>
/// Which of the tribe's dinos a dino list offers; tabu ids are left out.
/// </summary>
public class DinoFilter
{
	public bool inZooOnly;
	public bool undiscoveredOnly;
	public List<int> tabuIDs = new List<int>();

	// 싸울 수 있는 공룡: 우리에 있고 탐험 중이 아님
	public static DinoFilter filterForBattle()
	{
		return new DinoFilter { inZooOnly = true, undiscoveredOnly = true };
	}

	public bool test(DinoDynamicInfoObject dino)
	{
		return (!inZooOnly || dino.dinoZooID > 0) && (!undiscoveredOnly || dino.discoverId < 0) && !tabuIDs.Contains(dino.id);
	}
}
