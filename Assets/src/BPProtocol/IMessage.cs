namespace BPProtocol
{
	/// <summary>
	/// A request or result message: its MessageType tells the peer which class its bytes decode into.
	/// </summary>
	public interface IMessage
	{
		MessageType MessageType { get; }
	}
}
