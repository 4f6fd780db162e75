/*
 * Spawns a click glow and a battle item effect at this object's position, gives the effect its hit
 * target, and parents both here; makeEvent runs directly or once whenever test is set.
 */
using UnityEngine;

public class BattleItemEffectStartMaker : MonoBehaviour {

    public Transform battleItemEffect;
    public Transform clickGlow;
    public Sprite itemButtonIcon;
    public Transform hitTarget;

    public bool test;

    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (test)
        {
            makeEvent();
            // Cleared right away so one set of the flag fires exactly one event rather than one
            // per frame.
            test = false;
        }
	}

    public void setIcon(Sprite icon)
    {
        itemButtonIcon = icon;
    }

    public void makeEvent()
    {
        // The glow is offset -0.03 on z so it sits slightly apart from the effect spawned at the
        // same x and y.
        Transform glow = Instantiate(clickGlow, this.transform.position + new Vector3(0, 0, -0.03f), Quaternion.identity);
        Transform effect = Instantiate(battleItemEffect, this.transform.position, Quaternion.identity);
        // The battleItemEffect prefab must carry a BattleItemCreatEffect component; otherwise
        // GetComponent returns null and this call throws.
        effect.GetComponent<BattleItemCreatEffect>().setHitTarget(hitTarget);
        glow.parent = this.transform;
        effect.parent = this.transform;
    }
}
