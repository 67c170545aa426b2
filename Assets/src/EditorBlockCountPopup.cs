/*
 * Counts placed tiles across the stage editor's main, over and under layers, grouped by the sprite
 * each tile shows, and lists the totals in a fixed set of row items. Awake collects the rows under
 * the GridRect child once. UpdateData rebuilds the counts from the stage main panel each time it
 * is called.
 */
using UnityEngine;
using TMPro;
using ProtoBufClientData;
using System.Collections.Generic;
using UnityEngine.UI;

public class EditorBlockCountPopup : MonoBehaviour
{
    [SerializeField]
    private EditorStageMainPanel m_stageMain;

    private EditorBlockCountItem[] m_blockCountItemList = null;
    
    void Awake()
    {
        if(m_blockCountItemList == null)
        {
            m_blockCountItemList = transform.Find("GridRect").GetComponentsInChildren<EditorBlockCountItem>();
        }
    }

    public void UpdateData()
    {
        Dictionary<Sprite, int> imageDict = new Dictionary<Sprite, int>();

        // Each layer list is row-major, so the button at row i, column j is at i * Col + j; with 9
        // columns, row 2 column 3 is index 21.
        for (int i = 0; i < m_stageMain.Row; i++)
        {
            for (int j = 0; j < m_stageMain.Col; j++)
            {
                TileButton button = m_stageMain.MainTileButtonList[(i * m_stageMain.Col) + j];

                // Empty cells are not counted.
                if (button.m_tileInfo.kind == (int)TileKind.kEmpty)
                {
                    continue;
                }

                // Tiles are grouped by sprite object, so different kinds that show the same sprite
                // share one count.
                Sprite sprite = button.m_tileView.m_baseSpriteRenderer.sprite;

                if (imageDict.ContainsKey(sprite))
                {
                    imageDict[sprite]++;
                }
                else
                {
                    imageDict.Add(sprite, 1);
                }
            }
        }

        for (int i = 0; i < m_stageMain.Row; i++)
        {
            for (int j = 0; j < m_stageMain.Col; j++)
            {
                TileButton button = m_stageMain.OverTileButtonList[(i * m_stageMain.Col) + j];

                if (button.m_tileInfo.kind == (int)TileKind.kEmpty)
                {
                    continue;
                }

                Sprite sprite = button.m_tileView.m_baseSpriteRenderer.sprite;

                if (imageDict.ContainsKey(sprite))
                {
                    imageDict[sprite]++;
                }
                else
                {
                    imageDict.Add(sprite, 1);
                }
            }
        }

        for (int i = 0; i < m_stageMain.Row; i++)
        {
            for (int j = 0; j < m_stageMain.Col; j++)
            {
                TileButton button = m_stageMain.UnderTileBUttonList[(i * m_stageMain.Col) + j];

                if (button.m_tileInfo.kind == (int)TileKind.kEmpty)
                {
                    continue;
                }

                Sprite sprite = button.m_tileView.m_baseSpriteRenderer.sprite;

                if (imageDict.ContainsKey(sprite))
                {
                    imageDict[sprite]++;
                }
                else
                {
                    imageDict.Add(sprite, 1);
                }
            }
        }


        // All rows are hidden first, so rows left over from an earlier, longer result do not stay
        // visible.
        for (int i = 0; i < m_blockCountItemList.Length; i++)
        {
            m_blockCountItemList[i].gameObject.SetActive(false);
        }

        int itemItr = 0;

        foreach (KeyValuePair<Sprite, int> pair in imageDict)
        {
            // Rows fill in the dictionary's enumeration order, and sprites beyond the number of
            // rows are not shown.
            if (itemItr < m_blockCountItemList.Length)
            {
                m_blockCountItemList[itemItr].m_blockImage.sprite = pair.Key;
                m_blockCountItemList[itemItr].m_textCount.text = pair.Value.ToString();
                m_blockCountItemList[itemItr].gameObject.SetActive(true);
                itemItr++;
            }
        }
    }
}
