namespace BPProtocol
{
	/// <summary>
	/// What the client posts: the packed request message, the session authentication (absent before
	/// login) and the device's identity.
	/// </summary>
	public class RequestPacket : IEncodable, IClientToServerPacket
	{
		public AuthenticationInfo AuthInfo { get; set; }
		public MessagePacket RequestMessage { get; set; }
		public string DeviceID { get; set; }
		public string Region { get; set; }
		public string Version { get; set; }
		public DevicePlatformType Platform { get; set; }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
