// Stands in for UnityEngine.WWW and WWWForm: the request is carried out at once (real HTTP,
// blocking, or a file:// read) and reports done from the next frame on, as a request finished
// before the next frame would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		byte[] m_bytes = new byte[0];

		string m_folder;	// a file:// URL naming a folder (an unpacked asset bundle)
		AssetBundle m_bundle;

		readonly int m_startFrame = Time.frameCount;

		public WWW(string url) { Perform(url, null); }
		public WWW(string url, WWWForm form) { Perform(url, form); }

		/// <summary>Reads the bundle from the cache for this url and version, or downloads and caches it.</summary>
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return FromCache(url, hash.ToString()); }
		public static WWW LoadFromCacheOrDownload(string url, int version) { return FromCache(url, version.ToString()); }

		static WWW FromCache(string url, string version)
		{
			string cached = Caching.PathFor(url, version);
			if (File.Exists(cached)) return new WWW("file://" + cached);
			var www = new WWW(url);
			if (string.IsNullOrEmpty(www.error) && www.m_folder == null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(cached));
				File.WriteAllBytes(cached, www.m_bytes);
			}
			return www;
		}

		/// <summary>The downloaded bytes (or folder) as an asset bundle; null when the request failed.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!string.IsNullOrEmpty(error)) return null;
				if (m_bundle == null) m_bundle = m_folder != null ? AssetBundle.FromFolder(m_folder) : AssetBundle.FromBytes(m_bytes);
				return m_bundle;
			}
		}

		/// <summary>A texture of the downloaded image's size (PNG/JPEG header); null when the request failed.</summary>
		public Texture2D texture { get { return string.IsNullOrEmpty(error) ? Texture2D.FromImageBytes(m_bytes) : null; } }

		public string error { get; private set; }
		bool m_performed;
		public bool isDone { get { return m_performed && Time.frameCount > m_startFrame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return m_bytes; } }
		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}

		public override bool keepWaiting { get { return !isDone; } }

		void Perform(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					string path = Uri.UnescapeDataString(url.Substring("file://".Length));
					if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
					else if (Directory.Exists(path)) m_folder = path;
					else error = "Couldn't open file " + path;
				}
				else if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					var response = form == null ? s_http.GetAsync(url).GetAwaiter().GetResult()
						: s_http.PostAsync(url, form.Content()).GetAwaiter().GetResult();
					m_bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				else error = "Unsupported URL";
			}
			catch (Exception e)
			{
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			m_performed = true;
		}

		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		internal HttpContent Content() { return new FormUrlEncodedContent(m_fields); }
	}
}
