/// <summary>
/// The store's dialog group; its screens are in no file, only the entries that others open.
/// </summary>
public class StoreDialogs
{
	public enum StoreDialogEntry { cashStore, shop }
}
