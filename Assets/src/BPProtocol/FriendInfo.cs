using System.Collections.Generic;

namespace BPProtocol
{
	public class FriendInfo
	{
		public string UID { get; set; }
		public string PlatformUID { get; set; }
		public int LastClearStage { get; set; }
		public string CurrentCharacter { get; set; }
		// Starts empty: an empty list is not on the wire, and the client walks it without a null check.
		public List<CharacterInfo> CharacterInfos { get; set; } = new List<CharacterInfo>();
		public int StarScore { get; set; }
	}
}
