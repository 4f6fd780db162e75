using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The window for choosing soul bones to sell: a grid of the backpack's bones, through an
/// optional filter; a tap selects or unselects one.
/// </summary>
public class SellSoulBoneDialog : UIIcon
{
	public SellSoulBoneScrollAdder scrollAdder;
	public List<SoulBoneInfoObject> selectedSoulBoneInList = new List<SoulBoneInfoObject>();
	public SoulBoneFilter soulBoneFilter;

	private bool initialized;

	public override void show()
	{
		if (!initialized) {
			initialized = true;
			scrollAdder.initializingAdder(this);
		}
		scrollAdder.updateInfo();
		base.show();
	}

	public void selectSoulBone(SoulBoneInfoObject bone)
	{
		if (!selectedSoulBoneInList.Remove(bone))
			selectedSoulBoneInList.Add(bone);
		scrollAdder.updateInfo();
	}
}
