using System;
using System.Collections.Generic;

namespace BPProtocol
{
	public class LifeSendInfo
	{
		public DateTime LastSendTime { get; set; }
		public int SendCount { get; set; }
		// Starts empty: an empty list is not on the wire, and the client walks it without a null check.
		public List<LifeSendFriendInfo> LifeSendFriendInfos { get; set; } = new List<LifeSendFriendInfo>();
	}
}
