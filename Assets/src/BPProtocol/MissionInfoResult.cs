using System;
using System.Collections.Generic;

namespace BPProtocol
{
	public class MissionInfoResult : IEncodable, IMessage
	{
		// Starts empty: an empty list is not on the wire, and the client walks it without a null check.
		public List<MissionInfo> MissionInfoList { get; set; } = new List<MissionInfo>();
		public DateTime MissionExpireTime { get; set; }

		public MessageType MessageType { get { return MessageType.kMissionInfoResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
