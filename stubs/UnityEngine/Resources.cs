// Stand-in for UnityEngine.Resources and the asset types: a TextAsset is read from a file under
// Resources/ beside the program; a missing prefab, sprite, texture or clip is a blank placeholder.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class AudioClip : Object { }

	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(TextAsset) || type == typeof(Object)) {
				foreach (string ext in new[] { ".json", ".txt", ".bytes", "" }) {
					string file = Path.Combine(folder, path + ext);
					if (File.Exists(file))
						return new TextAsset { name = name, text = File.ReadAllText(file) };
				}
				if (type == typeof(TextAsset))
					return null;
			}
			if (type == typeof(GameObject) || type == typeof(Object))
				return new GameObject(name, true, true, false);
			if (typeof(Component).IsAssignableFrom(type))
				return new GameObject(name, true, true, false).GetComponent(type);
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract) {
				var asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
				return asset;
			}
			return null;
		}
	}
}
