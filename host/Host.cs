// Does the engine's part: creates what the first scene holds, steps the player loop, and reads
// commands on standard input: tap <object path>, drag <from path> <to path>, wait <seconds>,
// dump, quit.
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	public static void Main()
	{
		firstScene();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0]) {
			case "tap": tap(argument); break;
			case "drag": drag(argument.Split(' ')); break;
			case "wait": PlayerLoop.run(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "dump": Console.Write(dump()); break;
			case "quit": PlayerLoop.quit(); return;
			case "": break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		PlayerLoop.quit();
	}

	// The first scene: the database manager, the main camera with its input and music, the
	// animation layer and the FPS readout.
	public static void firstScene()
	{
		new GameObject("DatabaseManager").AddComponent<DatabaseManager>();
		CameraControl.getRuntime().gameObject.AddComponent<BGMspeaker>();
		new GameObject("AnimationLayer").AddComponent<AnimationManager>();
		var hud = new GameObject("HUDFPS");
		hud.AddComponent<HUDFPS>().textDisplay = hud.AddComponent<TextMesh>();
	}

	// Presses and releases the pointer over the object, one frame each.
	public static bool tap(string path)
	{
		GameObject target = find(path);
		if (target == null)
			return false;
		tap(target);
		return true;
	}

	static GameObject find(string path)
	{
		GameObject target = GameObject.Find(path);
		if (target == null)
			Console.WriteLine("no active object at " + path);
		return target;
	}

	public static void tap(GameObject target)
	{
		tapAt(point(target));
	}

	// Where a finger touches the object: its collider's middle, or its position.
	static Vector3 point(GameObject target)
	{
		Collider2D collider = target.GetComponent<Collider2D>();
		return collider != null ? collider.bounds.center : target.transform.position;
	}

	// Presses on the first object, moves onto the second and lets go there.
	static void drag(string[] paths)
	{
		GameObject from = find(paths[0]), to = paths.Length > 1 ? find(paths[1]) : null;
		if (from != null && to != null)
			drag(point(from), point(to));
	}

	// Presses on one world point, moves the pointer away and onto another, and lets go there.
	public static void drag(Vector3 from, Vector3 to)
	{
		Camera cam = Camera.main;
		Input.setMouse(cam.WorldToScreenPoint(from), true);
		PlayerLoop.step();
		Input.setMouse(cam.WorldToScreenPoint(from + Vector3.right), true);
		PlayerLoop.step();
		Input.setMouse(cam.WorldToScreenPoint(to), true);
		PlayerLoop.run(0.2f);
		Input.setMouse(cam.WorldToScreenPoint(to), false);
		PlayerLoop.run(0.2f);
	}

	// Presses and releases the pointer over a world point.
	public static void tapAt(Vector3 world)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Input.setMouse(screen, true);
		PlayerLoop.step();
		Input.setMouse(screen, false);
		PlayerLoop.step();
	}

	// The scene tree with active flags and the text of every label: the screen as text.
	public static string dump()
	{
		var text = new StringBuilder();
		foreach (GameObject root in PlayerLoop.rootObjects())
			dump(root.transform, 0, text);
		return text.ToString();
	}

	static void dump(Transform t, int depth, StringBuilder text)
	{
		text.Append(' ', depth * 2).Append(t.name);
		if (!t.gameObject.activeSelf)
			text.Append(" [inactive]");
		foreach (Component c in t.gameObject.GetComponents<Component>())
			if (c is Renderer r && !r.enabled)
				text.Append(" [hidden]");
			else if (c.GetType().GetProperty("text") is PropertyInfo p && p.PropertyType == typeof(string))
				text.Append(" \"").Append(p.GetValue(c)).Append('"');
		text.Append('\n');
		foreach (Transform child in t)
			dump(child, depth + 1, text);
	}
}
