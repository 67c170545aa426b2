namespace BPProtocol
{
	/// <summary>
	/// A packet the server sends to the client (ResultPacket).
	/// </summary>
	public interface IPacket
	{
	}
}
