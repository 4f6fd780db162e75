/*
 * Plays a dinosaur evolution cutscene as a coroutine. It finds the dino in the arena zoo or a
 * regular zoo, writes the evolved ID into its data and spawns the evolved model. It then orbits
 * one item icon per required relic, hands off to the gachapon highlight reel and puts the new dino
 * in the zoo slot the old one held. initialize must run before play, because play uses the
 * managers and prefab it caches. At the end the old dino object is destroyed and the new one
 * trades its GachaponDino component for SLGDino.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DinoEvolutingAnimation : MonoBehaviour {
	private DatabaseManager dbManager;

	private AnimationManager animManager;
	private ZooManager zooManager;
	private CameraControl cameraCtrl;

	private Transform evoItemPrefab;

	// Use this for initialization
	public void initialize(){
		dbManager = DatabaseManager.getRuntime();

		animManager = GetComponent<AnimationManager>();
		zooManager = GameObject.Find("Managers").GetComponent<ZooManager>();
		cameraCtrl = CameraControl.getRuntime();

		evoItemPrefab = Resources.Load<Transform>("Animations/DinoEvoluting/EvoItemAnimation");
	}

	public void destroy(){
	}

	/// <summary>
	/// In the arena, an ID that matches ArenaZoo.dino selects the attacking slot. Any other ID
	/// selects defendDino, without checking that dino's id.
	/// </summary>
	public IEnumerator play(int targetDinoID, bool newCollected, bool isArenaDino = false) {
		bool isDefendDino = false;
		Zoo targetZoo;
		Dino targetDino;
		if (isArenaDino) {
			targetZoo = zooManager.ArenaZoo;
			targetDino = targetDinoID == targetZoo.dino.id ? targetZoo.dino : targetZoo.defendDino;
			isDefendDino = targetDinoID == targetZoo.dino.id ? false : true;
		} else {
			targetZoo = zooManager.zoos.Find(x => x.dino != null && x.dino.id == targetDinoID);
			targetDino = targetZoo.dino;
		}
		// This dynamic data is what the new model is initialized with below, so it carries the
		// evolved ID.
		targetDino.dynamicData.staticDataID = targetDino.evoID;

		GameObject dinoObj = null;
		Vector3 position = new Vector3(20, -120, -9.5f);
		// A dino on its default skin gets the evolved settings' default skin, and curSkin is
		// updated to match. A custom skin is kept. ToString("00000") zero-pads the ID, so 42
		// becomes "00042".
		if (targetDino.curSkin == targetDino.staticData.defaultSkinId) {
			yield return StartCoroutine(AssetBundleResources.createDinoObject(dbManager.dinoSettings[targetDino.staticDataID].defaultSkinId.ToString("00000"), position, Quaternion.identity, (GameObject obj) => {
					dinoObj = obj;
				}));
			targetDino.dynamicData.curSkin = dbManager.dinoSettings[targetDino.staticDataID].defaultSkinId;
		} else {
			yield return StartCoroutine(AssetBundleResources.createDinoObject(targetDino.curSkin.ToString("00000"), position, Quaternion.identity, (GameObject obj) => {
					dinoObj = obj;
				}));
		}
		
		Transform dino = dinoObj.transform;
		dino.GetComponent<Dino>().initialize(dbManager.tribeInfo, targetDino.dynamicData, dbManager.guildSummary);
		dino.gameObject.AddComponent<GachaponDino>().initialize();

		// The requirements come from the next star level, so a dino at star 2 reads entry 3.
		DinoEvoluteRequirement requirements = dbManager.dinoEvoluteRequirements[targetDino.starLevel + 1];
		List<DatabaseManager.ItemType> itemTypes = new List<DatabaseManager.ItemType>();
		// Each of the five relic slots with a nonzero value adds item type i + 11, so slot 0 gives
		// 11 and slot 4 gives 15.
		for (int i = 0; i < 5; i++) {
			if (requirements.relics[i] != 0) {
				itemTypes.Add((DatabaseManager.ItemType)(i + 11));
			}
		}

		List<EvoItemAnimation> evoItems = new List<EvoItemAnimation>();
		List<float> startAngles = new List<float>();
		// With no required relics no item orbits, the step goes unused and the light below keeps
		// its original intensity.
		float step = 360f / itemTypes.Count;
		for (int i = 0; i < itemTypes.Count; i++) {
			evoItems.Add(Instantiate(evoItemPrefab, new Vector3(0, 0, 50), Quaternion.identity).GetComponent<EvoItemAnimation>());
			evoItems[i].initialize();
			// Start angles are spread evenly from 90 degrees. With three items the step is 120,
			// giving 90, 210 and 330.
			startAngles.Add(90 + step * i);
		}

		animManager.gachaponAnim.prepareDinoHighlightReel ();
		SystemDialog.hideConnectingSplash();

		// The old dino is pulled forward to z -9.65, in front of the 0.7-alpha black fade, and
		// slid to height 0.3 before the items appear.
		Vector3 targetDinoOriginPos = targetDino.transform.position;
		targetDino.transform.position = new Vector3(targetDinoOriginPos.x, targetDinoOriginPos.y, -9.65f);
		StartCoroutine(cameraCtrl.fadeTo(new Color(0, 0, 0, 0.7f)));
		yield return StartCoroutine(AnimationManager.smoothMove(targetDino.transform, new Vector3(targetDinoOriginPos.x, 0.3f, -9.65f), targetDino.transform.localScale, 0.8f, 0.3f));

		Light mainLight = GameObject.Find("CameraPivot/MainCamera/MainLight").GetComponent<Light>();
		float originIntensity = mainLight.intensity;
		// The items orbit the camera's x/y, 0.02 in front of the old dino.
		Vector3 center = new Vector3(cameraCtrl.transform.position.x, cameraCtrl.transform.position.y, targetDino.transform.position.z - 0.02f);
		for (int i = 0; i < evoItems.Count; ++i) {
			evoItems[i].transform.position = center;
			evoItems[i].begin(itemTypes[i], startAngles[i]);
		}

		yield return new WaitForSeconds(2.6f);

		SFXspeaker.play(targetDino.gameObject, "SE_DinoEvolution", 0.8f);
		// For 2.5 s the light follows the first item's blinker alpha. Alpha 0 to 1 maps to an
		// offset of -0.1 to +0.1 around the original intensity.
		for (float timer = 0; timer < 2.5f; ) {
			mainLight.intensity = evoItems.Count == 0 ? originIntensity : evoItems[0].blinker.color.a * 0.2f - 0.1f + originIntensity;
			timer += Time.deltaTime;
			yield return null;
		}
		mainLight.intensity = originIntensity;

		// The new dino's center is taken before the reel and reused after it to place the dino in
		// the zoo.
		center = DinoUIDisplay.getDinoCenter(dino.GetComponent<Dino>());

		for (int i = 0; i < evoItems.Count; ++i) {
			// Moving the items and the old dino to z 50 takes them out of the reel's way. They are
			// destroyed only at the end.
			evoItems[i].transform.position = new Vector3(0, 0, 50);
		}
		targetDino.transform.position = new Vector3(0, 0, 50);

		yield return StartCoroutine(animManager.gachaponAnim.dinoHighlightReel (targetDino.evoID, dino, cameraCtrl.transform.position, newCollected));

		// The target is the zoo position shifted left by the center's x. Subtracting -50 on z
		// pushes a defending dino 50 units further along z.
		center = targetZoo.transform.position - new Vector3(center.x, 0, (isDefendDino ? -50: 0));
		// This move runs alongside the fade-in without being awaited. The assignment after the
		// fade then snaps the dino to the exact center.
		StartCoroutine(AnimationManager.smoothMove(dino.transform, new Vector3(center.x, center.y, -9.65f), dino.transform.localScale, 0.4f, 0.3f));
		yield return StartCoroutine(cameraCtrl.fadeIn());
		dino.transform.position = center;

		dino.gameObject.AddComponent<SLGDino>().initialize();
		// The new dino fills the same slot, attacker or defender, that the old one came from.
		if (!isDefendDino) {
			targetZoo.dino = dino.GetComponent<Dino>();
		} else {
			targetZoo.defendDino = dino.GetComponent<Dino>();
		}

		for (int i = 0; i < evoItems.Count; ++i) {
			Destroy(evoItems[i].gameObject);
		}
		Destroy(targetDino.gameObject);
		Destroy(dino.GetComponent<GachaponDino>());
	}
}
