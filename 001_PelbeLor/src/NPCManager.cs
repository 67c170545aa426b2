using System;
using System.Collections.Generic;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// The NPC players that share the world map and the stage rankings with the player's friends.
/// An NPC is a FriendInfo without a platform id whose CurrentCharacter is its name.
/// </summary>
public class NPCManager : TMonoSingleton<NPCManager>
{
	private List<FriendInfo> m_npcList = new List<FriendInfo>();

	/// <summary>
	/// The NPCs of the maps the player has reached, as set by CheckStageMapIndex.
	/// </summary>
	public List<FriendInfo> GetNPCList()
	{
		return m_npcList;
	}

	/// <summary>
	/// Sets the NPC list for the map of the player's furthest playable stage.
	/// </summary>
	public void CheckStageMapIndex()
	{
		throw new NotImplementedException("#6");
	}

	/// <summary>
	/// The NPCs' scores on a stage, for the stage ranking; each score's UID is the NPC's name. An
	/// NPC holds a score on the stages it has cleared: the stage's one-star score.
	/// </summary>
	public List<ScoreInfo> GetCharacterScoreList(int stageNum)
	{
		List<ScoreInfo> scoreList = new List<ScoreInfo>();
		foreach (FriendInfo npc in m_npcList)
		{
			if (npc.LastClearStage >= stageNum)
			{
				scoreList.Add(new ScoreInfo { UID = npc.CurrentCharacter, Score = StageManager.Instance.GetStageSpec(stageNum).Star1Score });
			}
		}
		return scoreList;
	}
}
