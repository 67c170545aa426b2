/*
 * Carries FBID and AccessToken strings; Encode serializes them via Utility.ProtobufUtility, and
 * the class has no MessageType.
 */
namespace BPProtocol
{
	public class FacebookInfo : IEncodable
	{
		public string FBID { get; set; }
		public string AccessToken { get; set; }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
