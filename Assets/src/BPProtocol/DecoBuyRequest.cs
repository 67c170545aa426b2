/*
 * A request naming one DecoID, typed kDecoBuyRequest; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class DecoBuyRequest : IEncodable, IMessage
	{
		public int DecoID { get; set; }

		public MessageType MessageType { get { return MessageType.kDecoBuyRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
