/*
 * Wraps a PeopleInfoDisplay for one villager slot on a ProduceEditPage, forwarding its drag, touch
 * and button events to the page and switching it between working, idle and empty looks. initialize
 * must run before any other call, since it creates the child display and subscribes the handlers.
 * setPeople stores a produceId and redraws; updateInfo picks the look from that id and the page's
 * slots. switchToIdle sets produceId to -1, the kind of value isWorkable needs before a drag can
 * start.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaborInfoDisplay : UIIcon
{
	DatabaseManager dbManager;
	ProduceEditPage editPage;

	public UIIcon billboard;
	public TextMeshEx billboardContext;

	PeopleInfoDisplay infoDisplay;

	/// <summary>
	/// Assigned area: positive and not a healing shrine counts as working; isWorkable needs a
	/// negative value.
	/// </summary>
	int produceId;

	public void initialize( ProduceEditPage editPage )
	{
		dbManager = DatabaseManager.getRuntime();
		this.editPage = editPage;

		infoDisplay = PeopleInfoDisplay.Create( null, PeopleInfoDisplay.Type.Simple, PeopleInfoDisplay.DataType.People );
		// Parented under this transform at the local origin so the child moves with this display.
		addChild( infoDisplay );
		infoDisplay.transform.parent = transform;
		infoDisplay.transform.localPosition = Vector3.zero;

		infoDisplay.simpleVillagerEventListener.OnDragStartDelegateList += startDraggingLabor;
		// Both handlers run on a drag start: the drag itself only if isWorkable, and the page's
		// ability info always closes.
		infoDisplay.simpleVillagerEventListener.OnDragStartDelegateList += delegate {
			editPage.hideAbilityInfo();
		};
		// The stamina buttons of both layouts reach fillStamina on tap and on press-end.
		infoDisplay.simpleAddStaminaBtnEventListener.OnTapDelegateList += fillStamina;
		infoDisplay.simpleAddStaminaBtnEventListener.OnPressEndDelegateList += fillStamina;
		infoDisplay.completeAddStaminaBtnEventListener.OnTapDelegateList += fillStamina;
		infoDisplay.completeAddStaminaBtnEventListener.OnPressEndDelegateList += fillStamina;

		infoDisplay.equipBtnEventListener.OnTapDelegateList += onDetailBtnPressed;
		infoDisplay.equipBtnEventListener.OnPressEndDelegateList += onDetailBtnPressed;
		
		// Profession icons react on touch start, not tap, so the info appears as soon as the
		// finger lands.
		infoDisplay.completeProfessionIconEventListener.OnTouchStartDelegateList += onPressProfessionIcon;
		infoDisplay.simpleProfessionIconEventListener.OnTouchStartDelegateList += onPressProfessionIcon;
		infoDisplay.completeProfessionIconEventListener.OnDragStartDelegateList += delegate {
			editPage.hideAbilityInfo();
		};
		infoDisplay.simpleProfessionIconEventListener.OnDragStartDelegateList += delegate {
			editPage.hideAbilityInfo();
		};

		infoDisplay.simpleCostTapUnlockEventListener.OnTapDelegateList += onPressUnlockBtn;
		infoDisplay.simpleDirectTapUnlockEventListener.OnTapDelegateList += onPressUnlockBtn;
		infoDisplay.completeCostTapUnlockEventListener.OnTapDelegateList += onPressUnlockBtn;
		infoDisplay.completeDirectTapUnlockEventListener.OnTapDelegateList += onPressUnlockBtn;

		// Called after the child exists because the hide override calls infoDisplay.hideVillager.
		this.hide();
	}

	public void setPeople( People people, int produceId )
	{
		this.produceId = produceId;
		infoDisplay.setPeople( people );
		updateInfo();
	}

	public void updateInfo()
	{
		if( infoDisplay.getPeople() == null )
		{
			onEmpty();
		}
		else
		{
			if( produceId > 0 && TribalInfoObject.isInHealingShrine( produceId ) == false )
			{
				startWorking();
			}
			else if( TribalInfoObject.isInHealingShrine( produceId ) == true )
			{
				onIdle();
			}
			else
			{
				// For produceId -1, C# gives -1 % 10 = -1, so slotIndex is -2 and onIdle runs.
				int slotIndex = produceId % 10 - 1;
				if( slotIndex >= 0 && editPage.slotDisplays[ slotIndex ].isIdling() || slotIndex < 0 )
				{
					onIdle();
				}
			}
		}
	}

	void startDraggingLabor( GameObject go, Vector2 delta )
	{
		if( isWorkable() == true )
		{
			// The villager is hidden here while the page takes this display as the dragged labor.
			infoDisplay.hideVillager();
			editPage.startDraggingLabor( this );
		}
	}

	void startWorking()
	{
		infoDisplay.setFunctionBtnEnabled( false );
		infoDisplay.setFunctionBtnText( dbManager.localeString( "dialogs", "barrack", "kickOut" ) );
		infoDisplay.setAddStaminaBtnEnabled( false );
		
		billboard.show();
		billboardContext.GetComponent<TextMeshEx>().setText( dbManager.localeString( "dialogs", "produceArea", produceId ) );
		
		// The billboard offset depends on layout: (0.8, -1.15) for Complete and (0.47, -1.131) for
		// Simple.
		Vector3 localPos = billboard.transform.localPosition;
		if( infoDisplay.getType() == PeopleInfoDisplay.Type.Complete )
		{
			localPos.x = 0.8f;
			localPos.y = -1.15f;
		}
		else
		{
			localPos.x = 0.47f;
			localPos.y = -1.131f;
		}
		billboard.transform.localPosition = localPos;
		
		infoDisplay.hideVillager();
	}

	void kickOutBtnPressed( GameObject go )
	{
		editPage.kickOutLabor( infoDisplay.getPeople() );
	}

	void onDetailBtnPressed( GameObject go )
	{
		editPage.onDetailBtnPressed( infoDisplay.getPeople().id );
	}

	public void onPressProfessionIcon( GameObject go )
	{
		editPage.showProfessionInfo( infoDisplay.getPeople().profession, go.transform.position );
	}

	public void onPressUnlockBtn( GameObject go )
	{
		editPage.unlockSelectDisplay = infoDisplay;
		editPage.onPressUnlockBtn();
	}

	void fillStamina( GameObject go )
	{
		// With too little honey the page goes to the apiary; for example 5 honey against a cost of
		// 10.
		if( dbManager.tribeInfo.honey < dbManager.peopleFullStaminaHoneyCost )
		{
			editPage.moveToApiary();
		}
		else
		{
			List<int> _peopleIds = new List<int>();
			_peopleIds.Add( infoDisplay.getPeople().id );
			// Stamina and honey change locally at once while the server call runs without being
			// awaited.
			infoDisplay.getPeople().refillStamina();
			
			dbManager.tribeInfo.honey -= dbManager.peopleFullStaminaHoneyCost;
			StartCoroutine( dbManager.peopleFillStamina( _peopleIds ) );
		}
	}

	void moveToHealingShrine( GameObject go )
	{
		editPage.moveToHospital();
	}

	void onIdle()
	{
		billboard.hide();
		infoDisplay.showVillager();
		
		infoDisplay.setFunctionBtnEnabled( true );
		// Clearing first keeps repeated onIdle calls from stacking handlers, but it also drops any
		// other handler on this button.
		infoDisplay.functionBtnEventListener.OnTapDelegateList.Clear();
		infoDisplay.functionBtnEventListener.OnPressEndDelegateList.Clear();

		infoDisplay.setAddStaminaBtnEnabled( true );

		// A healing-shrine assignment turns the function button into a shrine shortcut; otherwise
		// it kicks the villager out.
		if( TribalInfoObject.isInHealingShrine( produceId ) == true )
		{
			infoDisplay.functionBtnEventListener.OnTapDelegateList += moveToHealingShrine;
			infoDisplay.functionBtnEventListener.OnPressEndDelegateList += moveToHealingShrine;
			infoDisplay.setFunctionBtnText( dbManager.localeString( "dialogs", "healingShrine", "title" ) );
		}
		else
		{
			infoDisplay.functionBtnEventListener.OnTapDelegateList += kickOutBtnPressed;
			infoDisplay.functionBtnEventListener.OnPressEndDelegateList += kickOutBtnPressed;
			infoDisplay.setFunctionBtnText( dbManager.localeString( "dialogs", "barrack", "kickOut" ) );
		}
	}

	void onEmpty()
	{
		billboard.hide();
		infoDisplay.hideVillager();
	}

	bool isWorkable()
	{
		if( infoDisplay.getDataType() == PeopleInfoDisplay.DataType.Empty )
		{
			return false;
		}
		// Needs stamina above zero and a negative produceId; zero or any positive id is not
		// workable.
		if( infoDisplay.getPeople().stamina > 0 && produceId < 0 )
		{
			return true;
		}
		return false;
	}

	public void switchToIdle()
	{
		// onIdle sees the old produceId before it becomes -1, so a shrine assignment still gets
		// the shrine button.
		onIdle();
		produceId = - 1;
	}

	/// <summary>
	/// Only the Simple layout's drag and profession-touch handlers are detached; recoverEvent adds
	/// them back, and calling it without removeEvent subscribes them twice.
	/// </summary>
	public void removeEvent()
	{
		infoDisplay.simpleVillagerEventListener.OnDragStartDelegateList -= startDraggingLabor;
		infoDisplay.simpleProfessionIconEventListener.OnTouchStartDelegateList -= onPressProfessionIcon;
	}

	public void recoverEvent()
	{
		infoDisplay.simpleVillagerEventListener.OnDragStartDelegateList += startDraggingLabor;
		infoDisplay.simpleProfessionIconEventListener.OnTouchStartDelegateList += onPressProfessionIcon;
	}

	public float getDisplayWidth()
	{
		return infoDisplay.getDisplayWidth();
	}

	public People getPeople()
	{
		return infoDisplay.getPeople();
	}

	public void setDataType( PeopleInfoDisplay.DataType dataType )
	{
		infoDisplay.setDataType( dataType );
	}

	public void setDisplayType( PeopleInfoDisplay.Type type )
	{
		infoDisplay.setType( type );
		updateInfo();
	}

	public void disableAddStaminaBtn()
	{
		infoDisplay.setAddStaminaBtnEnabled( false );
	}

	public void setUnlockInfo( int unlockLevel, int haveWood, int needWood, int haveStone, int needStone, int needSoulgem )
	{
		infoDisplay.setUnlockInfo( unlockLevel, haveWood, needWood, haveStone, needStone, needSoulgem );
	}

	public override void setCutoff( bool _cutoff, Vector4 _cutoffArea )
	{
		base.setCutoff( _cutoff, _cutoffArea );
		// The billboard is not a tracked child, so it needs its own cutoff.
		billboard.setCutoff( _cutoff, _cutoffArea );
	}

	public override void show()
	{
		base.show();
		updateInfo();
	}

	public override void hide()
	{
		base.hide();
		// The base hide does not reach the villager, so it is hidden here too.
		infoDisplay.hideVillager();
	}
}
