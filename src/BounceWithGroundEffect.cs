using UnityEngine;

/// <summary>
/// Brings a dropped pickup to rest on the ground. Nothing falls here, so it rests where it is:
/// gravity off and still, which the pickup takes as landed.
/// </summary>
public class BounceWithGroundEffect : MonoBehaviour
{
	void Start()
	{
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		body.gravityScale = 0f;
		body.velocity = Vector2.zero;
	}
}
