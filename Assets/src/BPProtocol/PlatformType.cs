namespace BPProtocol
{
	/// <summary>
	/// The account's platform: a guest account (ELBEREX) or a Facebook link.
	/// </summary>
	public enum PlatformType
	{
		Guest = 0,
		ELBEREX = Guest,
		Facebook = 1,
		FACEBOOK = Facebook
	}
}
