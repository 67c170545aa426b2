namespace BPProtocol
{
	/// <summary>
	/// Something that turns itself into bytes for the wire, through ProtobufUtility.
	/// </summary>
	public interface IEncodable
	{
		byte[] Encode();
	}
}
