/// <summary>
/// The dino dialog group; its screens are in no file, only the entries that others open.
/// </summary>
public class DinoDialogs
{
	public enum DinoDialogEntry { runeEdit, itemEdit, soulEquip, warriorEdit }
}
