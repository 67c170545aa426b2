using BPProtocol;

/// <summary>
/// One row of the mail list: the post it shows.
/// </summary>
public class UIMailData
{
	private PostInfo m_postInfo;

	public PostInfo PostInfo
	{
		get { return m_postInfo; }
	}

	public UIMailData(PostInfo postInfo)
	{
		m_postInfo = postInfo;
	}
}
