/*
 * Collectible angry-point pickup. Once its Rigidbody2D gravity scale is zero, it registers once
 * with the game manager and its disappear timer starts running. A touch over its collider or a
 * mouse click collects it: the manager gains pointNumber AP, a small copy flies to
 * AngryPointTarget, the pickup fades out and is destroyed, and the use delegates run. If it is not
 * collected within disappearTime, it blinks and then destroys itself.
 */
using UnityEngine;

public class PVPAngryPointButton : MonoBehaviour {
    public PVPGameManager gameManager;
    public float timer = 0;
    public float disappearTime = 4f;
    public Transform showLayer = null; //show frount of gameObject;
	public int pointNumber = 2;
	
	public bool blockUserTaouch = false; //用戶消失不能操作
	
	protected bool inDisappear = false;
	protected bool inUse = false;

	public Transform smailCharmPoint;
	public Transform moveTarget;

	public DelegateList<VoidDelegate> useCharmDelegateList = new DelegateList<VoidDelegate>();
	public VoidDelegate destroyDelegate = null;
	public CharmPointTouchPointer touchPointer = null;
	
	protected bool autoPressUse = false;
	
	protected bool isAddInList = false;

    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("PVPManagers").GetComponent<PVPGameManager>();
        showLayer = GameObject.Find("AbilityLayer").transform;
		moveTarget = GameObject.Find("CameraPivot/UIAnchors/BottomLeft/SoldierUIContent/AngryPointTarget").transform;
		touchPointer = gameManager.touchPointer;
    }

    // Update is called once per frame
    void Update()
    {
		// A gravity scale of zero is the condition for registering; useCharmAnimation also sets
		// it, so a pickup collected before registering is still added.
		if(isAddInList == false && GetComponent<Rigidbody2D>().gravityScale == 0){
            PVPGameManager.getRuntime().addCharm(this);
            isAddInList = true;
        }
		
		if(inUse == true){
			return;
		}
		
		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// The touch point takes the object's own z so the depth from ScreenToWorldPoint does not
		// place it outside the collider bounds.
		Vector3 piontPos = new Vector3(pos.x,pos.y,transform.position.z);
	    // Only a touch takes the pickup; the disappear timer below advances without one.
	    bool contain = touchPointer.getIsTouching() && GetComponent<Collider2D>().bounds.Contains(piontPos);
		if(contain == true){
			useCharm();
		}
			
		if(GetComponent<Rigidbody2D>().gravityScale == 0 && disappearTime > 0){
			// inDisappear stops a second WinkEffect from being added each frame after the timer
			// runs out.
			if(timer >= disappearTime){
				if(inDisappear == false){
					startDisappear();
				}
			} else {
				timer += Time.deltaTime;
			}
		}
    }

	protected void OnDestroy(){
		if(destroyDelegate != null){
			// Runs on every destruction path: fade after use, blink timeout or game over.
			destroyDelegate(gameObject);
		}
	}

    void OnMouseDown()
    {
		useCharm();
	}
	
	public void setAutoPressUse(){
		autoPressUse = true;
	}

	protected void useCharmAnimation(){
		if(inUse == true){
			return;
		}
		// Set first so touch, click and later frames can collect the pickup only once.
		inUse = true;
		
		SendMessage("playSFX",0,SendMessageOptions.DontRequireReceiver);
	    gameObject.AddComponent<UIFadeOutEffect>().begin(new VoidDelegate(endEffect));
	    GetComponent<Rigidbody2D>().gravityScale = 0f;
	    GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
	    Destroy(GetComponent<BounceWithGroundEffect>());
	    
	    // The flying copy starts at the pickup's x and y but at the target's depth plus 0.01.
	    Vector3 createPoint = new Vector3(transform.position.x,transform.position.y,moveTarget.position.z + 0.01f);
		Transform newMoveObject = Instantiate(smailCharmPoint,createPoint,Quaternion.identity);
		newMoveObject.GetComponent<MoveToIteamEffect>().target = moveTarget;
		newMoveObject.GetComponent<MoveToIteamEffect>().startMove = true;
	}
	
	protected void startDisappear(){
		gameObject.AddComponent<WinkEffect>().begin(0.5f,10,0.8f,true,new VoidDelegate(endEffect)); //閃爍開促使消失
	    inDisappear = true;
	}
	
	protected void endEffect(GameObject go)
	{
		Destroy(gameObject);
	}
	
	public void gameStepUse(PVPGameManager.PVPGameStep targerGameStep){
		if (targerGameStep == PVPGameManager.PVPGameStep.GameOver)
		{
			Destroy(gameObject);
		}
	}

    public void useCharm()
	{
		// blockUserTaouch refuses collection by touch, click and direct calls alike.
		if(inUse == true || blockUserTaouch == true){
			return;
		}
		
		// Points are granted before the fade starts and before the delegates run.
		gameManager.addDinoAP(pointNumber);
		
        useCharmAnimation();
        for (int i = 0; i < useCharmDelegateList.Count; i++)
        {
            useCharmDelegateList[i](gameObject);
        }
    }
}
