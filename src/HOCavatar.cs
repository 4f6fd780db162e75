/*
 * Opens the houseOfChiefs portal on press and registers the flag with the weather controller's
 * wind, if present, before the base setup runs.
 */
using UnityEngine;

public class HOCavatar : HouseOfChiefs {

	public UIGeneralHouse avatar;
	public Rigidbody2D flag;

	public override void initialize(TribalManager tribalManager) {
		avatar.initialize(delegate {
			WindowManager.getRuntime().open(WindowManager.Portal.houseOfChiefs);
		});

		// wind effect
		var wind = tribalManager.weatherCtrl.GetComponent<Wind>();
		if (wind != null) {
			wind.registerWindTarget(flag);
		}

		base.initialize(tribalManager);
	}

}
