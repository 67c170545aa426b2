using UnityEngine;

/// <summary>
/// A map's bonus stage icon; it plays its opening when the bonus stage unlocks.
/// </summary>
public class BonusStageIcon : MonoBehaviour
{
	[SerializeField]
	private Animator m_animator;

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
}
