// Stands in for Unity asset bundles (AssetBundle, AssetBundleRequest, AssetBundleManifest,
// Hash128, Caching). A bundle is a zip archive (or, for a file:// URL, a folder) of files named
// after their assets: a TextAsset reads its entry; other assets are blank placeholders named after
// the asset. The manifest is the text entry "AssetBundleManifest" with "name hash" lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> m_entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		internal static AssetBundle FromBytes(byte[] bytes)
		{
			var b = new AssetBundle();
			if (bytes.Length > 4 && bytes[0] == 'P' && bytes[1] == 'K')
				using (var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
					foreach (var e in zip.Entries.Where(e => e.Name.Length > 0))
						using (var s = e.Open())
						{
							var ms = new MemoryStream();
							s.CopyTo(ms);
							b.m_entries[Path.GetFileNameWithoutExtension(e.Name)] = ms.ToArray();
						}
			return b;
		}

		internal static AssetBundle FromFolder(string dir)
		{
			var b = new AssetBundle();
			foreach (var f in Directory.GetFiles(dir)) b.m_entries[Path.GetFileNameWithoutExtension(f)] = File.ReadAllBytes(f);
			return b;
		}

		internal byte[] Entry(string name) { return m_entries.TryGetValue(Path.GetFileNameWithoutExtension(name), out var e) ? e : null; }

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

		Object LoadAsset(string name, Type type)
		{
			var bytes = Entry(name);
			if (type == typeof(AssetBundleManifest))
				return bytes == null ? null : new AssetBundleManifest(new TextAsset(bytes).text) { name = name };
			if (type.IsAssignableFrom(typeof(TextAsset)) && bytes != null) return new TextAsset(bytes) { name = name };
			if (type == typeof(TextAsset) || type.IsAbstract && type != typeof(Object)) return null;
			// An asset with no entry still comes back as a blank object named after it (only text
			// assets give null), while Unity returns null for an asset the bundle lacks.
			if (type == typeof(Object) || type == typeof(GameObject)) return new GameObject(name, true, true);
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync<Object>(name); }
		/// <summary>
		/// Unlike Unity, the request is already finished and its asset loaded before it is
		/// returned.
		/// </summary>
		public AssetBundleRequest LoadAssetAsync<T>(string name) { return new AssetBundleRequest { m_asset = LoadAsset(name, typeof(T)), m_isDone = true }; }

		/// <summary>
		/// The argument is ignored, so assets already loaded are never destroyed, which Unity does
		/// when it is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	public sealed class AssetBundleManifest : Object
	{
		readonly Dictionary<string, Hash128> m_hashes = new Dictionary<string, Hash128>();

		internal AssetBundleManifest(string text)
		{
			foreach (var line in text.Split('\n'))
			{
				var p = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (p.Length >= 1) m_hashes[p[0]] = new Hash128(p.Length > 1 ? p[1] : "0");
			}
		}

		public string[] GetAllAssetBundles() { return m_hashes.Keys.ToArray(); }
		public Hash128 GetAssetBundleHash(string assetBundleName) { return m_hashes.TryGetValue(assetBundleName, out var h) ? h : default(Hash128); }
	}

	public struct Hash128
	{
		readonly string m_text;
		internal Hash128(string text) { m_text = text; }
		public override string ToString() { return m_text ?? "00000000000000000000000000000000"; }
	}

	/// <summary>The bundle cache: files under persistentDataPath/BundleCache, one per url+version.</summary>
	public static class Caching
	{
		internal static string PathFor(string url, string version)
		{
			string key = Convert.ToBase64String(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(url + "#" + version))).Replace('/', '_').Replace('+', '-');
			return Path.Combine(Application.persistentDataPath, "BundleCache", key);
		}

		public static bool IsVersionCached(string url, Hash128 hash) { return File.Exists(PathFor(url, hash.ToString())); }
	}
}
