// Stand-in for the game's asset bundle server (not the real one): answers GET /bundles/<path>
// from the folder Assets/BundleFiles/. A folder there is one bundle, sent as a zip of its
// files (the asset bundle stand-in reads such an archive); a file is sent as it is. Also the web
// host of the event popup list: GET /eventpopup sends eventpopupdata_aos.xml from that folder.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

namespace PelbeLor.GameServer
{
	public static class BundleFiles
	{
		public const string UrlPrefix = "/bundles/";
		public const string EventPopupPath = "/eventpopup";
		const string m_kEventPopupFile = "eventpopupdata_aos.xml";

		/// <summary>
		/// The folder of the bundles, beside the network setting file's StreamingAssets folder.
		/// </summary>
		static string root()
		{
			string game = NetworkConfigFile.GameFolder();
			return game == null ? null : Path.Combine(game, "BundleFiles");
		}

		/// <summary>
		/// The bytes of the bundle (or file) at the URL path; null when there is none.
		/// </summary>
		public static byte[] Read(string urlPath)
		{
			string folder = root();
			string relative = Uri.UnescapeDataString(urlPath.Substring(UrlPrefix.Length)).Replace("..", string.Empty);
			if (folder == null || relative.Length == 0)
			{
				return null;
			}
			string path = Path.Combine(folder, relative);
			if (File.Exists(path))
			{
				return File.ReadAllBytes(path);
			}
			if (!Directory.Exists(path))
			{
				return null;
			}
			using (MemoryStream zip = new MemoryStream())
			{
				using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
				{
					foreach (string file in Directory.GetFiles(path))
					{
						using (Stream entry = archive.CreateEntry(Path.GetFileName(file)).Open())
						{
							byte[] bytes = File.ReadAllBytes(file);
							entry.Write(bytes, 0, bytes.Length);
						}
					}
				}
				return zip.ToArray();
			}
		}

		/// <summary>
		/// The event popup list; its banner paths name the setting's server address, sent as the
		/// address this server listens on (url).
		/// </summary>
		public static void ServeEventPopups(HttpListenerContext context, string url)
		{
			byte[] bytes = Read(UrlPrefix + m_kEventPopupFile);
			if (bytes != null)
			{
				bytes = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(bytes).Replace(NetworkConfigFile.RequestUrl(), url));
			}
			send(context, bytes);
		}

		public static void Serve(HttpListenerContext context)
		{
			send(context, Read(context.Request.Url.AbsolutePath));
		}

		static void send(HttpListenerContext context, byte[] bytes)
		{
			context.Response.StatusCode = bytes == null ? 404 : 200;
			bytes = bytes ?? new byte[0];
			context.Response.ContentType = "application/octet-stream";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.OutputStream.Close();
		}
	}
}
