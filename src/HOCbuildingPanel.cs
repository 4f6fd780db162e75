/*
 * A drag-to-build panel. The player drags a material sprite from a start area into an end area to
 * advance the construction animation, and a next button advances it too. Update treats the panel
 * as ready only after its popup animation finishes. While dragging, the dragger follows the mouse
 * and a glow fades in whenever it overlaps the end area. On release, the panel either plays an
 * effect and resets, or eases the dragger back. A hint gesture appears only during the first two
 * rounds.
 */
using UnityEngine;
using System.Collections;

public class HOCbuildingPanel : MonoBehaviour {
    DatabaseManager dbManager;

	public HOCconstruction hocConstruction;
	public TextMeshEx speakerTag;
	public TextMeshEx line;
	public CutsceneNextButton nxtBtn;

	public Animator dragPanel;
	public Transform pivot;
	public TextMeshEx hint;

	public BoxCollider2D dragStartArea;
	public BoxCollider2D dragEndArea;

	public Transform dragger;
    public SpriteRenderer draggerSprite;
	public Sprite[] materials;

    public Transform dragGesture;
	public SpriteRenderer glow;

	bool showGesture;
	bool isDraging;
	bool isReady;
	int cnt;

	public void initialize(){ 
        dbManager = DatabaseManager.getRuntime();

		speakerTag.setText(dbManager.localeString("NPC", "name", "color", "Keen"));
        nxtBtn.initialize();
        nxtBtn.show();
		hint.setText(dbManager.localeString("dialogs", "hoc", "construction", "build"));

        var listener = nxtBtn.GetComponent<UIEventListener>();
        listener.OnTapDelegateList += hocConstruction.unpauseAnimator;
		listener.OnPressEndDelegateList += hocConstruction.unpauseAnimator;

		listener = dragStartArea.GetComponent<UIEventListener>();
		listener.OnDragStartDelegateList += startDraging;

		reset();
    }

	void reset() {
		dragger.localPosition = Vector3.zero;
        // Cycles materials by round count. For example, with 3 sprites the fourth round, where cnt
        // is 3, shows materials[0] again.
        draggerSprite.sprite = materials[cnt % materials.Length];

		if (dragPanel.gameObject.activeSelf)
			dragPanel.Play("HOCpanelPopup", 0, 0f);

		// The glow fades are started by name so StopCoroutine with the same string can cancel the
		// opposite fade.
		StopCoroutine("startGlow");
		StartCoroutine("endGlow");

		showGesture = cnt < 2;
		cnt++;
	}

	void Update() {
		if (dragPanel.gameObject.activeSelf) {
			var curStateInfo = dragPanel.GetCurrentAnimatorStateInfo (0);
			// normalizedTime reaches 1 once the popup state has played through once.
			isReady = curStateInfo.normalizedTime >= 1;
		} else {
			isReady = false;
		}

		if (!isReady)
			return;

		if (isDraging) {
			dragger.position = CameraControl.convertMousePositionToWorld (Input.mousePosition, dragger.position.z);

			var insert = dragEndArea.OverlapPoint (new Vector2 (dragger.position.x, dragger.position.y));

			if (insert) {
				StopCoroutine("endGlow");
				StartCoroutine("startGlow");
			} else {
				StopCoroutine("startGlow");
				StartCoroutine("endGlow");
			}

			// Release is detected by polling the mouse button rather than by a drag-end event.
			if (!Input.GetMouseButton (0)) {
				endDragging(insert);
			}

			dragGesture.gameObject.SetActive(false);
		} else {
			dragGesture.gameObject.SetActive(showGesture && isReady);
		}
	}

	public void startDraging(GameObject go, Vector2 delta) {
		if (isReady) {
			StopCoroutine("startGoBack");
			isDraging = true;
		}
	}

	void endDragging(bool insert) {
		if (insert) {
			Transform effect = Instantiate (Resources.Load<Transform>("Animations/Gachapon/CoinInsertEffect"), dragger.position, Quaternion.identity);
			Destroy(effect.gameObject, 3.5f);

			dragGesture.gameObject.SetActive(false);

			reset ();

			hocConstruction.unpauseAnimator (null);
		} else {
			StartCoroutine("startGoBack");
		}

		isDraging = false;
	}

	IEnumerator startGlow() {
		var alpha = glow.color.a;
		// Alpha is capped at 0.5 so the loop ends. At 3 per second, a fade from 0 takes about 0.17
		// s.
		while (glow.color.a < 0.5f) {
			alpha += 3f * Time.deltaTime;
			if (alpha > 0.5f)
				alpha = 0.5f;
			glow.color = new Color(1f, 1f, 1f, alpha);
			yield return null;
		}
	}

	IEnumerator endGlow() {
		var alpha = glow.color.a;
		while (glow.color.a > 0) {
			alpha -= 3f * Time.deltaTime;
			if (alpha < 0)
				alpha = 0;
			glow.color = new Color(1f, 1f, 1f, alpha);
			yield return null;
		}
	}


	IEnumerator startGoBack() {
		yield return StartCoroutine(AnimationManager.smoothMove(dragger, Vector3.zero, Vector3.one, 0.3f, 0.8f));
	}
}
