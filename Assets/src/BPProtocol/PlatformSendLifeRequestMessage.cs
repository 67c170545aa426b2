/*
 * Request with a FriendList of strings plus a PlatformInfo; MessageType is
 * kPlatformSendLifeRequestMessage (wire number 43) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class PlatformSendLifeRequestMessage : IEncodable, IMessage
	{
		public List<string> FriendList { get; set; }
		public PlatformInfo PlatformInfo { get; set; }

		public MessageType MessageType { get { return MessageType.kPlatformSendLifeRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
