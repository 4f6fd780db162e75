using System;
using UnityEngine;

/// <summary>
/// One soul bone in a list: its name, and a mark when it is selected; a tap selects it.
/// </summary>
public class SoulBoneDisplay : UIIcon
{
	public TextMeshEx nameLbl;

	private SoulBoneInfoObject soulBone;
	private bool showName;

	public event Action<SoulBoneInfoObject> selectEvent;

	public void initialize(bool showName, bool selectable)
	{
		this.showName = showName;
		if (selectable)
			UIEventListener.get(gameObject).OnTapDelegateList += select;
	}

	public void setItem(SoulBoneInfoObject soulBone, bool selected)
	{
		this.soulBone = soulBone;
		nameLbl.setText(showName ? soulBone.getThisSoulBoneName() : string.Empty);
		transform.Find("Selected").gameObject.SetActive(selected);
	}

	private void select(GameObject go)
	{
		if (selectEvent != null)
			selectEvent(soulBone);
	}
}
