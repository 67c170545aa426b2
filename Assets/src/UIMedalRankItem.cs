using UnityEngine;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// One row of the medal rank list: a friend's row opens that friend's info popup when tapped; the
/// player's own row (no FriendInfo) does nothing.
/// </summary>
public class UIMedalRankItem : MonoBehaviour
{
	private FriendInfo m_friendInfo;

	public void SetFriendInfo(FriendInfo friendInfo)
	{
		m_friendInfo = friendInfo;
	}

	public void OnClickFriendInfo()
	{
		if (m_friendInfo == null)
		{
			return;
		}
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		// UIFriendInfo reads its friend when it opens.
		TMonoSingleton<UIManager>.Instance.GetUI<UIFriendInfo>(UIType.kFriendInfo).SetFriendInfo(m_friendInfo);
		TMonoSingleton<UIManager>.Instance.Open(UIType.kFriendInfo);
	}
}
