/*
 * Relogin request with ID, Password and LastSessionKey strings; MessageType is
 * kUserReloginRequestMessage (wire number 75) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class UserReloginRequestMessage : IEncodable, IMessage
	{
		public string ID { get; set; }
		public string Password { get; set; }
		public string LastSessionKey { get; set; }

		public MessageType MessageType { get { return MessageType.kUserReloginRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
