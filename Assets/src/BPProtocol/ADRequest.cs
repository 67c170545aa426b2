/*
 * A request carrying an ADType, typed kADRequest; Encode serializes the object through
 * Utility.ProtobufUtility.Serialize.
 */
namespace BPProtocol
{
	public class ADRequest : IEncodable, IMessage
	{
		public ADType adType { get; set; }

		public MessageType MessageType { get { return MessageType.kADRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
