/*
 * Routes the stage editor's canvas buttons and input fields to the singleton editor managers, and
 * exports stage clear data as a CSV file. Most handlers pass straight through to
 * StageEditorManager. Play and score editing first need CheckStageDatas to pass, then prepare the
 * spec and panels before loading another scene. The portal handlers set manager state and then
 * start a coroutine on this component, so that coroutine stops if this object is deactivated or
 * destroyed.
 */
using PelbeLor.Library;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ProtoBufClientData;

public class CanvasEvents : MonoBehaviour
{
    //////////////////////////
    // Canvas Button events //
    //////////////////////////

    public void OnClickInsert()
    {
        TMonoSingleton<StageEditorManager>.Instance.InsertStage();
    }

    public void OnClickRemove()
    {
        TMonoSingleton<StageEditorManager>.Instance.RemoveStage();
    }

    public void OnClicCopy()
    {
        TMonoSingleton<StageEditorManager>.Instance.CopyStage();
    }

    public void OnClickPaste()
    {
        TMonoSingleton<StageEditorManager>.Instance.PasteStage();
    }

    public void OnClickSaveButton()
    {
        TMonoSingleton<StageEditorManager>.Instance.SaveCurrentStage();
    }

    public void OnClickPlayButton()
    {
        // Nothing happens unless CheckStageDatas returns true. Only then is the spec initialized
        // and the magic panel and stage toggles disabled, before EditorGameScene loads in the
        // background.
        if (TMonoSingleton<StageEditorManager>.Instance.CheckStageDatas() == true)
        {
            TMonoSingleton<StageEditorManager>.Instance.CurrentStageSpec.Initialize();
            TMonoSingleton<StageEditorManager>.Instance.NextBlockPanel.DisableMagicPanel();
            TMonoSingleton<StageEditorManager>.Instance.StageMain.DisableToggles();
            Application.LoadLevelAsync("EditorGameScene");
        }
    }

    public void OnClickScoreEditor()
    {
        if (TMonoSingleton<StageEditorManager>.Instance.CheckStageDatas() == true)
        {
            TMonoSingleton<StageEditorManager>.Instance.CurrentStageSpec.Initialize();
            TMonoSingleton<StageEditorManager>.Instance.NextBlockPanel.DisableMagicPanel();
            TMonoSingleton<StageEditorManager>.Instance.StageMain.DisableToggles();
            Application.LoadLevelAsync("ScoreEditorScene");
        }
    }

    public void OnClickLoadScene()
    {
        Application.LoadLevelAsync("StageEditor");
    }

    public void OnEndEditCount(string countText)
    {
        // byte.Parse throws on text that is not a whole number from 0 to 255, so "300" or an empty
        // field raises an exception and the count is not set.
        TMonoSingleton<StageEditorManager>.Instance.SetCurrentTileCount(byte.Parse(countText));
    }

    public void OnEndEditCharacter(string characterIdText)
    {
        TMonoSingleton<StageEditorManager>.Instance.SetCurrnetCharacter(int.Parse(characterIdText));
    }

    public void OnEndEditStage(string stageNumText)
    {
        // The number is checked against the current file first, and ChangeStage runs only when
        // isEnableStage accepts it; otherwise the entry is ignored.
        if (TMonoSingleton<StageEditorManager>.Instance.isEnableStage(TMonoSingleton<StageEditorManager>.Instance.CurrentFileName, int.Parse(stageNumText)))
        {
            TMonoSingleton<StageEditorManager>.Instance.ChangeStage(int.Parse(stageNumText));
        }
    }

    public void OnClickAddPortal()
    {
        TMonoSingleton<StageEditorPortalManager>.Instance.IsInPortal = true;

        TMonoSingleton<StageEditorManager>.Instance.SetPortalWarnning("IN", true);

        StartCoroutine(TMonoSingleton<StageEditorManager>.Instance.StageMain.ActivePortal(true));
    }

    public void OnClickDeletePortal()
    {
        if (TMonoSingleton<StageEditorPortalManager>.Instance.EditorPortalList != null)
        {
            TMonoSingleton<StageEditorManager>.Instance.OnClickDeletePortalItem();
        }
    }

