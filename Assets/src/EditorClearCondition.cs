/*
 * Edits a stage's clear conditions through four tile button slots, each paired with a count input
 * field. Initialize allocates the slot arrays, and InitPanel creates the buttons and binds the
 * fields. Only after both can SetClearCondition load a spec into the slots or SaveClearCondition
 * write them back.
 */
using ProtoBufClientData;
using PelbeLor.Library;
using System.Collections.Generic;
using UnityEngine;

public class EditorClearCondition : MonoBehaviour
{
    private TileButton[] m_buttons = null;

    private TMPro.TMP_InputField[] m_inputfields = null;

    private const int m_kConditionMaxNum = 4;

    private Transform m_gridPanel;

    public void Initialize()
    {
        // Matching with assets
        m_gridPanel = transform.Find("MainPanel").GetComponent<Transform>();
        m_buttons = new TileButton[m_kConditionMaxNum];
        m_inputfields = new TMPro.TMP_InputField[m_kConditionMaxNum];
    }

    public void InitPanel()
    {
        for (int i = 0; i < m_kConditionMaxNum; i++)
        {
            // Each slot's button is a new copy of the TileButton prefab placed under MainPanel;
            // its field is found by name, InputField0 to InputField3.
            GameObject button = GameObject.Instantiate(GameObject.FindObjectOfType<EditorPrefabBox>().TileButton);
            button.transform.SetParent(m_gridPanel, false);
            button.transform.localScale = new Vector3(StageEditorManager.kButtonScaleValue, StageEditorManager.kButtonScaleValue, 1.0f);
            m_buttons[i] = button.GetComponent<TileButton>();
            m_buttons[i].Initialzie(0, 0, false, EditorPanelType.kClearConditionPanel);
            m_inputfields[i] = transform.Find("TextPanel/InputField" + i).GetComponent<TMPro.TMP_InputField>();
        }
    }

    public void SetClearCondition(StageSpec sSpec)
    {
        // Initialize
        for (int i = 0; i < m_kConditionMaxNum; i++)
        {
            // Every slot is reset to empty with a count of 0 before anything is loaded.
            TileInfo tile = new TileInfo((byte)TileKind.kEmpty);
            m_buttons[i].InitTileInfo(tile, EditorPanelType.kClearConditionPanel);
            m_inputfields[i].text = "0";
        }

        // Default setting
        m_buttons[0].InitTileInfo(new TileInfo((byte)TileKind.kBlock, (byte)TileColorInfo.kRandom), EditorPanelType.kClearConditionPanel);
        m_inputfields[0].text = "10";

        // Slot 0 keeps its default of a random-color block with count 10 when the spec is null or
        // has no conditions. Otherwise conditions overwrite the slots from slot 0 in the
        // dictionary's enumeration order, so at most four fit.
        if (sSpec != null)
        {
            int conditionIndex = 0;

            foreach (KeyValuePair<int, int> pair in sSpec.ClearCondition.m_clearConditionDictionary)
            {
                TileInfo tile = new TileInfo((byte)ClearCondition.GetKind(pair.Key), (byte)ClearCondition.GetColorInfo(pair.Key));
                m_buttons[conditionIndex].InitTileInfo(tile, EditorPanelType.kClearConditionPanel);
                m_inputfields[conditionIndex].text = pair.Value.ToString();
                conditionIndex++;
            }
        }
    }

    public bool SaveClearCondition(StageSpec sSpec)
    {
        // The spec is cleared before the slots are checked, so a failure part way leaves only the
        // conditions added so far. For example, a valid slot 0 and a slot 1 with count 0 leaves
        // one condition and returns false.
        sSpec.ClearCondition.Clear();

        bool isSucceced = false;
        int count;

        for (int i = 0; i < m_kConditionMaxNum; i++)
        {
            if (m_buttons[i].m_tileInfo.kind != (int)TileKind.kEmpty)
            {
                // A filled slot with count 0 or a count that is not a number fails the whole save.
                if (int.TryParse(m_inputfields[i].text, out count) && count != 0)
                {
                    sSpec.AddClearCondition((TileKind)m_buttons[i].m_tileInfo.kind, (TileColorInfo)m_buttons[i].m_tileInfo.color, int.Parse(m_inputfields[i].text));
                    isSucceced = true;
                }
                else
                {
                        return false;
                }
            }
        }

        // Also false when every slot is empty.
        return isSucceced;
    }

    public void SetInputfieldNavi()
    {
        for (int i = 0; i < m_kConditionMaxNum; i++)
        {
            TMonoSingleton<StageEditorManager>.Instance.InputFieldNavi.AddSelectTablList(m_inputfields[i].gameObject);
        }
    }

    public bool HasClearCondition(TileKind tKind, TileColorInfo tColorInfo, TileButton clickedButton)
    {
        // Only the first slot with the same kind and color decides: true when it is another slot,
        // false when it is the clicked button itself.
        for (int i = 0; i < m_kConditionMaxNum; i++)
        {
            if (m_buttons[i].m_tileInfo.kind == (int)tKind &&
                m_buttons[i].m_tileInfo.color == (int)tColorInfo)
            {
                if(clickedButton == m_buttons[i])
                {
                    return false;
                }

                return true;
            }
        }

        return false;
    }
}
