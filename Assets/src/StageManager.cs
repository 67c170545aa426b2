using System.Collections.Generic;
using System.IO;
using BPProtocol;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The main stages and the stage being played: its play type and number, which the stage popup,
/// the game scene and the result popup read.
/// </summary>
public class StageManager : TMonoSingleton<StageManager>
{
	private const string m_kStageDataPath = "StageData/Editor/StageData";

	private List<StageSpec> m_stageSpecs = new List<StageSpec>();
	private PlayType m_currentStageType;
	private int m_currentStageNum;

	public PlayType CurrentStageType
	{
		get { return m_currentStageType; }
	}

	public int CurrentStageNum
	{
		get { return m_currentStageNum; }
	}

	public int TotalStages
	{
		get { return m_stageSpecs.Count; }
	}

	/// <summary>
	/// The number of stage maps on the world map.
	/// </summary>
	public int MapMaxIndex
	{
		get { return LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack.Count; }
	}

	/// <summary>
	/// Reads the main stages, unless the stage editor runs: it hands its own list over with
	/// SetStageSpecs.
	/// </summary>
	public override void Initialize()
	{
		if (EditorStageDataManager.Instance != null)
			return;

		LoadData(Resources.Load<TextAsset>(m_kStageDataPath));
	}

	public bool LoadData(TextAsset textAsset)
	{
		using (MemoryStream stream = new MemoryStream(textAsset.bytes))
		{
			ProtoBufClientData_Compiler serializer = new ProtoBufClientData_Compiler();
			ProtoBufClientData.StageSpecInfo info = (ProtoBufClientData.StageSpecInfo)serializer.Deserialize(stream, null, typeof(ProtoBufClientData.StageSpecInfo));
			m_stageSpecs = new List<StageSpec>();
			foreach (ProtoBufClientData.StageSpec data in info.Specs)
			{
				StageSpec stageSpec = new StageSpec(data);
				stageSpec.Initialize();
				m_stageSpecs.Add(stageSpec);
			}
		}
		return true;
	}

	public void SetStageSpecs(List<StageSpec> specs)
	{
		m_stageSpecs = specs;
	}

	public void SetCurrentStageNum(PlayType stageType, int stageNum)
	{
		m_currentStageType = stageType;
		m_currentStageNum = stageNum;
	}

	/// <summary>
	/// The main stage with that number; null after a warning when there is none.
	/// </summary>
	public StageSpec GetStageSpec(int stageNum)
	{
		StageSpec stageSpec = m_stageSpecs.Find(spec => spec.Number == stageNum);
		if (stageSpec == null)
		{
			Logger.LogWarning("stage Num : " + stageNum + " doesn't exists!", "#000000");
		}
		return stageSpec;
	}

	/// <summary>
	/// The title format of a play type; {0} takes the stage number (or the position in its list).
	/// </summary>
	public string GetPlayTypeString(PlayType stageType)
	{
		string key;
		switch (stageType)
		{
			case PlayType.kBonus:
				key = "common.stage.level.bonus";
				break;
			case PlayType.kEvent:
				key = "common.stage.level.event";
				break;
			case PlayType.kWeeklyRank:
				key = "common.stage.level.weeklyrank";
				break;
			case PlayType.kWeekend:
				key = "common.stage.level.weekend";
				break;
			default:
				key = "common.stage.level.normal";
				break;
		}
		return LogicDataManager.Instance.StringBagStorage.GetString(key);
	}

	/// <summary>
	/// The stars earned on the main stages that unlock the bonus stage bonusStageNum (its
	/// startStage to endStage); 0 for a number that is no bonus stage.
	/// </summary>
	public int GetStageMapStarTier(int bonusStageNum)
	{
		BPCore.Logic.BonusStageData bonusStageData;
		if (LogicDataManager.Instance.BonusStageDataStorage.BonusStageDataDict.TryGetValue(bonusStageNum, out bonusStageData) == false)
			return 0;

		int stars = 0;
		for (int stageNum = bonusStageData.startStage; stageNum <= bonusStageData.endStage; stageNum++)
		{
			stars += ClientDataManager.Instance.GetStarTier(PlayType.kNormal, stageNum);
		}
		return stars;
	}

	/// <summary>
	/// Whether the bonus stage is open: its stages have earned the stars it needs.
	/// </summary>
	public bool CheckBonusStageStarRate(int bonusStageNum)
	{
		BPCore.Logic.BonusStageData bonusStageData;
		if (LogicDataManager.Instance.BonusStageDataStorage.BonusStageDataDict.TryGetValue(bonusStageNum, out bonusStageData) == false)
			return false;

		return GetStageMapStarTier(bonusStageNum) >= bonusStageData.needStar;
	}
}
