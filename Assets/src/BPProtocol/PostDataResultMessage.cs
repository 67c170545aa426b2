/*
 * Result carrying a PostList of PostInfo entries; MessageType is kPostDataResultMessage (wire
 * number 52) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class PostDataResultMessage : IEncodable, IMessage
	{
		public List<PostInfo> PostList { get; set; }

		public MessageType MessageType { get { return MessageType.kPostDataResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
