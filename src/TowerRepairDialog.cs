/// <summary>
/// Repairs a defence tower.
/// </summary>
public class TowerRepairDialog : UIIcon
{
}
