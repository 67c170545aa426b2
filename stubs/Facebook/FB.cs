// Stands in for the Facebook SDK for Unity (Facebook.Unity): sign-in gives a local stand-in user,
// and Graph queries are answered locally from StreamingAssets/Facebook.txt (key=value lines:
// id=, name=, picture=<url>, friends=ID:Name,ID:Name, invitable=ID:Name,... for the friends who do not
// play yet). Shares, invites and app requests are recorded and logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
	public interface IGraphResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IAppInviteResult : IResult { }

	internal class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get; set; }

		internal static Result Of(object data)
		{
			string raw = JsonSerializer.Serialize(data);
			return new Result { RawResult = raw, ResultDictionary = MiniJSON.Json.Deserialize(raw) as Dictionary<string, object> };
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string TokenString { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>What the game shared or requested (for the host and tests to read).</summary>
		public static readonly List<string> Posted = new List<string>();

		static void post(string what)
		{
			Posted.Add(what);
			Debug.Log("Facebook: " + what);
		}

		static Dictionary<string, string> Settings()
		{
			var values = new Dictionary<string, string>();
			string file = Path.Combine(Application.streamingAssetsPath, "Facebook.txt");
			if (File.Exists(file))
				foreach (var line in File.ReadAllLines(file))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
				}
			return values;
		}

		static string Setting(string key, string defaultValue)
		{
			return Settings().TryGetValue(key, out var v) && v.Length > 0 ? v : defaultValue;
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string id = Setting("id", "100000000000001");
			AccessToken.CurrentAccessToken = new AccessToken { TokenString = "standin-token-" + id, UserId = id, Permissions = permissions.ToList() };
			callback?.Invoke(new Result { AccessToken = AccessToken.CurrentAccessToken, RawResult = "{}", ResultDictionary = new Dictionary<string, object>() });
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }

		static object Picture(string url) { return new { data = new { url = url, width = 77, height = 77 } }; }

		/// <summary>Answers /me, /me/friends, /me/invitable_friends and /{id}/picture locally.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			if (callback == null) return;
			if (!IsLoggedIn) { callback(new Result { Error = "Not logged in", RawResult = "" }); return; }
			// The method argument is ignored, so a POST or DELETE gets the same local answer as a
			// GET, whereas the real SDK sends the request to the Graph API with that method.
			string path = query.Split('?')[0];
			string pictureUrl = Setting("picture", "");
			object data;
			if (path == "/me")
				data = new { id = AccessToken.CurrentAccessToken.UserId, name = Setting("name", "Stand-in User") };
			else if (path == "/me/friends" || path == "/me/invitable_friends")
				data = new
				{
					data = Setting(path == "/me/friends" ? "friends" : "invitable", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
						.Select(f => f.Split(':')).Select(p => new { id = p[0].Trim(), name = p.Length > 1 ? p[1].Trim() : p[0].Trim(), picture = Picture(pictureUrl) }).ToArray()
				};
			else if (path.EndsWith("/picture"))
				data = Picture(pictureUrl);
			else { callback(new Result { Error = "Unsupported query " + query, RawResult = "" }); return; }
			callback(Result.Of(data));
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			// Completes at once with a post id and Cancelled false. In the real SDK a share dialog
			// opens first, and the user can cancel it.
			post("share " + contentURL + " " + contentTitle);
			callback?.Invoke(Result.Of(new { postId = "post" + Posted.Count }));
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			post("feed " + toId + " " + linkName + " " + linkDescription);
			callback?.Invoke(Result.Of(new { postId = "post" + Posted.Count }));
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			// filters, excludeIds, maxRecipients, data and title are ignored here, while the real
			// SDK passes them to the request dialog.
			post("request " + string.Join(",", to ?? new string[0]) + " " + message);
			callback?.Invoke(Result.Of(new { request = "req" + Posted.Count, to = to }));
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				post("invite " + appLinkUrl);
				callback?.Invoke(Result.Of(new { didComplete = true }));
			}
		}
	}
}
