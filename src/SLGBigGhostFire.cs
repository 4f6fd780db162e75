/*
 * Shows a tappable floating marker made of a skeleton-animated flame and a name plate holding an
 * image. initialize must run before anything else, because it finds the child transforms, sets the
 * layout for the type, starts the animations and subscribes harvest to taps. Update bobs the flame
 * and plate up and down on a cosine wave. harvest plays a sound, fades the plate and image,
 * destroys the object, and asks the manager to collect all ghostfire at this x.
 */
using UnityEngine;
using System.Collections;

public class SLGBigGhostFire : MonoBehaviour {
	private SLGtribalManager slgTribalManager;
	public SpriteRenderer imageRenderer;
	private Transform ghostfire;
	private Transform fbImage;
	private Transform attackerBG;

	private SkeletonAnimation sAnim;

	private bool dying = false;
	public int type;

	//float bouncing
	private Vector3 ghostfireStartPos;
	private Vector3 attackerNameBGStartPos;
	private float timer;
	private float period = 4.6f;
	private float amp = 0.08f;

	public void initialize(int typeID) {
		slgTribalManager = GameObject.Find("Managers").GetComponent<SLGtribalManager>();
		type = typeID;
		ghostfire = transform.Find("Ghostfire");
		fbImage = transform.Find("AttackerNameBG/FBImage");
		attackerBG = transform.Find("AttackerNameBG");
		imageRenderer = fbImage.GetComponent<SpriteRenderer>();

		ghostfireStartPos = ghostfire.localPosition;

		setGhostFireType(type);

		sAnim = ghostfire.GetComponent<SkeletonAnimation>();
		sAnim.state.SetAnimation(0, "start", false);
		// The start animation plays once, then loop is queued behind it on track 0 and repeats.
		sAnim.state.AddAnimation(0, "loop", true, 0);

		//bouncing
		timer = UnityEngine.Random.Range(0.0f, 1.0f) * period;

		UIEventListener listener = GetComponent<UIEventListener>();
		listener.OnTapDelegateList += harvest;
	}

	void Update() {
		// At timer 0 the offset is +amp (0.08); at timer 2.3, half the period, it is -0.08; at
		// 1.15 it is cos(π/2) = 0.
		float h = Mathf.Cos(timer / period * Mathf.PI * 2) * amp;
		timer += Time.deltaTime;
		if(timer > period) {
			timer -= period;
		}

		if(ghostfire != null) {
			ghostfire.localPosition = ghostfireStartPos + Vector3.up * h;
		}

		if(ghostfire != null) {
			attackerBG.localPosition = attackerNameBGStartPos + Vector3.up * h;
		}
	}

	public void setGhostFireType(int type) {
		if (type == 1) {
			if(attackerBG != null) {
				attackerBG.localPosition = new Vector3(attackerBG.localPosition.x, 1.7f, attackerBG.localPosition.z);
			}
			ghostfire.gameObject.SetActive(false);
		} else {
			if(attackerBG != null) {
				attackerBG.localPosition = new Vector3(attackerBG.localPosition.x, 1.7f, attackerBG.localPosition.z);
			}

		}

		// The base position is recorded after y is set to 1.7, so Update bobs the plate around
		// that height.
		attackerNameBGStartPos = attackerBG.localPosition;
	}

	public void setAttackerName(string attackerName) {
		if (attackerName.Length >= 10) {
			attackerName = attackerName.Substring(0, 10);
		}
	}

	public void setImageSizeHaveFBImage(bool haveFBImage) {
		// Scale is 0.45 with an image and 0.5 without one.
		float size = haveFBImage ? 0.45f : 0.5f;
		fbImage.localScale = new Vector3(size, size, 1.0f);
	}

	public void setFBImage(Sprite image) {
		if (fbImage != null) {
			fbImage.GetComponent<SpriteRenderer>().sprite = image;
		}
	}

	public void harvest(GameObject go) {
		// The dying flag makes later taps do nothing, so each marker is harvested once.
		if (!dying) {
			dying = true;

			SFXspeaker.play(this.gameObject,"gfire_collect",1.0f);

			StartCoroutine("dyingAnim");

			slgTribalManager.harvestAllGhostfire(transform.position.x);
		}
	}

	IEnumerator dyingAnim() {
		// Disabling the collider stops new taps while the animation runs.
		this.gameObject.GetComponent<Collider2D>().enabled = false;

		// Only type 2 plays the end animation and waits 0.75 s for it; type 1 has its flame hidden
		// by setGhostFireType.
		if (sAnim != null && type == 2) {
			sAnim.state.SetAnimation(0, "end", false);

			yield return new WaitForSeconds(0.75f);
		}

		//attackerBG & fbImage fading
		SpriteRenderer bgRenderer = attackerBG.GetComponent<SpriteRenderer>();
		SpriteRenderer iconRenderer = fbImage.GetComponent<SpriteRenderer>();
		float alpha = 1.0f;
		// Alpha falls by the frame time, so the fade takes about one second. It is clamped so the
		// last frame is fully transparent.
		while (alpha > 0.0f) {
			alpha -= Time.deltaTime;
			if (alpha < 0.0f) {
				alpha = 0.0f;
			}
			Color colorBg = bgRenderer.color;
			colorBg.a = alpha;
			bgRenderer.color = colorBg;

			Color colorIcon = iconRenderer.color;
			colorIcon.a = alpha;
			iconRenderer.color = colorIcon;
			yield return null;
		}

		//delete self
		Destroy(this.gameObject);
	}
}
