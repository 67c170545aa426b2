// Stands in for UnityEngine.Resources: TextAssets come from the files under <dataPath>/Resources
// (any extension); every other asset (prefab, sprite, material, ...) is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void Clear() { s_cache.Clear(); }

		static string FindFile(string path)
		{
			string full = Path.Combine(Application.dataPath, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(full);
			return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>
		/// Where no file matches, this stub gives a blank placeholder (null only when a TextAsset
		/// is asked for), unlike Unity, which gives null for a missing resource.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (s_cache.TryGetValue(key, out var cached) && cached) return cached;
			Object asset = null;
			string file = FindFile(path);
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && file != null)
				asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
			else if (type == typeof(TextAsset))
				return null;
			else if (type == typeof(Object) || type == typeof(GameObject))
				asset = new GameObject(name, true, true);
			else if (typeof(Component).IsAssignableFrom(type))
				asset = new GameObject(name, true, true).GetComponent(type);
			else if (!type.IsAbstract)
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
			}
			s_cache[key] = asset;
			return asset;
		}

		public static ResourceRequest LoadAsync(string path)
		{
			// Finished at once here, unlike Unity, whose request loads over later frames.
			return new ResourceRequest { m_asset = Load(path), m_isDone = true };
		}

		/// <summary>Of the loaded objects only the textures are kept track of: those made and not
		/// destroyed yet.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Texture { return Texture.s_loaded.Where(t => !t.m_destroyed).OfType<T>().ToArray(); }

		/// <summary>
		/// Nothing is freed in this stub.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_isDone = true }; }
	}

	/// <summary>Stands in for UnityEngine.TextAsset: the bytes of a Resources file and their text.</summary>
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public byte[] bytes { get { return m_bytes; } }

		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
	}
}
