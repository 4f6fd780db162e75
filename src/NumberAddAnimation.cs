/*
 * Counts a UILabel's number toward a target a step per frame, so changes roll instead of jumping.
 * changeTargetNumber sets the target and takes the step size from the gap to the value on screen.
 * Update advances the count, shows it, and runs the numberAddAnimationOver delegates when it lands
 * on the target. In float mode values are stored as integers scaled by enlarge and divided back
 * for display. Optional float texts show each change's signed amount, and an optional target
 * switches scale on each step.
 */
using System;
using UnityEngine;

public class NumberAddAnimation : MonoBehaviour {
	public UILabel targetLable;
	public bool showFloatText = false;
	public Transform numberAddAnimationFloatText;
	public Transform numberReduceAnimationnFloatText;
	public bool useSizeChangeAnimation = false;
	public Transform sizeChangeAnimationTarget;
	public Transform textCreatPoint;
	
	/// <summary>
	/// Run with this gameObject each time Update's stepping lands on the target; jumps made through
	/// setNumber or soonToTargetNumber do not run them.
	/// </summary>
	public DelegateList<VoidDelegate> numberAddAnimationOver = new DelegateList<VoidDelegate>();

	protected int targetNumber;
	protected int couuntNumber;
	protected int intervalAddNumber;
	protected bool setTarget = false;
	protected bool setSizeBig = false;
	private Vector3 startLoalSize;
	private bool isfloatMode = false; //for init(0.2f) to be same as init(20)
						//use float for text display; and use float interval animation
	private float enlarge;
	private int addTime = 0;
	
	/// <summary>
	/// Number of steps a large change is split into; gaps smaller than this move one unit per frame
	/// instead.
	/// </summary>
	private int intAddSection = 20;
	
