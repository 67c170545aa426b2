// Stand-in for the game's server (not the real server): listens on a loopback URL, takes the
// client's posted form (one field "data": Base64 of a RequestPacket), answers 200 with the Base64
// of a ResultPacket, and saves the users to the state file after each answered request.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using BPProtocol;

namespace PelbeLor.GameServer
{
	public class GameServer
	{
		public const string FieldName = "data";

		readonly string m_url;
		readonly string m_stateFile;
		readonly object m_lock = new object();
		/// <summary>Held while a request is served, so Stop waits for the answer in hand.</summary>
		readonly object m_serveLock = new object();
		GameState m_state;
		GameRules m_rules;
		HttpListener m_listener;
		Thread m_thread;

		public string Url { get { return m_url; } }
		public string StateFile { get { return m_stateFile; } }

		/// <summary>The default state file: pelbelor-server.json in the system temp folder.</summary>
		public static string DefaultStateFile { get { return Path.Combine(Path.GetTempPath(), "pelbelor-server.json"); } }

		/// <summary>
		/// url: where to listen (a loopback http URL); null takes RequestUrl from the client's
		/// NetworkConfig.txt. stateFile: null takes DefaultStateFile.
		/// </summary>
		public GameServer(string url, string stateFile)
		{
			m_url = url ?? NetworkConfigFile.RequestUrl();
			if (!m_url.EndsWith("/"))
			{
				m_url += "/";
			}
			Uri uri = new Uri(m_url);
			if (uri.Scheme != "http" || !uri.IsLoopback)
			{
				throw new ArgumentException("The stand-in server listens on a loopback http URL only: " + m_url);
			}
			m_stateFile = stateFile ?? DefaultStateFile;
		}

		/// <summary>Loads the state file (users only; no session survives) and starts listening.</summary>
		public void Start()
		{
			lock (m_lock)
			{
				m_state = GameState.Load(m_stateFile);
				m_rules = new GameRules(m_state);
			}
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(m_url);
			m_listener.Start();
			m_thread = new Thread(listen) { IsBackground = true, Name = "GameServer" };
			m_thread.Start();
		}

		/// <summary>Stops listening and frees the port at once; a Start may follow on the same URL.</summary>
		public void Stop()
		{
			HttpListener listener = m_listener;
			m_listener = null;
			if (listener == null)
			{
				return;
			}
			lock (m_serveLock)
			{
				listener.Abort();
			}
			if (m_thread != null && m_thread != Thread.CurrentThread)
			{
				m_thread.Join(5000);
			}
			m_thread = null;
		}

		void listen()
		{
			HttpListener listener = m_listener;
			while (listener != null && listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				lock (m_serveLock)
				{
					try
					{
						serve(context);
					}
					catch (Exception e)
					{
						Console.Error.WriteLine("GameServer: " + e.Message);
						try { reply(context, 500, e.Message); } catch (Exception) { }
					}
				}
			}
		}

		void serve(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			if (request.HttpMethod == "GET" && request.Url.AbsolutePath.StartsWith(BundleFiles.UrlPrefix))
			{
				BundleFiles.Serve(context);
				return;
			}
			if (request.HttpMethod == "GET" && request.Url.AbsolutePath == BundleFiles.EventPopupPath)
			{
				BundleFiles.ServeEventPopups(context, m_url);
				return;
			}
			if (request.HttpMethod != "POST")
			{
				reply(context, 405, "POST a form with one field \"" + FieldName + "\"");
				return;
			}
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.Latin1))
			{
				body = reader.ReadToEnd();
			}
			string data = FormField(request.ContentType, body, FieldName);
			if (data == null)
			{
				reply(context, 400, "No form field \"" + FieldName + "\"");
				return;
			}

			string answer;
			try
			{
				// A '+' sent unescaped in a urlencoded form arrives as a space; Base64 has no spaces.
				RequestPacket packet = GameRules.DecodePacket(Convert.FromBase64String(data.Trim().Replace(' ', '+')));
				lock (m_lock)
				{
					ResultPacket result = m_rules.Answer(packet, DateTime.UtcNow);
					if (result.ErrorType != RequestErrorType.kInvalidAuthKey && result.ErrorType != RequestErrorType.kKeyUserIDNotMatched)
					{
						m_state.Save(m_stateFile);
					}
					answer = Convert.ToBase64String(GameRules.EncodePacket(result));
				}
			}
			catch (Exception e) when (e is FormatException || e is NotSupportedException || e is ProtoBuf.ProtoException || e is EndOfStreamException)
			{
				reply(context, 400, e.Message);
				return;
			}
			reply(context, 200, answer);
		}

		static void reply(HttpListenerContext context, int status, string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.OutputStream.Close();
		}

		/// <summary>
		/// The value of one field of a posted form, multipart/form-data or
		/// application/x-www-form-urlencoded (also taken when there is no content type); null when
		/// the form has no such field.
		/// </summary>
		public static string FormField(string contentType, string body, string name)
		{
			contentType = contentType ?? string.Empty;
			if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				int at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
				if (at < 0)
				{
					return null;
				}
				string boundary = "--" + contentType.Substring(at + 9).Split(';')[0].Trim().Trim('"');
				foreach (string part in body.Split(boundary))
				{
					int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
					if (headerEnd < 0)
					{
						continue;
					}
					string headers = part.Substring(0, headerEnd);
					if (Regex.IsMatch(headers, "name=\"?" + Regex.Escape(name) + "(\"|;|\\s|$)", RegexOptions.IgnoreCase))
					{
						string value = part.Substring(headerEnd + 4);
						return value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
					}
				}
				return null;
			}
			foreach (string pair in body.Split('&'))
			{
				int at = pair.IndexOf('=');
				string key = at < 0 ? pair : pair.Substring(0, at);
				if (Uri.UnescapeDataString(key.Replace('+', ' ')) == name)
				{
					return at < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(at + 1).Replace('+', ' '));
				}
			}
			return null;
		}
	}
}
