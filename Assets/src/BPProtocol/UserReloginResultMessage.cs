/*
 * Result returning a SessionKey string; MessageType is kUserReloginResultMessage (wire number 76)
 * and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class UserReloginResultMessage : IEncodable, IMessage
	{
		public string SessionKey { get; set; }

		public MessageType MessageType { get { return MessageType.kUserReloginResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
