/*
 * Shows the three reward tiers for a bonus or weekend stage. Each tier's icon and amount come from
 * the stage's reward data, and the overlay marks the tiers the player has already earned,
 * according to the star tier recorded in ClientDataManager.
 */
using System.Collections.Generic;
using BPProtocol;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

public class UIReward : UIBase
{
	private const int m_kRankCount = 3;

	[SerializeField]
	private UIRewardItem[] m_rewardItems;

	public override void Initialize()
	{
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(transform);
	}

	/// <summary>
	/// Only kBonus and kWeekend fill the dictionary; it must have reward entries keyed 1, 2 and 3,
	/// one per rank.
	/// </summary>
	public void setRewardInfo(int stageNum, PlayType pType = PlayType.kBonus)
	{
		Dictionary<int, BPCore.Logic.RewardData> rewardDatas = new Dictionary<int, BPCore.Logic.RewardData>();
		if (pType == PlayType.kBonus)
		{
			rewardDatas = TMonoSingleton<LogicDataManager>.Instance.BonusStageDataStorage.BonusStageDataDict[stageNum].rewardDatas;
		}
		else if (pType == PlayType.kWeekend)
		{
			rewardDatas = TMonoSingleton<WeekendStageManager>.Instance.WeekendMapData.rewardDatas;
		}

		// Clears every overlay before marking the earned tiers, so an earlier call leaves no stale
		// overlays.
		for (int i = 1; i <= m_kRankCount; i++)
		{
			m_rewardItems[i - 1].SetIcon(TMonoSingleton<SpriteManager>.Instance.GetRewardSprite(rewardDatas[i].RewardType, rewardDatas[i].RewardId, true));
			m_rewardItems[i - 1].SetText(rewardDatas[i].RewardAmount.ToString());
			m_rewardItems[i - 1].SetCompleteOverlay(false);
		}

		// Example: star tier 2 marks items 0 and 1 as complete and leaves item 2 open.
		int starTier = ClientDataManager.Instance.GetStarTier(pType, stageNum);
		for (int j = 0; j < starTier; j++)
		{
			m_rewardItems[j].SetCompleteOverlay(true);
		}
	}

	public override UIType GetUIType()
	{
		return UIType.kReward;
	}

	public override void Dispose()
	{
	}

	public override void Close()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only activates the object; the content comes from setRewardInfo.
	/// </summary>
	public override void Open()
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
	}

	public override bool OnBackPressed()
	{
		return false;
	}

	public void TestButton()
	{
		foreach (UIRewardItem rewardItem in m_rewardItems)
		{
			rewardItem.SetIcon(rewardItem.GetComponentInChildren<Image>().sprite);
		}
	}
}
