namespace BPProtocol
{
	/// <summary>
	/// The kind of a mail post: kUserBox is a post sent by a friend; 0 a post from the game.
	/// </summary>
	public enum PostType
	{
		kUserBox = 1
	}
}
