/*
 * Holds an inspector-assigned event listener and an array of anchor transforms.
 */
using UnityEngine;

public class Backdoor : MonoBehaviour {
	
	public UIEventListener eventListener;
	public Transform[] anchors;

}
