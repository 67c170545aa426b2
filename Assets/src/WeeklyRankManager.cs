using System;
using System.Collections.Generic;
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// The weekly rank event: the ranked players of the running season and the season's stages.
/// </summary>
public class WeeklyRankManager : TMonoSingleton<WeeklyRankManager>
{
	private List<RankingUserInfo> m_rankingUserInfoList = new List<RankingUserInfo>();

	public void SetRankingUserInfoList(List<RankingUserInfo> rankingUserInfoList)
	{
		m_rankingUserInfoList = rankingUserInfoList;
	}

	/// <summary>
	/// The 0-based place of a stage among the stages of the season running by server time; -1
	/// when no season runs or the stage is not one of them.
	/// </summary>
	public int GetStageIndex(int stageNum)
	{
		RankingMapData season = TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow);
		return season == null ? -1 : season.stageList.IndexOf(stageNum);
	}
}
