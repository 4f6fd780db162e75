/*
 * Plays the cutscene for raising a dino's level cap with an item. It tints the dino blue, brings
 * it forward under a dark fade and shows the item icon. It then plays a victory animation whose
 * "roar" event restores the color and spawns fragment and wave effects. Finally it shows the new
 * cap until a click or a 60 s timeout and returns the dino to its place. targetDino and the effect
 * fields are shared between play and onSpineEvent, which is subscribed only while play runs.
 * initialize must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DinoGrowingAnimation : MonoBehaviour {
	private DatabaseManager dbManager;

	private ZooManager zooManager;
	private CameraControl cameraCtrl;

	//for killing when wave and fragment were still alive
	private Transform growingFragment;
	private Transform growingWave;
	private Transform growingItemPrefab;
	private Transform growingFragmentPrefab;
	private Transform growingWavePrefab;
	private SpriteSheet itemGray;

	/// <summary>
	/// This is a field rather than a local because onSpineEvent needs the dino play selected.
	/// </summary>
	Dino targetDino;

	// Use this for initialization
	public void initialize(){
		dbManager = DatabaseManager.getRuntime();

		zooManager = GameObject.Find("Managers").GetComponent<ZooManager>();
		cameraCtrl = CameraControl.getRuntime();

		growingItemPrefab = Resources.Load<Transform>("Animations/DinoGrowing/GrowingItemAnimation");
		growingFragmentPrefab = Resources.Load<Transform>("Animations/DinoGrowing/grow_fragment");
		growingWavePrefab = Resources.Load<Transform>("Animations/DinoGrowing/grow_wave");

		itemGray = new SpriteSheet("UI/MenuDialog/Textures/LevelUp_gray");
	}

	public void destroy(){
	}

	/// <summary>
	/// growingItemType serves as the icon index and, cast to ItemType, its enum name keys the gray
	/// sprite.
	/// </summary>
	public IEnumerator play(int targetDinoID, int growingItemType, bool isArenaDino = false) {
		SystemDialog.hideConnectingSplash();

		if (isArenaDino) {
			// As in evolution, any ID that does not match the attacker selects defendDino.
			targetDino = zooManager.ArenaZoo.dino.id == targetDinoID ? zooManager.ArenaZoo.dino : zooManager.ArenaZoo.defendDino;
		} else {
			targetDino = zooManager.zoos.Find(x => x.dino != null && x.dino.id == targetDinoID).dino;
		}

		// The blue tint (0.4, 0.85, 1) stays until the roar event resets the skeleton to white.
		targetDino.sAnim.skeleton.r = 0.4f;
		targetDino.sAnim.skeleton.g = 0.85f;
		targetDino.sAnim.skeleton.b = 1f;

		Vector3 targetDinoOriginPos = targetDino.transform.position;
		targetDino.transform.position = new Vector3(targetDinoOriginPos.x, targetDinoOriginPos.y, -9.65f);
		StartCoroutine(cameraCtrl.fadeTo(new Color(0, 0, 0, 0.7f)));
		yield return StartCoroutine(AnimationManager.smoothMove(targetDino.transform, new Vector3(targetDinoOriginPos.x, 0.3f, -9.65f), targetDino.transform.localScale, 0.8f, 0.3f));

		GrowingItemAnimation growingItem = Instantiate (growingItemPrefab, new Vector3(cameraCtrl.transform.position.x, cameraCtrl.transform.position.y, -9.67f), Quaternion.identity).GetComponent<GrowingItemAnimation>();
		growingItem.initialize();
		// The item animation receives both the colored icon and its gray counterpart.
		growingItem.begin(dbManager.getItemIcon(growingItemType), itemGray.get(((DatabaseManager.ItemType)growingItemType).ToString()));
		
		yield return new WaitForSeconds(2);

		// The handler is subscribed before the victory animation starts, so that animation's roar
		// event reaches it.
		targetDino.sAnim.state.Event += onSpineEvent;
		// Zoo type 3 uses the village variants. A negative AddAnimation delay queues the looping
		// idle to start 0.1 s before the victory ends.
		if (targetDino.dinoZooType == 3) {
			targetDino.sAnim.state.SetAnimation(0, "victory_village", false);
			targetDino.sAnim.state.AddAnimation(0, "idle_village", true, -0.1f);
		} else {
			targetDino.sAnim.state.SetAnimation(0, "victory", false);
			targetDino.sAnim.state.AddAnimation(0, "idle", true, -0.1f);
		}

		yield return new WaitForSeconds(1.2f);

		//Level up hint
		Transform maxLevel = Instantiate(Resources.Load<Transform>("Animations/DinoGrowing/MaxLevelHint"), new Vector3(cameraCtrl.transform.position.x, cameraCtrl.transform.position.y + 1, -9.6f), Quaternion.identity);
		maxLevel.Find("Level").GetComponent<ImageFloatText>().init(0, "Animations/DinoLeveling/Textures/LV_Number_Ward");
		// The hint shows curLevelCap + 10, so a cap of 40 displays 50.
		maxLevel.Find("Level").GetComponent<ImageFloatText>().setTextInt(targetDino.curLevelCap + 10, Element.none, enumElementRelation.None, false);
		// The hint starts almost invisible and grows to full scale while rising 0.8 units.
		maxLevel.localScale = new Vector3(0.001f, 0.001f, 1);

		yield return StartCoroutine(AnimationManager.smoothMove(maxLevel, new Vector3(cameraCtrl.transform.position.x, cameraCtrl.transform.position.y + 1.8f, -9.67f), Vector3.one, 0.3f, 0.3f));

		// This waits up to 60 s for the left button or a touch. GetMouseButton is true while held,
		// so a press already down ends the wait at once.
		for (float timer = 60; ; ) {
			timer -= Time.deltaTime;
			if (timer < 0) {
				break;
			}
			if (Input.GetMouseButton(0)) {
				break;
			}
			yield return null;
		}

		Destroy(maxLevel.gameObject);

		// The move back runs alongside the fade-in. The assignment after it snaps the dino exactly
		// to its original position.
		StartCoroutine(AnimationManager.smoothMove(targetDino.transform, new Vector3(targetDinoOriginPos.x, targetDinoOriginPos.y, -9.65f), targetDino.transform.localScale, 0.4f, 0.3f));
		yield return StartCoroutine(cameraCtrl.fadeIn());
		targetDino.transform.position = targetDinoOriginPos;

		// Unsubscribing stops later roar events on this dino from spawning effects. The effects
		// are destroyed only if a roar created them and they still exist.
		targetDino.sAnim.state.Event -= onSpineEvent;
		if (growingFragment != null) {
			Destroy(growingFragment.gameObject);
		}
		if (growingWave != null) {
			Destroy(growingWave.gameObject);
		}
	}

	/// <summary>
	/// The event is matched by its string form. Each roar spawns a new fragment and wave, and the
	/// fields keep only the latest pair for cleanup.
	/// </summary>
	public void onSpineEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
		if (e.ToString() == "roar") {
			targetDino.sAnim.skeleton.r = 1;
			targetDino.sAnim.skeleton.g = 1;
			targetDino.sAnim.skeleton.b = 1;

			Vector3 pos = cameraCtrl.transform.position;
			pos.z = -9.66f;

			growingFragment = Instantiate(growingFragmentPrefab, pos, Quaternion.identity);
			// The wave sits 0.01 closer to the camera than the fragment.
			growingWave = Instantiate(growingWavePrefab, pos + Vector3.back * 0.01f, Quaternion.identity);
		}
	}
}
