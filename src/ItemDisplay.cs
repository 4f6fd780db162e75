using UnityEngine;

/// <summary>
/// Shows one item: its icon, and its amount and name when asked to.
/// </summary>
public class ItemDisplay : UIIcon
{
	public SpriteRenderer icon;
	public UILabel amountLbl;
	public UILabel nameLbl;

	private bool showAmount;
	private bool showName;

	public void initialize(bool showAmount, bool showName)
	{
		this.showAmount = showAmount;
		this.showName = showName;
	}

	public void setItem(ItemInfoObject item)
	{
		DatabaseManager dbManager = DatabaseManager.getRuntime();
		icon.sprite = dbManager.getItemIcon(item.type);
		amountLbl.text = showAmount ? "x" + item.amount : string.Empty;
		nameLbl.text = showName ? dbManager.localeString("items", item.type, "name") : string.Empty;
	}
}
