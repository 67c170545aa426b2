/*
 * Request naming posts as strings in PostList; MessageType is kPostReceiveRequestMessage (wire
 * number 53) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class PostReceiveRequestMessage : IEncodable, IMessage
	{
		public List<string> PostList { get; set; }

		public MessageType MessageType { get { return MessageType.kPostReceiveRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
