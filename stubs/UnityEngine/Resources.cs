// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset, Sprite, Texture, AudioClip): files next to the game assembly.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// Prefabs (GameObject or a component of its root), text, and art named after an existing file; else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			bool any = type == typeof(Object);
			if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject template = Prefab.LoadTemplate(path);
				if (template != null)
					return any || type == typeof(GameObject) ? template : template.GetComponent(type);
			}
			string file = Path.Combine(Folder, path);
			string name = Path.GetFileName(path);
			if (any || type == typeof(TextAsset))
			{
				foreach (string extension in new[] { ".bytes", ".xml", ".txt" })
				{
					if (File.Exists(file + extension))
						return new TextAsset(File.ReadAllBytes(file + extension)) { name = name };
				}
			}
			// Sprite and Texture here hold only the name and no image data, unlike Unity, which
			// loads the picture.
			if ((any || type == typeof(Sprite)) && File.Exists(file + ".png"))
				return new Sprite { name = name };
			if ((any || type == typeof(Texture)) && File.Exists(file + ".png"))
				return new Texture { name = name };
			if ((any || type == typeof(AudioClip)) && File.Exists(file + ".wav"))
				return new AudioClip { name = name };
			return null;
		}

		/// <summary>
		/// Frees nothing here and is done at once, unlike Unity, which unloads unused assets
		/// asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public byte[] bytes { get { return m_Bytes; } }

		public string text { get { return new StreamReader(new MemoryStream(m_Bytes), true).ReadToEnd(); } }
	}

	public class Sprite : Object
	{
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}
}
