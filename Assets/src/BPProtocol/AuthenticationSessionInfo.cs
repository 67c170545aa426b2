namespace BPProtocol
{
	/// <summary>
	/// The session a request belongs to. RequestNum grows with every packet the client builds.
	/// </summary>
	public class AuthenticationSessionInfo : IEncodable
	{
		public string UID { get; set; }
		public string SessionKey { get; set; }
		public int RequestNum { get; set; }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
