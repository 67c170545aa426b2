namespace BPProtocol
{
	/// <summary>
	/// A packet the client posts to the server (RequestPacket).
	/// </summary>
	public interface IClientToServerPacket
	{
	}
}
