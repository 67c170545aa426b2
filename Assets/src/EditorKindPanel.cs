/*
 * Builds the tile kind picker: Initialize finds the MainPanel toggle group and creates an empty
 * toggle list, then initPanel adds toggles to both, so Initialize runs first.
 */
using ProtoBufClientData;
using PelbeLor.Library;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditorKindPanel : MonoBehaviour
{
    private const int m_kKindLimit = 99;

    private ToggleGroup m_kindGridToggleGroup;

    public List<Toggle> TypeToggleList = null;

    public void Initialize()
    {
        // Matching with assets
        m_kindGridToggleGroup = transform.Find("MainPanel").GetComponent<ToggleGroup>();
        TypeToggleList = new List<Toggle>();
    }

    public void initPanel()
    {
        // Only kinds whose numeric value is below 99 get a toggle, each made from the
        // EditorPrefabBox prefab and tied to the shared group so at most one is on.
        foreach (TileKind kind in TileKind.GetValues(typeof(TileKind)))
        {
            if ((int)kind < m_kKindLimit)
            {
                GameObject toggle = GameObject.Instantiate(GameObject.FindObjectOfType<EditorPrefabBox>().TypeToggle);
                toggle.transform.SetParent(m_kindGridToggleGroup.transform, false);
                toggle.transform.localScale = Vector3.one;
                TypeToggleList.Add(toggle.GetComponent<Toggle>());
                StageEditorTypeBlock stageEditorTypeBlock = toggle.GetComponent<StageEditorTypeBlock>();
                stageEditorTypeBlock.Initialize(kind);
                stageEditorTypeBlock.SetToggleGroup(m_kindGridToggleGroup);
            }
        }
    }
}
