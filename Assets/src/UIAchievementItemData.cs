using PelbeLor.Library;
using BPCore.Logic;

/// <summary>
/// An achievement as the side panel shows it: its table record, the player's progress towards
/// the record's goal, and whether the reward has been taken.
/// </summary>
public class UIAchievementItemData
{
	private AchievementData m_achievementData;
	private int m_currentProgress;

	public AchievementData AchievementData { get { return m_achievementData; } }
	public int CurrentProgress { get { return m_currentProgress; } }
	public int MaxProgress { get { return m_achievementData.count; } }
	public bool IsAlreadyCleared { get; set; }

	public void Initialize(AchievementData data)
	{
		m_achievementData = data;
		m_currentProgress = 0;
		IsAlreadyCleared = false;
	}

	/// <summary>
	/// Takes the server's progress; true when this update reaches the goal of an achievement whose
	/// reward is not taken yet (the moment to show the completion notice).
	/// </summary>
	public bool UpdateProgress(int progress, bool isCleared)
	{
		bool wasComplete = m_currentProgress >= MaxProgress;
		m_currentProgress = progress;
		IsAlreadyCleared = isCleared;
		return !wasComplete && !isCleared && m_currentProgress >= MaxProgress;
	}

	public string GetDescriptionString()
	{
		return string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(m_achievementData.description), MaxProgress);
	}
}
