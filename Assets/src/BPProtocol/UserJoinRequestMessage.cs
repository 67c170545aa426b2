/*
 * Join request with six strings (Id, Password, DeviceID, Region, Version, TrackingLink) and a
 * DevicePlatformType Platform; MessageType is kUserJoinRequestMessage (wire number 71) and Encode
 * serializes the instance.
 */
namespace BPProtocol
{
	public class UserJoinRequestMessage : IEncodable, IMessage
	{
		public string Id { get; set; }
		public string Password { get; set; }
		public string DeviceID { get; set; }
		public string Region { get; set; }
		public string Version { get; set; }
		public string TrackingLink { get; set; }
		public DevicePlatformType Platform { get; set; }

		public MessageType MessageType { get { return MessageType.kUserJoinRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
