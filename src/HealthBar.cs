/*
 * Draws a sprite health bar made of a middle "Health" child and optional
 * "HealthLeft"/"HealthRight" caps, and eases a shown fraction toward a target fraction in the 0 to
 * 1 range. Setting HP stores the clamped target and, with autoHide, shows the bar and starts a
 * short display timer. Update then moves the shown value toward the target and hides the bar when
 * the timer runs out. updateHealthbar turns the shown value into the middle's x scale, the caps'
 * visibility and, optionally, a threshold color.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	public float speed = 2;
	public bool autoHide = true;

	private float hp;
	private float current;
	public bool isHiding;

	private float displayTime = 0.5f;
	/// <summary>
	/// Counts down from displayTime after each HP change. It starts at -1, so with autoHide Update
	/// does nothing until HP is first set.
	/// </summary>
	private float displayTimer = -1;

	private Transform health;
	private Transform healthLeft;
	private Transform healthRight;
	private SpriteRenderer selfRenderer;
	private SpriteRenderer healthLeftRenderer;
	private SpriteRenderer healthRightRenderer;
	private SpriteRenderer healthRenderer;
	private float sideSize;



	private float initScale = 1;
	public void initializeHPBarViaMessage()
	{
		initialize(1);
	}
	
	public void initialize(float hp = 1)
	{
		health = transform.Find("Health");
		initScale = health.localScale.x;
		healthLeft = transform.Find("HealthLeft");
		healthRight = transform.Find("HealthRight");
		selfRenderer = GetComponent<SpriteRenderer>();

		if (health != null)
		{
			healthRenderer = health.GetComponent<SpriteRenderer>();
		}

		if (healthRight != null)
		{
			sideSize = healthRight.GetComponent<SpriteRenderer>().bounds.size.x;
			// Turns the cap width into the share of the bar one cap takes: width 0.1 with
			// initScale 0.8 gives 0.1 / (0.2 + 0.8) = 0.1.
			sideSize = sideSize / (2*sideSize + initScale);
			healthRightRenderer = healthRight.GetComponent<SpriteRenderer>();
		}
		else
		{
			sideSize = 0;
		}
		

		if (healthLeft != null)
		{
			healthLeftRenderer = healthLeft.GetComponent<SpriteRenderer>();
		}

		if (autoHide)
		{
			hide();
		}

		this.hp = hp;
		current = hp;
		updateHealthbar();
	}

	/// <summary>
	/// With autoColoring, thresholdColor1 is used while current is at most threshold1,
	/// thresholdColor2 up to threshold2, and thresholdColor3 above that; current 0.8 with these
	/// defaults picks thresholdColor2.
	/// </summary>
	public bool autoColoring = false;
	public float threshold1 = 0.7f;
	public Color thresholdColor1 = new Color(1, 0, 0.098f);
	public float threshold2 = 0.99f;
	public Color thresholdColor2 = new Color(1, 0.776f, 0);	
	public float threshold3 = 1f;
	public Color thresholdColor3 = new Color(0.145f, 0.941f, 0.145f);
	private void updateHealthbar()
	{
		if (!isHiding)
		{
			// The right cap shows only once current passes 1 - sideSize, and the left cap and
			// middle once it passes sideSize, so an empty bar shows no parts.
			if (healthRightRenderer != null)
				healthRightRenderer.enabled = (current > (1 - sideSize));
			if (healthLeftRenderer != null)
				healthLeftRenderer.enabled = (current > sideSize);
			if (healthRenderer != null)
				healthRenderer.enabled = (current > sideSize);
		}

		if (autoColoring)
		{
			if (current <= threshold1)
			{
				applyColor(thresholdColor1);
			}
			else if (current <= threshold2)
			{
				applyColor(thresholdColor2);
			}
			else
			{
				applyColor(thresholdColor3);
			}
		}

		// Maps current onto the length between the caps: with sideSize 0.1, current 0 gives 0.1,
		// 0.5 gives 0.5 and 1 gives 0.9, then scaled by initScale.
		float curSize = sideSize + (1-2*sideSize) * current;
		health.localScale = new Vector3(curSize * initScale, health.localScale.y);
	}

	void Update()
	{
		
		// With autoHide, an expired timer stops all work here, so the animation runs only while
		// the bar is showing after an HP change.
		if (autoHide && displayTimer <= 0)
			return;
		if (health == null) 
			return;
		
		if (autoHide)
		{
			displayTimer -= Time.deltaTime;
			if (displayTimer < 0)
				hide();
		}
		
		if (hp == current)
			return;
		
		float delta = hp - current;
		// Steps by speed * deltaTime toward hp and snaps to hp when within one step: hp 0.5,
		// current 1 and a step of 0.04 give 0.96.
		if (Mathf.Abs(delta) > speed * Time.deltaTime)
		{
			current += delta / Mathf.Abs(delta) * speed * Time.deltaTime;
		}
		else
		{
			current = hp;
		}
		if (current > 1)
			current = 1;
		else if (current < 0)
			current =0;
		updateHealthbar();
	}
	
	public void setHP(float hp)
	{
		HP = hp;
	}

	/// <summary>
	/// Sets the shown value first so the bar jumps without animating; current takes the value as
	/// passed, and only hp is clamped by the setter.
	/// </summary>
	public void setHPimmed(float hp)
	{
		current = hp;
		HP = hp;
		updateHealthbar();
	}

	public float HP
	{
		set
		{
			// An unchanged value neither re-shows the bar nor restarts its timer. The check runs
			// before clamping, so 1.5 against hp 1 passes and restarts the timer.
			if (this.hp == value)
				return;

			
			this.hp = value;
			
			if (this.hp < 0)
				this.hp = 0;
			else if (this.hp > 1)
				this.hp = 1;
			
			if (autoHide)
			{
				show();
				displayTimer = displayTime;
			}
		}

		get
		{
			return hp;
		}
	}



	/// <summary>
	/// show and hide look up the parts themselves when health is unset, so they work before
	/// initialize; show applies the same cap rules as updateHealthbar.
	/// </summary>
	public void show()
	{
		if (health == null)
		{
			health = transform.Find("Health");
			healthLeft = transform.Find("HealthLeft");
			healthRight = transform.Find("HealthRight");
			if (health != null)
			{
				healthRenderer = health.GetComponent<SpriteRenderer>();
			}
			if (healthRight != null)
			{
				healthRightRenderer = healthRight.GetComponent<SpriteRenderer>();
			}
			if (healthLeft != null)
			{
				healthLeftRenderer = healthLeft.GetComponent<SpriteRenderer>();
			}
			selfRenderer = GetComponent<SpriteRenderer>();
		}
		isHiding = false;
		if (selfRenderer != null)
			selfRenderer.enabled = true;
		if (healthRightRenderer != null)
			healthRightRenderer.enabled = (current > (1 - sideSize));
		if (healthLeftRenderer != null)
			healthLeftRenderer.enabled = (current > sideSize);
		if (healthRenderer != null)
			healthRenderer.enabled = (current > sideSize);
		
	}
	
	public void hide()
	{
		if (health == null)
		{
			health = transform.Find("Health");
			healthLeft = transform.Find("HealthLeft");
			healthRight = transform.Find("HealthRight");
			if (health != null)
			{
				healthRenderer = health.GetComponent<SpriteRenderer>();
			}
			if (healthRight != null)
			{
				healthRightRenderer = healthRight.GetComponent<SpriteRenderer>();
			}
			if (healthLeft != null)
			{
				healthLeftRenderer = healthLeft.GetComponent<SpriteRenderer>();
			}
			selfRenderer = GetComponent<SpriteRenderer>();
		}
		isHiding = true;
		if (selfRenderer != null)
			selfRenderer.enabled = false;
		if (healthRightRenderer != null)
			healthRightRenderer.enabled = false;
		if (healthLeftRenderer != null)
			healthLeftRenderer.enabled = false;
		if (healthRenderer != null)
			healthRenderer.enabled = false;
	}

	/// <summary>
	/// Passes the cutoff setting to the UIIcon on the bar and on each part that has one.
	/// </summary>
	public void setCutoff(bool _cutoff, Vector4 _cutoffArea = default(Vector4))
	{
		if (health == null)
		{
			health = transform.Find("Health");
			healthLeft = transform.Find("HealthLeft");
			healthRight = transform.Find("HealthRight");
		}
		UIIcon icon = GetComponent<UIIcon>();
		if(icon != null)
			icon.setCutoff(_cutoff, _cutoffArea);
		icon = health.GetComponent<UIIcon>();
		if(icon != null)
			icon.setCutoff(_cutoff, _cutoffArea);
		if (healthLeft != null)
		{
			icon = healthLeft.GetComponent<UIIcon>();
			if(icon != null)
				icon.setCutoff(_cutoff, _cutoffArea);
		}
		if (healthRight != null)
		{
			icon = healthRight.GetComponent<UIIcon>();
			if(icon != null)
				icon.setCutoff(_cutoff, _cutoffArea);
		}
	}
	
	public void setHpBarPositionZ(float hpBarPositionZ)
	{
		transform.position = new Vector3(transform.position.x,transform.position.y,hpBarPositionZ);
	}

	public void setHpBarLocalPositionY(float hpBarPositionY)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, hpBarPositionY, transform.localPosition.z);
	}
	
	/// <summary>
	/// Tints the middle and both caps; the bar's own renderer keeps its color.
	/// </summary>
	public void applyColor(Color c)
	{
		if (health == null)
		{
			health = transform.Find("Health");
			healthLeft = transform.Find("HealthLeft");
			healthRight = transform.Find("HealthRight");
			if (health != null)
			{
				healthRenderer = health.GetComponent<SpriteRenderer>();
			}
			if (healthRight != null)
			{
				healthRightRenderer = healthRight.GetComponent<SpriteRenderer>();
			}
			if (healthLeft != null)
			{
				healthLeftRenderer = healthLeft.GetComponent<SpriteRenderer>();
			}
		}
		if (healthRenderer != null)
			healthRenderer.color = c;
		if (healthLeftRenderer != null)
			healthLeftRenderer.GetComponent<SpriteRenderer>().color = c;
		if (healthRightRenderer != null)
			healthRightRenderer.color = c;
	}

	public bool isAniming()
	{
		return current != hp;
	}
}
