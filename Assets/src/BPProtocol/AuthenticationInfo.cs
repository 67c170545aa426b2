namespace BPProtocol
{
	/// <summary>
	/// Authentication carried by a RequestPacket; Payload holds the encoded AuthenticationSessionInfo.
	/// </summary>
	public class AuthenticationInfo
	{
		public AuthenticaionType AuthType { get; set; }
		public byte[] Payload { get; set; }
	}
}
