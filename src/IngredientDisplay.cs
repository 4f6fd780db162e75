/*
 * Shows one ingredient slot either as an item with an enabled or disabled indicator or as a lock
 * icon. initialize finds the children and hides the slot; setIngredientInfo stores the item and
 * flags and redraws, and show redraws from the stored state.
 */
using UnityEngine;

public class IngredientDisplay : UIIcon
{
	public ItemDisplay item;
	SpriteRenderer indicatorSpriteRenderer;
	UIIcon locked;
	public Sprite[] indicatorSprite;
	
	ItemInfoObject itemInfo;
	bool isUnlock;
	bool isEnable;
	
	public void initialize()
	{
		if( item == null )
		{
			item = transform.Find( "ItemDisplay" ).GetComponent<ItemDisplay>();
		}
		item.initialize( true, false);
		
		indicatorSpriteRenderer = transform.Find( "Indicator" ).GetComponent<SpriteRenderer>();
		locked = transform.Find( "Lock" ).GetComponent<UIIcon>();

		// Runs after the children are found, because the hide override also hides item and locked.
		hide();
	}

	void updateInfo()
	{
		if( isUnlock == true )
		{
			item.setItem( itemInfo );
			if( isEnable == true )
			{
				// Index 0 marks an enabled ingredient and index 1 a disabled one, so the array
				// needs at least two sprites.
				indicatorSpriteRenderer.sprite = indicatorSprite[0];
			}
			else
			{
				indicatorSpriteRenderer.sprite = indicatorSprite[1];
			}
			item.show();
			locked.hide();
		}
		else
		{
			item.hide();
			indicatorSpriteRenderer.sprite = null;
			locked.show();
		}
	}

	public void setIngredientInfo( ItemInfoObject itemInfo, bool isUnlock, bool isEnable )
	{
		this.itemInfo = itemInfo;
		this.isUnlock = isUnlock;
		this.isEnable = isEnable;
		updateInfo();
	}

	public override void show()
	{
		updateInfo();
		base.show();
	}

	public override void hide()
	{
		item.hide();
		locked.hide();
		base.hide();
	}

	public override void setCutoff( bool _cutoff, Vector4 _cutoffArea )
	{
		// The cutoff is passed to both children so they clip with this slot.
		item.setCutoff( _cutoff, _cutoffArea );
		locked.setCutoff( _cutoff, _cutoffArea );
		base.setCutoff( _cutoff, _cutoffArea );
	}
}
