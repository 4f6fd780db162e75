using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The village's wind, on its weather controller: it keeps the bodies it blows on.
/// </summary>
public class Wind : MonoBehaviour
{
	public List<Rigidbody2D> targets = new List<Rigidbody2D>();

	public void registerWindTarget(Rigidbody2D target)
	{
		targets.Add(target);
	}
}
