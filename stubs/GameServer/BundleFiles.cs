// Stand-in for the game's asset bundle server (not the real one): answers GET /bundles/<path>
// from the folder 001_PelbeLor/BundleFiles/. A folder there is one bundle, sent as a zip of its
// files (the asset bundle stand-in reads such an archive); a file is sent as it is.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;

namespace PelbeLor.GameServer
{
	public static class BundleFiles
	{
		public const string UrlPrefix = "/bundles/";

		/// <summary>
		/// The folder of the bundles, beside the network setting file's StreamingAssets folder.
		/// </summary>
		static string root()
		{
			string config = NetworkConfigFile.Find();
			return config == null ? null : Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(config)), "BundleFiles");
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

		public static void Serve(HttpListenerContext context)
		{
			byte[] bytes = Read(context.Request.Url.AbsolutePath);
			context.Response.StatusCode = bytes == null ? 404 : 200;
			bytes = bytes ?? new byte[0];
			context.Response.ContentType = "application/octet-stream";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.OutputStream.Close();
		}
	}
}
