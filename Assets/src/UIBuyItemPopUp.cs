using UnityEngine;
using UnityEngine.UI;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// The popup offering an item the player has run out of; closing it goes back to the screen that
/// opened it.
/// </summary>
public class UIBuyItemPopUp : UIPopupBase
{
	[SerializeField]
	private Animator m_animator;
	[SerializeField]
	private Image m_imageItem;

	private UIType m_returnUIType;

	public override void Initialize()
	{
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kBuyItemPopUp;
	}

	public override void Open()
	{
		base.Open();
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
	}

	public override void Close()
	{
		ClosePopUp(m_animator);
		TMonoSingleton<UIManager>.Instance.Open(m_returnUIType);
	}

	/// <summary>
	/// Shows the item and keeps the screen to go back to.
	/// </summary>
	public void SetItemInfo(RewardType rewardType, int itemId, UIType returnUIType)
	{
		m_returnUIType = returnUIType;
		m_imageItem.sprite = TMonoSingleton<SpriteManager>.Instance.GetRewardSprite(rewardType, itemId, true);
	}
}
