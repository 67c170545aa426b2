/*
 * Holds the bonus stage definitions, which are deserialized from a protobuf asset into StageSpec
 * objects and looked up by stage number. Initialize loads them from the asset bundle. When the
 * stage editor instance exists, nothing is loaded there, and the list changes only through
 * SetStageSpecs or LoadData.
 */
using ProtoBufClientData;
using PelbeLor.Library;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BonusStageManager : TMonoSingleton<BonusStageManager>
{
    private List<StageSpec> m_bonusStageSpecs = new List<StageSpec>();

    public List<StageSpec> BonusStageSpecs {
        get {
            return m_bonusStageSpecs;
        }
    }

    /// <summary>
    /// Appends to the current list without clearing it, so a second load adds every spec again. The
    /// result is always true.
    /// </summary>
    public bool LoadData(TextAsset textAsset)
    {
        using (MemoryStream stream = new MemoryStream(textAsset.bytes))
        {
            ProtoBufClientData_Compiler serializer = new ProtoBufClientData_Compiler();
            List<ProtoBufClientData.StageSpec> output = serializer.Deserialize(stream, null, typeof(List<ProtoBufClientData.StageSpec>)) as List<ProtoBufClientData.StageSpec>;
            foreach (ProtoBufClientData.StageSpec data in output)
            {
                StageSpec stageData = new StageSpec(data);
                // Each wrapper is initialized before it is added, so lookups only see initialized
                // specs.
                stageData.Initialize();
                m_bonusStageSpecs.Add(stageData);
            }
        }
        return true;
    }

    public StageSpec GetStageSpec(int stageNum)
    {
        // Returns the first spec whose Number matches. For a missing number it logs a warning and
        // returns null, so callers must check the result.
        StageSpec stageSpec = m_bonusStageSpecs.Find(
            (StageSpec spec) =>
            {
                if (spec.Number == stageNum)
                {
                    return true;
                }
                return false;
            }
        );
        if(stageSpec == null)
        {
            Logger.LogWarning("stage Num : " + stageNum + " doesn't exists!", "#000000");
        }
        return stageSpec;
    }

    public override void Initialize()
    {
        if (null != StageEditorManager.Instance) return;

        TextAsset stageDataText = AssetBundleDownLoader.Instance.GetAsset<TextAsset>("stagedata", "BonusStageData");
        LoadData(stageDataText);
    }

    public override void Destroy()
    {

    }

    public void SetStageSpecs( List<StageSpec> specs )
    {
        // Stores the caller's list object itself, so later changes to that list show up here.
        m_bonusStageSpecs = specs;
    }
}
