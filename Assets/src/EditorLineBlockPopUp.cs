/*
 * A popup of 20 toggles, one per next block slot, that chooses which blocks may spawn in one
 * column of the stage. Its working state is a dictionary from column number to a list of indices
 * counted over non-empty next blocks only. InitPanel loads it from a spec, Open shows one column's
 * choices, the close methods store them back, and SaveLineSpawn writes the dictionary to a spec.
 * UpdateLineTiles, run by InitPanel, sets the next block list that Open and OnChangeValuse read,
 * so it must run before either of them.
 */
using ProtoBufClientData;
using PelbeLor.Library;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EditorLineBlockPopUp : MonoBehaviour
{
    private List<Toggle> m_toggleList = null;
    private int m_currentCol;

    private const int m_kItemMaxNum = 20;

    TextMeshProUGUI m_title;

    List<TileButton> m_nextBlockList;
    List<SpriteRenderer> m_baseSpirteRendererList = null;
    List<SpriteRenderer> m_overlaySpirteRendererList = null;
    Dictionary<int, List<int>> m_lineDict;
    StageSpec m_currentSpec;

    private const float m_kPosXStep = 0.0f;
    /// <summary>
    /// Open places the popup at the given x and at this fixed local y.
    /// </summary>
    private float m_kInitPosY = 175f;


    public void Initialize()
    {
        m_toggleList = new List<Toggle>();
        m_baseSpirteRendererList = new List<SpriteRenderer>();
        m_overlaySpirteRendererList = new List<SpriteRenderer>();
        m_lineDict = new Dictionary<int, List<int>>();
        m_title = transform.Find("TitleButton/Title").GetComponent<TextMeshProUGUI>();


        for (int i = 0; i < m_kItemMaxNum; i++)
        {
            m_toggleList.Add(transform.Find("MainPanel/TileButton (" + i + ")").GetComponent<Toggle>());
            m_baseSpirteRendererList.Add((m_toggleList[i].transform.Find("Base")).GetComponent<SpriteRenderer>());
            m_overlaySpirteRendererList.Add((m_toggleList[i].transform.Find("Overlay")).GetComponent<SpriteRenderer>());
        }

        // Starts hidden; Open makes it visible.
        gameObject.SetActive(false);
    }

    public void InitPanel(StageSpec sSpec)
    {
        m_currentSpec = sSpec;
        // Cleared first, so a spec without column spawn data leaves no column restricted.
        m_lineDict = null;


        if (m_currentSpec.SpawnableTileInfoIndexByColumn != null)
        {
            m_lineDict = BPUtillity.CopyData(m_currentSpec.SpawnableTileInfoIndexByColumn);
        }
           
        UpdateLineTiles();
    }

    public void UpdateLineTiles()
    {
        int tIndex = 0;
        
        m_nextBlockList = TMonoSingleton<StageEditorManager>.Instance.NextBlockPanel.NextBlockList;

        foreach (TileButton next in m_nextBlockList)
        {
            // Base and overlay sprites are copied slot by slot, so the next block list may hold at
            // most 20 entries.
            m_baseSpirteRendererList[tIndex].sprite = next.m_tileView.m_baseSpriteRenderer.sprite;
            m_overlaySpirteRendererList[tIndex].sprite = next.m_tileView.m_overlaySpriteRenderer.sprite;
            tIndex++;
        }
    }

    public void Open(int colNum, Vector3 pos)
    {
        // Ignored while already open, so the current column is not replaced during an edit.
        if (gameObject.activeSelf)
        {
            return;
        }

        m_currentCol = colNum;

        m_title.text = colNum + " Column";

        transform.localPosition = new Vector3(pos.x, m_kInitPosY, 0);

        List<int> spawnList = null;

        // A column with no entry means every block can spawn, so all toggles start on.
        if (m_lineDict != null && m_lineDict.TryGetValue(colNum, out spawnList))
        {
            for (int i = 0; i < m_kItemMaxNum; i++)
            {
                m_toggleList[i].isOn = false;
            }

            int emptyCount = 0;

            if (spawnList != null)
            {
                // Stored indices skip empty slots, so the slot index is reduced by the empty slots
                // seen so far. For example, slots [A, empty, B, C] with stored {0, 2} turn on A at
                // slot 0 and C at slot 3, and leave B off.
                for (int i = 0; i < m_kItemMaxNum; i++)
                {
                    if (m_nextBlockList[i].m_tileInfo.kind == (int)TileKind.kEmpty)
                    {
                        emptyCount++;
                    }
                    else if (spawnList.Contains(i - emptyCount))
                    {
                        m_toggleList[i].isOn = true;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < m_kItemMaxNum; i++)
            {
                m_toggleList[i].isOn = true;
            }
        }

        gameObject.SetActive(true);
    }
    /// <summary>
    /// Unlike CloseByToggle, this also turns off the stage main panel's toggles.
    /// </summary>
    public void OnClose()
    {
        OnChangeValuse();
        TMonoSingleton<StageEditorManager>.Instance.StageMain.DisableToggles();
        gameObject.SetActive(false);
    }

    public void CloseByToggle()
    {
        OnChangeValuse();
        gameObject.SetActive(false);
    }

    public bool CloseCheck()
    {
        // Returns false only when every toggle is off, meaning no block could spawn in the column.
        bool isAllOff = true;

        for (int i = 0; i < m_kItemMaxNum; i++)
        {
            if (m_toggleList[i].isOn == true)
            {
                isAllOff = false;
                break;
            }
        }

        if (isAllOff)
        {
            return false;
        }

        return true;
    }

    public void OnChangeValuse()
    {
        bool isLineSpawn = false;

        // The column counts as restricted only if some non-empty slot is off; toggles on empty
        // slots are ignored.
        for (int i = 0; i < m_kItemMaxNum; i++)
        {
            if (!m_toggleList[i].isOn && m_nextBlockList[i].m_tileInfo.kind != (int)TileKind.kEmpty )
            {
                isLineSpawn = true;
                break;
            }
        }

        // The column's old entry is always removed, so a column with every block on ends up with
        // no entry, the same as unrestricted.
        if (m_lineDict == null)
        {
            m_lineDict = new Dictionary<int, List<int>>();
        }
        else if (m_lineDict.ContainsKey(m_currentCol))
        {
            m_lineDict.Remove(m_currentCol);
        }

        if (isLineSpawn)
        {
            List<int> newData = new List<int>();
            // Only non-empty slots are counted, which gives the same index scheme that Open
            // decodes.
            int index = 0;
            for (int i = 0; i < m_kItemMaxNum; i++)
            {
                if (TMonoSingleton<StageEditorManager>.Instance.NextBlockPanel.NextBlockList[i].m_tileInfo.kind != (int)TileKind.kEmpty )
                {
                    if (m_toggleList[i].isOn)
                    {
                        newData.Add(index);
                    }
                    index++;
                }
            }
            m_lineDict.Add(m_currentCol, newData);
        }
    }

    public void SaveLineSpawn(StageSpec sSpec)
    {
        // An empty dictionary stores null in the spec, meaning no column is restricted.
        if (m_lineDict == null || m_lineDict.Count == 0)
        {
            sSpec.SpawnableTileInfoIndexByColumn = null;
        }
        else
        {
            int GridCount = 0;

            foreach(TileButton tile in m_nextBlockList)
            {
                if(tile.m_tileInfo.kind != (int)TileKind.kEmpty)
                {
                    GridCount++;
                }
            }

            if (m_lineDict.Count == 0)
            {
                m_lineDict = null;
            }

            sSpec.SpawnableTileInfoIndexByColumn = BPUtillity.CopyData(m_lineDict);
        }
    }
}
