using UnityEngine;

/// <summary>
/// A battle button with its sprites, whether it can be used and whether it is held down.
/// </summary>
public class PVPSkillButton : MonoBehaviour
{
	public Sprite normalSprite;
	public Sprite downSprite;
	public Sprite unuseSprite;
	public bool buttonUse = true;
	public bool press = false;

	public virtual void setSprite(Sprite _normalSprite, Sprite _downSprite, Sprite _unuseSprite)
	{
		normalSprite = _normalSprite;
		downSprite = _downSprite;
		unuseSprite = _unuseSprite;
	}

	public virtual void setButtonUseful(bool useful)
	{
		buttonUse = useful;
	}
}
