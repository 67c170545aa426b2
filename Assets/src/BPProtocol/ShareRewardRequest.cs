/*
 * Request with a Stage, a PlatformMessageType and a PlatformUidList of strings; MessageType is
 * kShareRewardRequest (wire number 61) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class ShareRewardRequest : IEncodable, IMessage
	{
		public int Stage { get; set; }
		public PlatformMessageType PlatformMessageType { get; set; }
		public List<string> PlatformUidList { get; set; }

		public MessageType MessageType { get { return MessageType.kShareRewardRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
