// Stand-in for the game's server (not the real server): every user the stand-in knows, with the
// look-ups the requests need, saved to and loaded from the state file (JSON).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace PelbeLor.GameServer
{
	public class GameState
	{
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { WriteIndented = true };

		public List<UserState> Users { get; set; } = new List<UserState>();

		public UserState FindById(string id)
		{
			return id == null ? null : Users.Find(x => x.Id == id);
		}

		public UserState FindByUid(string uid)
		{
			return uid == null ? null : Users.Find(x => x.UID == uid);
		}

		public UserState FindByFacebookId(string facebookId)
		{
			return facebookId == null ? null : Users.Find(x => x.FacebookId == facebookId);
		}

		/// <summary>
		/// The state in the file, or an empty state when the file does not exist.
		/// </summary>
		public static GameState Load(string path)
		{
			if (!File.Exists(path))
			{
				return new GameState();
			}
			return JsonSerializer.Deserialize<GameState>(File.ReadAllText(path), s_options) ?? new GameState();
		}

		/// <summary>
		/// Writes a temporary file beside the state file and moves it over, so a stop half way never
		/// leaves a broken state file.
		/// </summary>
		public void Save(string path)
		{
			string folder = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(folder);
			string temp = path + ".tmp";
			File.WriteAllText(temp, JsonSerializer.Serialize(this, s_options));
			File.Move(temp, path, true);
		}
	}
}
