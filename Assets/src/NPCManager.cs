using System;
using System.Collections.Generic;
using BPProtocol;
using BPCore.Logic;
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
		// An NPC stands on the stage after its last cleared one, so it shows when that stage is
		// on the player's map or one below.
		int mapIndex = StageMapManager.Instance.GetStageMapIndex(ClientDataManager.Instance.MaxPlayAbleStage)[0];
		int mapMaxStageNum = StageMapManager.Instance.GetMapMaxStageNum(mapIndex);

		m_npcList.Clear();
		foreach (NPCData data in LogicDataManager.Instance.NPCDataStorage.NPCDataDict.Values)
		{
			if (data.lastClearStage < mapMaxStageNum)
			{
				FriendInfo info = new FriendInfo();
				info.UID = "NPC";
				info.CurrentCharacter = data.name;
				info.LastClearStage = data.lastClearStage;
				info.CharacterInfos.Add(new CharacterInfo { UID = data.name, DataID = data.characterID });
				m_npcList.Add(info);
			}
		}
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
