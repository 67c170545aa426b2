namespace BPProtocol
{
	/// <summary>
	/// One message on its way: its MessageType and its own encoded bytes. Packets carry it so the peer
	/// knows which class to decode the Payload into.
	/// </summary>
	public class MessagePacket
	{
		public MessageType MessageType { get; set; }
		public byte[] Payload { get; set; }

		/// <summary>
		/// Wraps a message for a packet: its type and its encoded bytes.
		/// </summary>
		public static MessagePacket PackMessage<T>(T message)
			where T : IEncodable, IMessage
		{
			MessagePacket packet = new MessagePacket();
			packet.MessageType = message.MessageType;
			packet.Payload = message.Encode();
			return packet;
		}
	}
}
