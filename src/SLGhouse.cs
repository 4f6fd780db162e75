using System;
using System.Collections.Generic;

/// <summary>
/// A village building with its data and the villagers living in it.
/// </summary>
public class SLGhouse : UIGeneralHouse
{
	[NonSerialized] public HouseDynamicInfoObject dynamicData;
	[NonSerialized] public UIIcon dialog;	// 누르면 뜨는 창

	public List<int> peopleInHouse { get { return dynamicData.peopleInHouse; } }
}
