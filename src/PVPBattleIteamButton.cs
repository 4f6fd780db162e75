/*
 * Battle item button that keeps the same look when pressed or disabled, unlike its PVPSkillButton
 * base. Each state setter puts one sprite on the SpriteRenderer and on every UIButton state, and
 * it also resets press.
 */
using UnityEngine;

public class PVPBattleIteamButton : PVPSkillButton
{
    public Sprite emptySprite = null;
    public Sprite lockSprite = null;


    /// <summary>
    /// The inherited down and unused sprites are also set to the normal one, so only the normal,
    /// empty and lock states look different.
    /// </summary>
    public override void setSprite(Sprite _normalSprite, Sprite _emptySprite, Sprite _lockSprite)
    {
        normalSprite = _normalSprite;
        downSprite = _normalSprite;
        unuseSprite = _normalSprite;
        emptySprite = _emptySprite;
        lockSprite = _lockSprite;

        SpriteRenderer render = GetComponent<SpriteRenderer>();
        UIButton button = GetComponent<UIButton>();

        render.sprite = normalSprite;
        button.normal = normalSprite;
        button.pressed = downSprite;
        button.disabled = normalSprite;
    }
	
	/// <summary>
	/// Only flags change here; the sprite stays whatever the last state setter chose.
	/// </summary>
	public override void setButtonUseful(bool useful){
		buttonUse = useful;
		press = false;
	}

    public void setButtonNormal()
    {
        SpriteRenderer render = GetComponent<SpriteRenderer>();
        UIButton button = GetComponent<UIButton>();

        press = false;

        render.sprite = normalSprite;
        button.normal = normalSprite;
        button.pressed = normalSprite;
        button.disabled = normalSprite;
    }

    public void setButtonLock()
    {
        SpriteRenderer render = GetComponent<SpriteRenderer>();
        UIButton button = GetComponent<UIButton>();

        press = false;

        render.sprite = lockSprite;
        button.normal = lockSprite;
        button.pressed = lockSprite;
        button.disabled = lockSprite;
    }


    public void setButtonEmpty()
    {
        SpriteRenderer render = GetComponent<SpriteRenderer>();
        UIButton button = GetComponent<UIButton>();

        press = false;

        render.sprite = emptySprite;
        button.normal = emptySprite;
        button.pressed = emptySprite;
        button.disabled = emptySprite;
    }



    
}
