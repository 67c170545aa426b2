using UnityEngine;
using BPProtocol;

/// <summary>
/// One row of the medal (star) rank list: a name, a star total and a picture; FriendInfo is null
/// for the player's own row.
/// </summary>
public class UIMedalRankData
{
	private string m_userName;
	private int m_starScore;
	private Texture2D m_texture;
	private FriendInfo m_friendInfo;

	public string UserName { get { return m_userName; } }
	public int StarScore { get { return m_starScore; } }
	public Texture2D Texture { get { return m_texture; } }
	public FriendInfo FriendInfo { get { return m_friendInfo; } }

	public UIMedalRankData(string userName, int starScore, Texture2D texture, FriendInfo friendInfo)
	{
		m_userName = userName;
		m_starScore = starScore;
		m_texture = texture;
		m_friendInfo = friendInfo;
	}
}
