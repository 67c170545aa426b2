using System.Collections.Generic;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// The daily missions the server handed out, their progress, and the all-clear mission (every
/// daily mission's reward taken). What the server keeps is in ClientDataManager; this is for the UI.
/// </summary>
public class MissionManager : TMonoSingleton<MissionManager>
{
	private List<UIMissionItemData> m_missionItemDataList = new List<UIMissionItemData>();
	private UIMissionItemData m_allClearMission = new UIMissionItemData();

	public List<UIMissionItemData> MissionItemDataList { get { return m_missionItemDataList; } }

	/// <summary>
	/// Progress: the daily missions whose reward has been taken, of all of them. It has no reward
	/// of its own, so it counts as taken once they all are.
	/// </summary>
	public UIMissionItemData AllClearMission
	{
		get
		{
			m_allClearMission.MaxMissionProgress = m_missionItemDataList.Count;
			m_allClearMission.CurrentMissionProgress = m_missionItemDataList.FindAll(x => x.IsAlreadyCleared).Count;
			m_allClearMission.IsAlreadyCleared = m_allClearMission.CurrentMissionProgress >= m_allClearMission.MaxMissionProgress;
			return m_allClearMission;
		}
	}

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	public void ResetAll()
	{
		m_missionItemDataList.Clear();
		m_allClearMission = new UIMissionItemData();
	}

	/// <summary>
	/// Adds (or updates) a mission the server handed out; ids with no data are ignored.
	/// </summary>
	public void CreateMission(int id, int progressCount, bool isCleared)
	{
		MissionData data;
		if (!LogicDataManager.Instance.MissionDataStorage.MissionDataDict.TryGetValue(id, out data))
		{
			return;
		}
		UIMissionItemData item = m_missionItemDataList.Find(x => x.MissionData.ID == id);
		if (item == null)
		{
			item = new UIMissionItemData();
			item.Initialize(data);
			m_missionItemDataList.Add(item);
		}
		item.UpdateProgress(progressCount, isCleared);
	}

	public void UpdateProgress(int id, int progressCount, bool isCleared)
	{
		UIMissionItemData item = m_missionItemDataList.Find(x => x.MissionData.ID == id);
		if (item != null)
		{
			item.UpdateProgress(progressCount, isCleared);
		}
	}

	/// <summary>
	/// The mission's reward has been taken.
	/// </summary>
	public void ClearMission(int id)
	{
		UIMissionItemData item = m_missionItemDataList.Find(x => x.MissionData.ID == id);
		if (item != null)
		{
			item.IsAlreadyCleared = true;
		}
	}

	/// <summary>
	/// What a finished stage tells the server for the missions: the moves used and left and the
	/// skills used.
	/// </summary>
	public PlayLogInfo ReportProgressToServer(int inMove, int remainMove, int skillUse)
	{
		return new PlayLogInfo { InMove = inMove, RemainMove = remainMove, SkillUseCount = skillUse };
	}
}
