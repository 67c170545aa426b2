namespace BPProtocol
{
	/// <summary>
	/// The platform identity of the account; Payload holds the encoded platform data (FacebookInfo).
	/// </summary>
	public class PlatformInfo
	{
		public PlatformType PlatformType { get; set; }
		public byte[] Payload { get; set; }
	}
}
