/*
 * Opens the house dialog window for this lab when the house is pressed.
 */
using UnityEngine;

public class DinoLab : UIGeneralHouse {

	void Start () {
		initialize (delegate {
			WindowManager.getRuntime().open("houseDialogs", this);
		});
	}
}
