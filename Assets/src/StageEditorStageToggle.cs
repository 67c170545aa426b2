using BPProtocol;
using PelbeLor.Library;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the stage list: turning it on opens its stage, and dragging it onto another entry
/// moves the stage there.
/// </summary>
public class StageEditorStageToggle : MonoBehaviour
{
    private int m_stageNum;
    private Toggle m_stageToggle;

    public Toggle StageToggle
    {
        get { return m_stageToggle; }
    }

    public void Initialize(int stageNum, ToggleGroup tGroup, PlayType playType)
    {
        m_stageNum = stageNum;
        m_stageToggle = GetComponent<Toggle>();
        m_stageToggle.group = tGroup;
        transform.Find("Label").GetComponent<TextMeshProUGUI>().text = stageNum.ToString();
    }

    /// <summary>
    /// Toggle binding. The list turns the current stage's entry on itself, which opens nothing.
    /// </summary>
    public void OnClickToggle(bool isOn)
    {
        if (isOn && m_stageNum != TMonoSingleton<StageEditorManager>.Instance.CurrentStageNum)
        {
            TMonoSingleton<StageEditorManager>.Instance.ChangeStage(m_stageNum);
        }
    }

    /// <summary>
    /// Drag binding: the cursor follows the mouse until the entry is dropped.
    /// </summary>
    public void OnBeginDrag()
    {
        StageEditorManager editor = TMonoSingleton<StageEditorManager>.Instance;
        editor.IsStageDrag = true;
        editor.CurrentDragStageNum = m_stageNum;
        editor.StageDragCursor.SetActive(true);
    }

    /// <summary>
    /// Drop binding: the dragged stage takes this entry's place (the stages between shift by one)
    /// and is opened. A drop on the dragged entry itself moves nothing.
    /// </summary>
    public void OnDrop()
    {
        StageEditorManager editor = TMonoSingleton<StageEditorManager>.Instance;
        if (editor.IsStageDrag == false)
        {
            return;
        }
        editor.IsStageDrag = false;
        editor.StageDragCursor.SetActive(false);
        if (editor.CurrentDragStageNum != m_stageNum)
        {
            TMonoSingleton<EditorStageDataManager>.Instance.MoveStageMapData(editor.CurrentDragStageNum, m_stageNum);
            editor.ChangeStage(m_stageNum);
        }
    }
}