	// Use this for initialization
	void Start () {
		if(numberAddAnimationFloatText == null){
			numberAddAnimationFloatText = Resources.Load<Transform>("UI/PVPItem/FloatText/NumberAddAnimation");
		}
	
		if(numberReduceAnimationnFloatText == null){
			numberReduceAnimationnFloatText = Resources.Load<Transform>("UI/PVPItem/FloatText/NumberReduceAnimation");
		}
		
		if(textCreatPoint == null){
			textCreatPoint = transform.Find("TextCreatPoint");
		}
		
		if(sizeChangeAnimationTarget != null){
			startLoalSize = sizeChangeAnimationTarget.localScale;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing to do once the shown value matches the target; a scale left enlarged by the last
		// step is restored here.
		if(couuntNumber == targetNumber || setTarget ==true) {
			if(setSizeBig == true){
				stopChangeSize();
			}
			return;
		}
		
		// A remaining gap of at most one step snaps to the target, so integer division in the
		// step size can never overshoot or stall.
		if(Math.Abs(targetNumber - couuntNumber) <= Math.Abs(intervalAddNumber)){
			couuntNumber = targetNumber;
			stopChangeSize();
			
			if(numberAddAnimationOver.Count != 0){
				foreach(VoidDelegate voidDelegate in numberAddAnimationOver){
					voidDelegate(gameObject);
				}
			}
		} else {
			couuntNumber = couuntNumber + intervalAddNumber;
			// Each step flips the scale, so the target alternates between large and normal while
			// counting.
			changeSize();
		}
		
		showNumber();
	}

	void showNumber(){
		if(targetLable != null){
			if(isfloatMode == false){ //for int
				targetLable.text = couuntNumber.ToString();
			} else { // for float
				// In float mode the stored integer is divided back by enlarge, e.g. 20 with
				// enlarge 100 shows 0.2.
				targetLable.text = ((couuntNumber)/ enlarge).ToString();
			}
		}
	}
	
	//for float
	public void init(float startNumber,float _enlarge = 100.0f,Transform parent = null)
	{
		enlarge = _enlarge;
		isfloatMode = true;
		// The value is stored scaled by enlarge and truncated by the int cast; showNumber reverses
		// the scaling.
		setNumber((int)(startNumber * enlarge));
		
		setAnimationTransform();
	}
	
	//for int
	public void init(int startNumber,Transform parent = null)
	{
		isfloatMode = false;
		setNumber(startNumber);
		
		setAnimationTransform();
	}
	
	/// <summary>
	/// Repeats Start's fallbacks so they are in place when init is called before Start has run.
	/// </summary>
	void setAnimationTransform(){
		if(numberAddAnimationFloatText == null){
			numberAddAnimationFloatText = Resources.Load<Transform>("UI/PVPItem/FloatText/NumberAddAnimation");
		}
	
		if(numberReduceAnimationnFloatText == null){
			numberReduceAnimationnFloatText = Resources.Load<Transform>("UI/PVPItem/FloatText/NumberReduceAnimation");
		}
		
		if(textCreatPoint == null){
			textCreatPoint = transform.Find("TextCreatPoint");
		}
	}
	
	/// <summary>
	/// Jumps straight to a value with no roll, float text or delegates: count and target become
	/// equal, so Update stays idle.
	/// </summary>
	public void setNumber(int start){
		setTarget = true;
		
		couuntNumber = start;
		targetNumber = start;
		
		addTime += 1;
		
		showNumber();
		setTarget = false;
	}
	
	public int getTargetNumber(){
		return targetNumber;
	}
	
	public void changeTargetNumber(int target, float lifeTime = 0){
		if(target == targetNumber){
			return;
		}
		
		addTime += 1;
		
		setTarget = true;
		
		if(showFloatText){
			if(target > targetNumber){
				// The float text shows the change from the previous target, not from the value now
				// displayed, and is negative for a decrease.
				addNumberAddAnimationFloatText(target - targetNumber, lifeTime);
			} else if(target < targetNumber){
				reduceNumberAnimationFloatText(target - targetNumber, lifeTime);
			}
		}
		
		targetNumber = target;
		// The step is taken from the value on screen, so retargeting mid-count restarts the roll
		// from where it stands.
		setIntervalAddNumber(couuntNumber,target);

		setTarget = false;
	}
	
	public void showFloatTextAnimation(int floatNumber)
	{
		// Zero is shown with the add text.
		if(floatNumber >= 0){
			addNumberAddAnimationFloatText(floatNumber);
		} else if(floatNumber < 0){
			reduceNumberAnimationFloatText(floatNumber);
		}
	}
	
	/// <summary>
	/// Skips the remaining roll; Update then finds the count at the target and returns early, so
	/// the completion delegates are not run for this change.
	/// </summary>
	public void soonToTargetNumber(){
		couuntNumber = targetNumber;
		showNumber();
	}
	
	public int getNumber(){
		return couuntNumber;
	}
	
	void setIntervalAddNumber(int start,int target){
		int minusNumber = target - start;
		// Gaps under intAddSection step by one in their direction; larger ones step by gap/20,
		// truncated toward zero. E.g. 0 to 95 steps by 4: after 23 steps the count is 92, and the
		// remaining 3 is within one step, so the next frame snaps to 95.
		intervalAddNumber = Math.Abs(minusNumber) < intAddSection ? (minusNumber == 0 ? 0 : (minusNumber)/Math.Abs(minusNumber)) : (target - start)/intAddSection;
	}
	
	void addNumberAddAnimationFloatText(int addNumber,float lifeTime = 0)
	{
		if(numberAddAnimationFloatText == null){
			return;
		}
		
		// Spawned at textCreatPoint when present, otherwise at this object, then parented there;
		// only texts under textCreatPoint are reached by destroyFloatText.
		Vector3 createAddFloatTextPoint = (textCreatPoint != null) ? textCreatPoint.position : transform.position;
		Transform newFloatText = Instantiate(numberAddAnimationFloatText,createAddFloatTextPoint,Quaternion.identity);
		newFloatText.GetComponent<PVPFloatTextController>().init(addNumber,true,false,lifeTime);
		newFloatText.parent = textCreatPoint != null ? textCreatPoint : transform;
	}
	
	void reduceNumberAnimationFloatText(int number, float lifeTime = 0)
	{
		if(numberReduceAnimationnFloatText == null){
			return;
		}
		
		Vector3 createAddFloatTextPoint = (textCreatPoint != null) ? textCreatPoint.position : transform.position;
		Transform newFloatText = Instantiate(numberReduceAnimationnFloatText,createAddFloatTextPoint,Quaternion.identity);
		// The number arrives already negative from changeTargetNumber or showFloatTextAnimation.
		newFloatText.GetComponent<PVPFloatTextController>().init(number,true,false,lifeTime);
		newFloatText.parent = textCreatPoint != null ? textCreatPoint : transform;
	}
	
	public void destroyFloatText(){
		if(textCreatPoint != null){
			// Removes every child of textCreatPoint, not only float texts.
			foreach (Transform child in textCreatPoint){
		        Destroy (child.gameObject);
		    }
		}
	}
	
	protected void changeSize(){
		if(useSizeChangeAnimation == true && sizeChangeAnimationTarget != null){
			if(setSizeBig == false){
				// Only x and y grow; z keeps its start value. startLoalSize is captured in Start,
				// so the target must be assigned by then.
				sizeChangeAnimationTarget.localScale = new Vector3(startLoalSize.x * 1.2f,startLoalSize.y * 1.2f,startLoalSize.z);
			} else {
				sizeChangeAnimationTarget.localScale = startLoalSize;
			}
			
			setSizeBig = !setSizeBig;
		}
		
	}
	
	protected void stopChangeSize(){
			if(useSizeChangeAnimation == true && sizeChangeAnimationTarget != null){
			// Resets the toggle so the next step enlarges again.
			setSizeBig = false;
			sizeChangeAnimationTarget.localScale = startLoalSize;
		}
	}
}
