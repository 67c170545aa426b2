using UnityEngine;
using BPProtocol;

/// <summary>
/// A map's bonus stage icon: open once the map's stages have earned the stars the bonus stage
/// needs, when it plays its opening; tapping an open one opens the bonus stage's popup.
/// </summary>
public class BonusStageIcon : MonoBehaviour
{
	[SerializeField]
	private Animator m_animator;

	private int m_bonusStageNum;

	public bool IsOpen
	{
		get { return StageManager.Instance.CheckBonusStageStarRate(m_bonusStageNum); }
	}

	/// <summary>
	/// Shows the bonus stage bonusStageNum (the map's number, from 1) open or closed.
	/// </summary>
	public void SetBonusStageIcon(int bonusStageNum)
	{
		m_bonusStageNum = bonusStageNum;
		gameObject.name = "Bonus" + bonusStageNum;
		m_animator.Play(IsOpen ? AnimatorHash.Open : AnimatorHash.Close);
	}

	/// <summary>
	/// Shows the icon closed, as it was before the unlock, ready for the opening.
	/// </summary>
	public void PrePlaySetting()
	{
		m_animator.Play(AnimatorHash.Close);
	}

	public void PlayOpenBonusAnimation()
	{
		m_animator.Play(AnimatorHash.Open);
	}

	public void OnClick()
	{
		if (!IsOpen)
		{
			return;
		}
		StageMapManager.Instance.OpenStagePopup(m_bonusStageNum, PlayType.kBonus);
	}
}
