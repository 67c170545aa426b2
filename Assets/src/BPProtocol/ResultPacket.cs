namespace BPProtocol
{
	/// <summary>
	/// What the server answers: an error code, the packed result message (present on success, also for
	/// results without fields) and mission/achievement progress the request caused.
	/// </summary>
	public class ResultPacket : IPacket
	{
		public RequestErrorType ErrorType { get; set; }
		public UserUpdateInfo UpdateInfo { get; set; }
		public MessagePacket ResultMessage { get; set; }
	}
}
