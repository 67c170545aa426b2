/*
 * Keeps the event stage specs and tracks which event map is active now. Initialize fills the spec
 * list from a protobuf-serialized text asset, except when a stage editor instance exists;
 * SetStageSpecs can replace the list. UpdateCurrentEventStageNewData picks the map whose time
 * window contains server UTC now. The index and reward-sprite queries read that choice and return
 * -1 or null when no map is active. SetStageClearReward stores a reward character ID that
 * GetStageClearRewardCharacterID hands out once.
 */
using System.Collections.Generic;
using System.IO;
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;
using UnityEngine;


public class EventStageManager : TMonoSingleton<EventStageManager>
{
    private EventMapData m_currentEventMapData;

    private List<StageSpec> m_eventStageSpecs = new List<StageSpec>();
    public TextAsset m_stageDataTextAsset;
    private int m_rewardCharacterID = -1;

    public EventMapData CurrentEventMapData
    {
        get { return m_currentEventMapData; } 
    }

    public List<StageSpec> EventStageSpecs
    {
        get { return m_eventStageSpecs; }
    }

    /// <summary>
    /// Appends to the existing list without clearing it, so loading twice duplicates specs. Each
    /// proto spec is wrapped and initialized before it is added. It returns true whenever it
    /// finishes; a deserialization failure throws instead.
    /// </summary>
    public bool LoadData(TextAsset textAsset)
    {
        using (MemoryStream memoryStream = new MemoryStream(textAsset.bytes))
        {
            ProtoBufClientData_Compiler serializer = new ProtoBufClientData_Compiler();
            List<ProtoBufClientData.StageSpec> protoStageSpecList =
                (List<ProtoBufClientData.StageSpec>)serializer.Deserialize(memoryStream, null,
                    typeof(List<ProtoBufClientData.StageSpec>));
            var enumerator = protoStageSpecList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var stageSpec = new StageSpec(enumerator.Current);
                stageSpec.Initialize();
                m_eventStageSpecs.Add(stageSpec);
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the first spec whose Number matches, or null after logging a warning.
    /// </summary>
    public StageSpec GetStageSpec(int stageNum)
    {
        StageSpec targetStageSpec = m_eventStageSpecs.Find((StageSpec spec) => { return (spec.Number == stageNum); });
        if (targetStageSpec == null)
        {
            Logger.LogWarning("stage Num : " + stageNum + " doesn't exists!", "#000000");
        }

        return targetStageSpec;
    }

    /// <summary>
    /// Loading is skipped while a stage editor instance exists, which leaves the list as
    /// SetStageSpecs set it. The asset is fetched from the bundle only when none was assigned.
    /// </summary>
    public override void Initialize()
    {
        if (StageEditorManager.Instance != null)
            return;

        if (m_stageDataTextAsset == null)
        {
            //한번만
            m_stageDataTextAsset = AssetBundleDownLoader.Instance.GetAsset<TextAsset>("stagedata", "EventStageData");
        }
        LoadData(m_stageDataTextAsset);
    }

    public override void Destroy()
    {
    }

    /// <summary>
    /// Stores the caller's list itself, so later changes on either side are shared.
    /// </summary>
    public void SetStageSpecs(List<StageSpec> specs)
    {
        m_eventStageSpecs = specs;
    }

    /// <summary>
    /// Picks the first map in dictionary order whose window holds now, with the start inclusive and
    /// the end exclusive. For example, an event ending at 12:00 is no longer active at 12:00.
    /// Last-cleared progress resets only when the chosen map differs from the previous reference.
    /// When no map matches, the choice becomes null without a reset.
    /// </summary>
    public void UpdateCurrentEventStageNewData()
    {
        var backUpCurrnetMapData = m_currentEventMapData;

        foreach (var eventMapData in LogicDataManager.Instance.EventMapDataStorage.EventMapStageNewDataDict)
        {
            var startDateTime = eventMapData.Value.startTime;
            var endDateTime = eventMapData.Value.endTime;
            // UTC 0 기준으로 체크

            if (TimeUtility.ServerBaseUtcNow >= startDateTime && TimeUtility.ServerBaseUtcNow < endDateTime)
            {
                m_currentEventMapData = eventMapData.Value;
                if (backUpCurrnetMapData != m_currentEventMapData)
                    ClientDataManager.Instance.InitLastClearedEventStage();
                return;
            }
        }
        m_currentEventMapData = null;
        return;
    }

    /// <summary>
    /// Returns -1 when no map is active or no entry has that stage number.
    /// </summary>
    public int GetEventStageIndex(int eventstageNum)
    {
        if ( m_currentEventMapData != null)
        {
            return m_currentEventMapData.eventStageDataList.FindIndex(x => x.eventStage == eventstageNum);
        }

        return -1;
    }

    /// <summary>
    /// A later reward that has characters overwrites an earlier one, and only its first character
    /// is kept.
    /// </summary>
    public void SetStageClearReward(List<StageClearRewardInfo> rewardList)
    {
        foreach (var reward in rewardList)
        {
            if (reward.RewardResult.CharacterInfos != null && reward.RewardResult.CharacterInfos.Count > 0)
            {
                m_rewardCharacterID = reward.RewardResult.CharacterInfos[0].DataID;
            }
        }
    }

    /// <summary>
    /// Read-and-reset, so a second call returns -1 until a new reward is set.
    /// </summary>
    public int GetStageClearRewardCharacterID()
    {
        int characterID = m_rewardCharacterID;
        //클라이언트 처리가 끝나고 클리어 후 넘어간 후 이전 정보를 지움
        m_rewardCharacterID = -1;

        return characterID;
    }

    /// <summary>
    /// The last entry of the active map's stage list holds the final clear reward. A sprite is
    /// returned only when that reward is a character.
    /// </summary>
    public Sprite GetClearRewardCharacterSprite()
    {
        if (m_currentEventMapData != null && m_currentEventMapData.eventStageDataList != null && m_currentEventMapData.eventStageDataList.Count > 0)
        {
            RewardData clearReward =
                m_currentEventMapData.eventStageDataList[m_currentEventMapData.eventStageDataList.Count - 1].reward;
            if (clearReward != null && clearReward.RewardType == RewardType.Character)
            {
                return SpriteManager.Instance.GetCharacterSprite(clearReward.RewardId);
            }
        }

        return null;
    }
}
