/*
 * Profile request with Nickname, ProfileImage string and IsPrivate flag; MessageType is
 * kUserSetProfileRequestMessage (wire number 77) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class UserSetProfileRequestMessage : IEncodable, IMessage
	{
		public string Nickname { get; set; }
		public string ProfileImage { get; set; }
		public bool IsPrivate { get; set; }

		public MessageType MessageType { get { return MessageType.kUserSetProfileRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
