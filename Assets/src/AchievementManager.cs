/*
 * Keeps the client-side achievement entries used for UI display, each built from the static
 * achievement table in LogicDataManager. Entries live both in a list, which keeps display order,
 * and in a dictionary keyed by achievement ID, which is used for lookup; adds and removes touch
 * both together. CreateAchievement must run for an ID before UpdateProgress or ClearAchievement
 * can affect it, because both ignore IDs not yet in the dictionary. A completed update raises an
 * in-game notice. Each progress update for a known entry is also reported to the platform game
 * center.
 */
using System.Collections.Generic;
using PelbeLor.Library;
using BPCore.Logic;
using BPCore.Data;
using UnityEngine;

/// <summary>
/// UI관련, 서버 저장용 데이터는 ClientDataManager로
/// </summary>
public class AchievementManager : TMonoSingleton<AchievementManager>
{
	/// <summary>
	/// Holds the same objects as the dictionary, in the order CreateAchievement first saw each ID.
	/// </summary>
	private List<UIAchievementItemData> m_uiAchievementItemDataList = new List<UIAchievementItemData>();
	private Dictionary<int, UIAchievementItemData> m_uiAchievementItemDataDict = new Dictionary<int, UIAchievementItemData>();

    public List<UIAchievementItemData> AchievementItemDataList { get { return m_uiAchievementItemDataList; } }
    public Dictionary<int, UIAchievementItemData> AchievementItemDataDict { get { return m_uiAchievementItemDataDict; } }

    public override void Destroy()
	{
	}

	public override void Initialize()
	{
	}

	public void ResetAll()
	{
		m_uiAchievementItemDataList.Clear();
		m_uiAchievementItemDataDict.Clear();
	}

	/// <summary>
	/// IDs missing from the static table are ignored. A known ID gets one entry on its first call,
	/// and later calls reuse that entry and only update its progress, so calling twice never adds a
	/// duplicate.
	/// </summary>
	public void CreateAchievement(int id, int progressCount, bool isCleared)
	{
		AchievementData data = null;
		if (LogicDataManager.Instance.AchievementDataStorage.AchievementDataDict.TryGetValue(id, out data) == true)
		{
			UIAchievementItemData uiData;
			if (m_uiAchievementItemDataDict.TryGetValue(id, out uiData) == false)
			{
				uiData = new UIAchievementItemData();
				uiData.Initialize(data);
				m_uiAchievementItemDataDict.Add(data.ID, uiData);
				m_uiAchievementItemDataList.Add(uiData);
			}
			m_uiAchievementItemDataDict[id].UpdateProgress(progressCount, isCleared);
		}
	}

	public void UpdateProgress(int id, int progressValue, bool isCleared)
	{
		UIAchievementItemData data;
		if (m_uiAchievementItemDataDict.TryGetValue(id, out data))
		{
			// A true result from the entry's UpdateProgress triggers the completion notice. The
			// icon sprite stays null if its key is not in the mission sprite dictionary.
			if (data.UpdateProgress(progressValue, isCleared) == true)
			{
				Sprite sprite;
				SpriteManager.Instance.MissionSpriteDict.TryGetValue(data.AchievementData.icon,out sprite);

                string descriptionString = data.GetDescriptionString();
                NoticeManager.Instance.CreateNotice(NoticeType.Achievement, id, sprite, LogicDataManager.Instance.StringBagStorage.GetString("common.notice.achievementcomplete"), descriptionString);
			}
            // Runs for every known ID, whether or not the notice fired.
            updateGameCenterAchievement(data.AchievementData, data.CurrentProgress, data.MaxProgress);
		}
	}

    void updateGameCenterAchievement(AchievementData data, int current, int total)
    {
        string key = data.achievementGoogleID;
        // Achievements without a configured key are not reported.
        if (string.IsNullOrEmpty(key) == false)
        {
            // Gives a percentage on a 0 to 100 scale, so 3 of 4 gives 75.0.
            double progress = (double)current / (double)total * 100;
            GameCenterManager.Instance.ReportAchievement(key, progress, (bool r) => 
           {
           
           });
        }
    }

    public void ClearAchievement(int id)
	{
		UIAchievementItemData data;
		if (m_uiAchievementItemDataDict.TryGetValue(id, out data))
		{
			// Only sets the flag and leaves progress and notices untouched. Unknown IDs are
			// ignored.
			data.IsAlreadyCleared = true;
		}
	}

	public void RemoveAchievement(int id)
	{
		// The entry leaves the list and the dictionary together.
		m_uiAchievementItemDataList.RemoveAll(x => x.AchievementData.ID == id);
		m_uiAchievementItemDataDict.Remove(id);
	}
}
