using UnityEngine;

/// <summary>
/// The content of a scroll field: the icons added to it move with it.
/// </summary>
public class UIContent : UIIcon
{
}
