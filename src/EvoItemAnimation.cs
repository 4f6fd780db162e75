/*
 * Animates one relic icon for the evolution cutscene. The icon appears with an effect and a spark
 * at its start angle on a circle in the XY plane. It then rolls a quarter turn around the X axis
 * and spirals inward in the XZ plane while a blinker pulses. initialize must run before begin,
 * which starts the sequence. The blinker is public so the cutscene can read its alpha to drive the
 * main light.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EvoItemAnimation : MonoBehaviour {
	private DatabaseManager dbManager;

	private Transform icon;
	private SkeletonAnimation spark;
	public SpriteRenderer blinker;
	private Transform effectPrefab;

	/// <summary>
	/// This is both the orbit radius and the depth reference used by scaleZ.
	/// </summary>
	private const float defaultRadius = 2.4f;

	private float angle;

	// Use this for initialization
	public void initialize(){
		dbManager = DatabaseManager.getRuntime();

		icon = transform.Find("Icon");
		spark = transform.Find("Spark").GetComponent<SkeletonAnimation>();
		spark.GetComponent<Renderer>().enabled = false;

		blinker = transform.Find("Icon/Blinker").GetComponent<SpriteRenderer>();
		effectPrefab = Resources.Load<Transform>("Animations/DinoEvoluting/hitEffect1Base");
	}

	public void begin(DatabaseManager.ItemType itemType, float startAngle) {
		icon.GetComponent<SpriteRenderer>().sprite = dbManager.getItemIcon((int)itemType);

		angle = startAngle;

		StartCoroutine("update");
	}

	private IEnumerator update() {
		icon.localScale = new Vector3(0.1f, 0.1f, 1);
		moveToPosition(angle, defaultRadius, Vector3.forward);

		spark.transform.localPosition = icon.localPosition + Vector3.back * 0.05f;

		Instantiate(effectPrefab, icon.position, Quaternion.identity);

		StartCoroutine(AnimationManager.smoothMove(icon, icon.transform.localPosition, new Vector3(2, 2, 1), 0.9f, 0.8f));

		yield return new WaitForSeconds(0.15f);

		spark.GetComponent<Renderer>().enabled = true;
		spark.state.SetAnimation(0, "growitem_appear", false);

		yield return new WaitForSeconds(0.6f);

		spark.GetComponent<Renderer>().enabled = false;

		yield return new WaitForSeconds(0.55f);

		// After the XY placement, y is sin(angle) * 2.4. Positive y, such as at angle 90, rolls
		// from 90 to 180. Negative y rolls from 270 to 360.
		float radius = icon.localPosition.y;
		float startR = radius > 0 ? 90 : 270;
		float endR = radius > 0 ? 180 : 360;
		float roll = startR;

		radius = Mathf.Abs(radius);

		for (float timer = 0; roll < endR; ) {
			// The roll advances 90 degrees per second and is clamped, so the last frame lands
			// exactly on endR after about one second.
			roll = timer / 1 * 90 + startR;
			if (roll >= endR) {
				roll = endR;
			}

			moveToPosition(roll, radius, Vector3.right);

			timer += Time.deltaTime;
			yield return null;
		}

		startBlink();

		yield return new WaitForSeconds(0.1f);

		float speed = 0;
		float spiralTimer = 0;
		// Negating the angle mirrors the icon's starting direction for the spiral.
		angle *= -1;
		radius = defaultRadius;

		// Over 4.5 s the angular speed rises by 630 degrees per second each second. The radius
		// shrinks by 0.6 per second, ending near 2.4 - 2.7 = -0.3, so the path crosses the center.
		while (spiralTimer < 4.5f) {	
			angle += speed * Time.deltaTime;
			moveToPosition(angle, radius, Vector3.up);

			speed += 360 * 1.75f * Time.deltaTime;
			radius -= 0.6f * Time.deltaTime;
			spiralTimer += Time.deltaTime;

			yield return null;
		}

		stopBlink();
	}

	/// <summary>
	/// The axis selects the plane: z orbits in XY, x rolls in YZ, anything else spirals in XZ. Any
	/// nonzero depth sets the scale from the raw z and is then flattened to 0.2 (behind) or 0.
	/// </summary>
	private void moveToPosition(float angle, float radius, Vector3 axis) {
		angle = angle * Mathf.PI / 180.0f;

		Vector3 pos = icon.localPosition;
		if (axis.z == 1) {
			pos.x = Mathf.Cos(angle) * radius;
			pos.y = Mathf.Sin(angle) * radius;
		} else if (axis.x == 1) {
			pos.y = Mathf.Sin(angle) * radius;
			pos.z = -Mathf.Cos(angle) * radius;
		} else {
			pos.x = Mathf.Cos(angle) * radius;
			pos.z = -Mathf.Sin(angle) * radius;
		}

		if (pos.z != 0.0f) {			
			scaleZ(pos.z);

			if (pos.z > 0.001f) {
				pos.z = 0.2f;
			} else {
				pos.z = 0.0f;
			}
		}

		icon.localPosition = pos;
	}

	private void scaleZ(float z) {
		// z = 2.4 gives scale 1.65 and z = -2.4 gives 2.35, so icons nearer the camera (negative
		// z) appear larger.
		float scale = z / defaultRadius * (-0.35f) + 2;
		icon.localScale = new Vector3(scale, scale, 1);
	}

	private void startBlink() {
		blinker.color = new Color(1, 1, 1, 0.5f);
		blinker.enabled = true;

		StartCoroutine("blinkAnim");
	}

	private IEnumerator blinkAnim() {
		for (float timer = 0; ; ) {
			// Alpha starts at 0 and cycles every 2π/30, about 0.21 s. The loop has no exit and
			// runs until stopBlink ends it.
			float alpha = Mathf.Sin(timer * 30 - Mathf.PI / 2) * 0.5f + 0.5f;
			blinker.color = new Color(1, 1, 1, alpha);

			timer += Time.deltaTime;
			yield return null;
		}
	}

	private void stopBlink() {
		// Stopping by name only affects coroutines started with the string overload, which is how
		// startBlink starts blinkAnim.
		StopCoroutine("blinkAnim");
		blinker.enabled = false;
	}
}
