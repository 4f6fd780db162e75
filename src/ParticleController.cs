/*
 * Drives a particle system's play/pause state and lifetime from flags, and keeps the PVP particle
 * manager's list in step with live instances. Awake registers with the runtime manager and
 * OnDestroy unregisters. Update advances the timer only while playing and destroys the object once
 * destoryTime passes, unless UnlimiteTime is set.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    public bool particlePlay = true;
    public bool UnlimiteTime = true;
    public bool setOnSenceAbilityLayer;
    public float destoryTime;
    private float timer = 0;
    private PVPParticleManager particleManage;
    private ParticleSystem particle;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();	
        particleManage = PVPGameManager.getRuntime().pvpParticleManager;
        particleManage.addParticleInList(this);
    }

    void Start() {
        if (setOnSenceAbilityLayer)
        {
            // GameObject.Find returns null when no active object named AbilityLayer exists, and
            // reading .transform then throws.
            this.transform.parent = GameObject.Find("AbilityLayer").transform;
        }
    }

	void Update () {
        if (particlePlay) {
            timer += Time.deltaTime;
        }

        // Paused time is not counted, so with destoryTime 2 and a 1 s pause the object is
        // destroyed after about 3 s.
        if (timer > destoryTime && !UnlimiteTime) {
            Destroy(this.gameObject);
        }

        if (!particlePlay && particle.isPlaying) {
            particle.Pause();
        } else if (particlePlay && !particle.isPlaying) {
            particle.Play();
        }
	}

    void OnDestroy()
    {
        particleManage.removeParticleInList(this);
    }
}