    public void OnClickFillButton()
    {
        // Defaults to the stage main panel; the tile kind checks below move the fill to the over
        // or underlay panel, or leave without filling.
        EditorPanelType kPanelType = EditorPanelType.kStageMainPanel;

        // For example, a current kind of kTunnelCracked fills the over panel, kUnderLayObjectMole
        // fills the underlay panel, and kWrapper returns before any fill.
        if (TMonoSingleton<StageEditorManager>.Instance.CurrrentTileInfo.kind == (int)TileKind.kOverTile ||
            TMonoSingleton<StageEditorManager>.Instance.CurrrentTileInfo.kind == (int)TileKind.kTunnelCracked)
        {
            kPanelType = EditorPanelType.kOverMainPanel;
        }
        else if (TMonoSingleton<StageEditorManager>.Instance.CurrrentTileInfo.kind == (int)TileKind.kUnderLayObjectPortal ||
            TMonoSingleton<StageEditorManager>.Instance.CurrrentTileInfo.kind == (int)TileKind.kUnderLayObjectMole)
        {
            kPanelType = EditorPanelType.kUnderLayMainPanel;
        }
        else if (TMonoSingleton<StageEditorManager>.Instance.CurrrentTileInfo.kind == (int)TileKind.kWrapper)
        {
            return;
        }

        // An empty tile has no layer of its own, so the layer toggles choose the panel: underlay
        // wins over wrapper, and an active underlay object toggle cancels the fill whatever panel
        // was chosen.
        if (TMonoSingleton<StageEditorManager>.Instance.CurrrentTileInfo.kind == (int)TileKind.kEmpty)
        {
            if (TMonoSingleton<StageEditorManager>.Instance.StageMain.IsUnderOn == true)
            {
                kPanelType = EditorPanelType.kUnderLayMainPanel;
            }
            else if (TMonoSingleton<StageEditorManager>.Instance.StageMain.IsWrapperOn == true)
            {
                kPanelType = EditorPanelType.kOverMainPanel;
            }

            if (TMonoSingleton<StageEditorManager>.Instance.StageMain.IsUnderObjectOn == true)
            {
                return;
            }
        }

        TMonoSingleton<StageEditorManager>.Instance.StageMain.FillTileList(kPanelType);
    }

    public void OnClickAddConveyorPortal()
    {
        if(TMonoSingleton<StageEditorConveyorPortalManager>.Instance.StartBatching() == false)
        {
            return;
        }

        // The current tile is switched to a conveyor belt portal only when another tile is
        // selected, so a repeated click does not reset it.
        if (TMonoSingleton<StageEditorManager>.Instance.GetCurrentSelectedTile() != TileKind.ConveyorBeltPortal)
        {
            TMonoSingleton<StageEditorManager>.Instance.SetCurrentTileEvent(new TileInfo((byte)TileKind.ConveyorBeltPortal));
        }

       TMonoSingleton<StageEditorManager>.Instance.SetPortalWarnning("1", true);

        StartCoroutine(TMonoSingleton<StageEditorManager>.Instance.StageMain.ActiveUnderLay(true));
    }

    public void OnClickDeleteConveyorPortal()
    {
        if (TMonoSingleton<StageEditorConveyorPortalManager>.Instance.EditorConveyorPortalList != null)
        {
            TMonoSingleton<StageEditorManager>.Instance.OnClickDeleteConveyorPortalItem();
        }
    }

    public void OnClickExportCVSFile()
    {
        string fileName = "StageClearConditionData.csv";

        // The whole file is built in one string: a header with seven stage columns and twelve
        // condition columns (four type, color and count triples), then one CRLF-terminated line
        // per stage.
        string tString = string.Empty;

        //string category
        tString += string.Format("{0},{1},{2},{3},{4},{5},{6}", "StageType", "StageNumber", "Score1", "Score2", "Score3", "Score4", "Moves");

        // Clear Condition
        tString += string.Format(",{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}\r\n", "Type1", "Color1", "Count1", "Type2", "Color2", "Count2", "Type3", "Color3", "Count3", "Type4", "Color4", "Count4");

        foreach (var sSpec in TMonoSingleton<EditorStageDataManager>.Instance.StageSpecDict)
        {
            List<StageSpec> stageList = sSpec.Value;
            for ( int i=0; i<stageList.Count; i++)
            {
                // Each row starts with the dictionary key, number, four score thresholds and move
                // limit; a stage with two clear conditions therefore gets 7 + 6 = 13 fields.
                tString += string.Format("{0},{1},{2},{3},{4},{5},{6}", sSpec.Key.ToString(), stageList[i].Number, stageList[i].Star1Score, stageList[i].Star2Score, stageList[i].Star3Score, stageList[i].StarMaxScore, stageList[i].MoveLimit);

                foreach(var eachCondition in stageList[i].ClearCondition.m_clearConditionDictionary)
                {
                    tString += string.Format(",{0},{1},{2}", ClearCondition.GetKind(eachCondition.Key), ClearCondition.GetColorInfo(eachCondition.Key), eachCondition.Value );
                }

                tString += "\r\n"; 
            }
        }

        // The relative file name resolves against the process's current directory, and an existing
        // file there is overwritten.
        File.WriteAllText(fileName, tString);
        TMonoSingleton<StageEditorManager>.Instance.PopUp.SetMassegePopUp("Export success!");
    }
}
