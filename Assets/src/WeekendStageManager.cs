using System.Collections.Generic;
using System.IO;
using UnityEngine;
using BPCore.Data;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// The weekend stage: the running weekend season (its stage, end time and star-tier rewards, from
/// the weekend table by server time) and the weekend stages' specs from the downloaded stage data.
/// </summary>
public class WeekendStageManager : TMonoSingleton<WeekendStageManager>
{
	private const string m_kStageDataBundleName = "stagedata";
	private const string m_kStageDataAssetName = "WeekendStageData";

	private List<StageSpec> m_weekendStageSpecs = new List<StageSpec>();

	/// <summary>
	/// The weekend season running by server time; null when none runs.
	/// </summary>
	public WeekendMapData WeekendMapData
	{
		get { return TMonoSingleton<LogicDataManager>.Instance.WeekendMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow); }
	}

	/// <summary>
	/// True while a weekend season runs by server time.
	/// </summary>
	public bool IsWeekendTime
	{
		get { return WeekendMapData != null; }
	}

	public override void Initialize()
	{
		// The stage editor hands its own specs to the other stage managers; it has no weekend ones.
		if (StageEditorManager.Instance != null)
			return;

		TextAsset stageDataText = AssetBundleDownLoader.Instance.GetAsset<TextAsset>(m_kStageDataBundleName, m_kStageDataAssetName);
		if (stageDataText != null)
		{
			loadData(stageDataText);
		}
	}

	private void loadData(TextAsset textAsset)
	{
		using (MemoryStream stream = new MemoryStream(textAsset.bytes))
		{
			ProtoBufClientData_Compiler serializer = new ProtoBufClientData_Compiler();
			List<ProtoBufClientData.StageSpec> output = (List<ProtoBufClientData.StageSpec>)serializer.Deserialize(stream, null, typeof(List<ProtoBufClientData.StageSpec>));
			foreach (ProtoBufClientData.StageSpec data in output)
			{
				StageSpec stageSpec = new StageSpec(data);
				stageSpec.Initialize();
				m_weekendStageSpecs.Add(stageSpec);
			}
		}
	}

	/// <summary>
	/// The season of the running weekend, which keys the weekend's stage records; 0 when none runs.
	/// </summary>
	public int GetSeasonID()
	{
		WeekendMapData weekendMapData = WeekendMapData;
		return weekendMapData != null ? weekendMapData.SeasonID : 0;
	}

	public StageSpec GetStageSpec(int stageNum)
	{
		StageSpec stageSpec = m_weekendStageSpecs.Find(x => x.Number == stageNum);
		if (stageSpec == null)
		{
			Logger.LogWarning("stage Num : " + stageNum + " doesn't exists!", "#000000");
		}
		return stageSpec;
	}
}
