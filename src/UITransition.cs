/// <summary>
/// The transitions between UI display states; NullTransition stands for none.
/// </summary>
public enum UITransition
{
	NullTransition
}
