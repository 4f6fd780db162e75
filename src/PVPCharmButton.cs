/*
 * Collectible charm-point pickup that adds pointNumber CP and flies its copy to CharmPointTarget.
 * Its disappear timer runs once its gravity scale is zero. A touch over its collider or a mouse
 * click collects it once, fading it out and running the use delegates. If it is not collected, it
 * blinks and destroys itself after disappearTime. Update and useCharm are virtual, so subclasses
 * can change the per-frame check and the collection.
 */
using UnityEngine;

public class PVPCharmButton : MonoBehaviour {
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
	void Start () {
		gameManager = GameObject.Find("PVPManagers").GetComponent<PVPGameManager>();
		showLayer = GameObject.Find("AbilityLayer").transform;
		moveTarget = GameObject.Find("CameraPivot/UIAnchors/BottomLeft/SoldierUIContent/CharmPointTarget").transform;
		touchPointer = gameManager.touchPointer;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(isAddInList == false && GetComponent<Rigidbody2D>().gravityScale == 0){
            isAddInList = true;
        }
		
		if(inUse == true){
			return;
		}
		
		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Bounds objectBounds = GetComponent<Collider2D>().bounds;
		// The mouse point is given the object's z so the camera depth does not keep it outside the
		// 2D collider's bounds.
		Vector3 piontPos = new Vector3(pos.x,pos.y,transform.position.z);
	    // Only a touch takes the pickup; the disappear timer below advances without one.
	    bool contain = touchPointer.getIsTouching() && objectBounds.Contains(piontPos);
		if(contain == true){
			useCharm();
		}
			
		if(GetComponent<Rigidbody2D>().gravityScale == 0 && disappearTime > 0){
			// The timer advances only while the gravity scale is zero; inDisappear stops
			// WinkEffect from being added again each frame.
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
			// Called whichever way the object goes: fade, blink or game over.
			destroyDelegate(gameObject);
		}
	}

	void OnMouseDown()
	{
		useCharm();
	}
	
	public virtual void useCharm()
	{
		if(inUse == true || blockUserTaouch == true){
			return;
		}
		
		// Points are granted before the fade starts and before the delegates run.
		gameManager.addDinoCP(pointNumber);
		
		useCharmAnimation();
		for (int i = 0; i < useCharmDelegateList.Count; i++)
		{
			useCharmDelegateList[i](gameObject);
		}
	}
	
	public void setAutoPressUse(){
		autoPressUse = true;
	}

	protected void useCharmAnimation(){
		if(inUse == true || blockUserTaouch == true){
			return;
		}
		// inUse makes collection happen once, even if a touch and a click arrive in the same
		// frame.
		inUse = true;
		
		SendMessage("playSFX",0,SendMessageOptions.DontRequireReceiver);
	    // The fade's end callback destroys this object through endEffect.
	    gameObject.AddComponent<UIFadeOutEffect>().begin(new VoidDelegate(endEffect));
	    GetComponent<Rigidbody2D>().gravityScale = 0f;
	    GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
	    Destroy(GetComponent<BounceWithGroundEffect>());
	    
	    // The flying copy starts at the pickup's x and y, at the target's depth plus 0.01.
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
		// Any other game step leaves the pickup in place.
		if (targerGameStep == PVPGameManager.PVPGameStep.GameOver)
		{
			Destroy(gameObject);
		}
	}
}
