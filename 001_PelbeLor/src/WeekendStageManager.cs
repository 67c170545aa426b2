using System.Collections.Generic;
using System.IO;
using UnityEngine;
using BPCore.Data;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// The weekend stage: the running weekend (its season, stage, end time and star-tier rewards)
/// and the weekend stages' specs from the downloaded stage data.
/// </summary>
public class WeekendStageManager : TMonoSingleton<WeekendStageManager>
{
	private const string m_kStageDataBundleName = "stagedata";
	private const string m_kStageDataAssetName = "WeekendStageData";

	private List<StageSpec> m_weekendStageSpecs = new List<StageSpec>();
	private WeekendMapData m_weekendMapData = null;

	/// <summary>
	/// The running weekend; null when none is set.
	/// </summary>
	public WeekendMapData WeekendMapData { get { return m_weekendMapData; } }

	/// <summary>
	/// True while a weekend is set and has not ended by server time.
	/// </summary>
	public bool IsWeekendTime
	{
		get { return m_weekendMapData != null && TimeUtility.ServerBaseUtcNow < m_weekendMapData.endTime; }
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
		return IsWeekendTime ? m_weekendMapData.SeasonID : 0;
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
