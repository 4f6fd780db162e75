using System;
using System.Collections.Generic;

/// <summary>
/// A village building with its data and the villagers living in it.
/// </summary>
public class SLGhouse : UIGeneralHouse
{
	[NonSerialized] public HouseDynamicInfoObject dynamicData;

	public List<int> peopleInHouse { get { return dynamicData.peopleInHouse; } }
}
