/*
 * Request pairing a PlatformInfo with a FriendList of strings; MessageType is
 * kPlatformFriendInfoRequestMessage (wire number 37) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class PlatformFriendInfoRequestMessage : IEncodable, IMessage
	{
		public PlatformInfo PlatformInfo { get; set; }
		public List<string> FriendList { get; set; }

		public MessageType MessageType { get { return MessageType.kPlatformFriendInfoRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
