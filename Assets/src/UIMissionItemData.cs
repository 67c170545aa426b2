using BPCore.Logic;

/// <summary>
/// One daily mission as the mission panel shows it: its data, the progress toward its count, and
/// whether its reward has been taken.
/// </summary>
public class UIMissionItemData
{
	private MissionData m_missionData;

	public MissionData MissionData { get { return m_missionData; } }
	public int CurrentMissionProgress { get; set; }
	public int MaxMissionProgress { get; set; }
	public bool IsAlreadyCleared { get; set; }

	public void Initialize(MissionData data)
	{
		m_missionData = data;
		MaxMissionProgress = data.count;
	}

	/// <summary>
	/// Takes the server's progress and whether the reward is taken; true when this update reaches
	/// the count of a mission whose reward is not taken yet.
	/// </summary>
	public bool UpdateProgress(int progress, bool isCleared)
	{
		bool wasComplete = CurrentMissionProgress >= MaxMissionProgress;
		CurrentMissionProgress = progress;
		IsAlreadyCleared = isCleared;
		return !wasComplete && !isCleared && CurrentMissionProgress >= MaxMissionProgress;
	}

	/// <summary>
	/// The all-clear mission has no table record: its own text counts the daily missions.
	/// </summary>
	public string GetDescriptionString()
	{
		string key = m_missionData == null ? "mission.description.allclear" : m_missionData.description;
		return string.Format(LogicDataManager.Instance.StringBagStorage.GetString(key), MaxMissionProgress);
	}
}
