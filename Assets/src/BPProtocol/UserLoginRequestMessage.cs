/*
 * Login request with string ID, Password, DeviceID, Region and Version, an ItemUse list, a
 * DevicePlatformType Platform and a PlatformInfo; MessageType is kUserLoginRequestMessage (wire
 * number 73) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class UserLoginRequestMessage : IEncodable, IMessage
	{
		public string ID { get; set; }
		public string Password { get; set; }
		public string DeviceID { get; set; }
		public string Region { get; set; }
		public string Version { get; set; }
		public List<ItemInfo> ItemUse { get; set; }
		public DevicePlatformType Platform { get; set; }
		public PlatformInfo PlatformInfo { get; set; }

		public MessageType MessageType { get { return MessageType.kUserLoginRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
