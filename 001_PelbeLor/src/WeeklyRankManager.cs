using System;
using System.Collections.Generic;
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
	/// The 0-based place of a stage among the season's stages.
	/// </summary>
	public int GetStageIndex(int stageNum)
	{
		throw new NotImplementedException("#10");
	}
}
