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

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// The rect, pivot and pixelsPerUnit arguments are ignored, whereas Unity uses them to
			// define the sprite.
			return new Sprite { texture = texture };
		}
	}

	public enum TextureFormat { RGB24 }

	public enum FilterMode { Point }

	public class Texture : Object
	{
		public FilterMode filterMode;
	}

	// A texture keeps its size and pixels; nothing is drawn.
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public int width { get; private set; }
		public int height { get; private set; }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }

		public void Apply() { }
	}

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
			// A missing asset is returned as a new placeholder here, whereas Unity's
			// Resources.Load returns null.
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
