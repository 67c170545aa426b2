/*
 * Result holding a list of FriendInfo records; MessageType is kPlatformFriendInfoResultMessage
 * (wire number 38) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class PlatformFriendInfoResultMessage : IEncodable, IMessage
	{
		public List<FriendInfo> FriendInfos { get; set; }

		public MessageType MessageType { get { return MessageType.kPlatformFriendInfoResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
