/*
 * Shows the backpack's soul bones as a grid of pooled display items in a scroll field. After
 * initializingAdder sets the database and dialog, updateInfo rebuilds the filtered, star-sorted
 * list through getList, creates only the missing displays, fills or hides each one, and sizes the
 * content to fit the rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class SellSoulBoneScrollAdder : UIScrollFieldAdder {

	private DatabaseManager dbManager;

	public Transform soulBoneDisplayPrefab;
	public int itemInRow = 3;

	private List<SoulBoneInfoObject> soulBoneList = new List<SoulBoneInfoObject>();
	public List<Transform> items = new List<Transform>();

	private SellSoulBoneDialog sellDialog;

	/// <summary>
	/// Must run before updateInfo or createNewElement, since both read sellDialog and dbManager.
	/// </summary>
	public void initializingAdder (SellSoulBoneDialog sellDialog) {
		dbManager = DatabaseManager.getRuntime ();
		this.sellDialog = sellDialog;
		base.initializingAdder ();
	}

	public override void updateInfo() {
		getList ();

		// The pool grows in index order, and createNewElement relies on that to find the left and
		// upper neighbours it positions against.
		if (items.Count < soulBoneList.Count) { // Create new elements if there are not enough
			for (int i=items.Count; i<soulBoneList.Count; i++) {
				createNewElement(i);
			}
		}

		for (int i=0; i<items.Count; i++) {
			if (i < soulBoneList.Count) {
				// A display is marked selected when the dialog's selected list holds this bone,
				// since Find returns null otherwise.
				items[i].GetComponent<SoulBoneDisplay>().setItem(soulBoneList[i], sellDialog.selectedSoulBoneInList.Find(x => x == soulBoneList[i]) != null);
				showAnItem(items[i]);
			} else {
				hideAnItem(items[i]);
			}
		}

		content.width = scrollField.width;
		// With up to 15 bones the content just matches the scroll field. Beyond that it fits the
		// rows: for example, 16 bones at 3 per row give 6 rows of item height plus margin.y +
		// margin.w, plus padding.y + padding.w.
		if(soulBoneList.Count <= 15) 
		{
			content.height = scrollField.height;
		} else 
		{
			content.height = padding.y + padding.w;
			content.height += items[0].GetComponent<UIComponent>().height * Mathf.Ceil((float)soulBoneList.Count / (float)itemInRow);
			content.height += (margin.y + margin.w) * Mathf.Ceil((float)soulBoneList.Count / (float)itemInRow);
			if (content.height < scrollField.height) 
			{
				content.height = scrollField.height;
			}
		}
	}
	
	private void getList() 
	{
		soulBoneList.Clear();
		
		SoulBoneFilter filter = sellDialog.soulBoneFilter;
		foreach(SoulBoneInfoObject bone in dbManager.tribeInfo.soulBoneBackPack)
		{
			if(filter == null)
			{
				soulBoneList.Add(bone);
			} else 
			{
				if(filter.test(bone))
				{
					soulBoneList.Add(bone);
				}
			}
		}
		
		// Sorts by ascending star. List.Sort is not stable, so bones of equal star may change
		// order between updates.
		soulBoneList.Sort((x,y)=>x.star.CompareTo(y.star));
	}

	protected override void createNewElement(int i) {
		Transform item = Instantiate(soulBoneDisplayPrefab);
		item.GetComponent<SoulBoneDisplay>().initialize(true, true);
		item.GetComponent<SoulBoneDisplay>().selectEvent += sellDialog.selectSoulBone;
		// Uses integer halving: with 3 per row, columns 1 and 2 flip, which mirrors the x of the
		// SoulBoneInfoDisplayDVD child.
		bool flipped = (i % itemInRow) >= (itemInRow/2);
		if(flipped) {
			Transform infoTransform = item.Find("SoulBoneInfoDisplayDVD");
			if(infoTransform != null) {
				infoTransform.localPosition = new Vector3(-infoTransform.localPosition.x, infoTransform.localPosition.y, infoTransform.localPosition.z);
			}
		}
		items.Add(item);

		content.addChild(item.GetComponent<UIIcon>());
		Vector3 destination = new Vector3(0f,0f,0f);
		float itemX = item.GetComponent<UIComponent>().width, itemY = item.GetComponent<UIComponent>().height;
		int xIndex = (i % itemInRow), yIndex = i/itemInRow;
		// Each column after the first sits one item width plus margin.z + margin.x right of
		// items[i-1]. Each row after the first sits one item height plus margin.w + margin.y below
		// items[i-itemInRow].
		if(xIndex == 0) {
			destination.x = padding.x + margin.x + itemX/2;
		} else {
			destination.x = items[i-1].localPosition.x;
			destination.x += itemX + margin.z + margin.x;
		}
		if(yIndex == 0) {
			destination.y = -(padding.y + margin.y + itemY/2);
		} else {
			destination.y = items[i-itemInRow].localPosition.y;
			destination.y -= itemY + margin.w + margin.y;
		}

		item.localPosition = destination;
	}
}
