/*
 * Stands a cutscene's actors at four anchors around an origin, making and caching them by name,
 * then shows each line on the talk bubble until a pointer release. initialize must come first,
 * because it builds the anchors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays cutscenes: the actors stand at the anchors around the origin, and each line shows on
/// the talk bubble until the next tap.
/// </summary>
public class CutscenePlayer : MonoBehaviour
{
	public Dictionary<string, CutsceneActor> actors = new Dictionary<string, CutsceneActor>();
	public Transform[] positionAnchors;
	private CutsceneTalkBubble talkBubble;

	public void initialize(CutsceneTalkBubble talkBubble)
	{
		this.talkBubble = talkBubble;
		talkBubble.initialize(this);
		positionAnchors = new Transform[4];
		for (int i = 0; i < positionAnchors.Length; i++) {
			positionAnchors[i] = new GameObject("Anchor" + i).transform;
			positionAnchors[i].SetParent(transform, false);
			// The anchors sit at x = -3, -1, 1 and 3, all 2 below the origin.
			positionAnchors[i].localPosition = new Vector3(-3f + 2f * i, -2f, 0f);
		}
	}

	public IEnumerator play(Cutscene cutscene, Vector3 origin)
	{
		transform.position = origin;
		for (int i = 0; i < cutscene.actors.Count; i++) {
			CutsceneActor actor;
			if (!actors.TryGetValue(cutscene.actors[i], out actor)) {
				actor = new GameObject(cutscene.actors[i]).AddComponent<CutsceneActor>();
				actors[cutscene.actors[i]] = actor;
			}
			// A fifth actor wraps back to anchor 0 and shares it with the first.
			actor.transform.position = positionAnchors[i % positionAnchors.Length].position;
		}
		foreach (CutsceneLine line in cutscene.lines) {
			talkBubble.show(line);
			// The one-frame wait keeps the release that ended the previous line from also skipping
			// this one.
			yield return null;
			while (!Input.GetMouseButtonUp(0))
				yield return null;
		}
		talkBubble.hide();
	}
}
