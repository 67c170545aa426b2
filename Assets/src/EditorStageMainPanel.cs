using PelbeLor.Library;
using ProtoBufClientData;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The editor board: on each cell a tile button of each layer (the tiles, the wrappers over them,
/// the floor pieces under them) and a portal cell. The button lists run row by row (index
/// row * Col + col), as the stage presets do.
/// </summary>
public class EditorStageMainPanel : MonoBehaviour
{
    private int m_row;
    private int m_col;
    private float m_tileWidth;
    private float m_tileHeight;

    private List<TileButton> m_mainTileButtonList;
    private List<TileButton> m_overTileButtonList;
    private List<TileButton> m_underTileButtonList;
    private List<EditorPortalItem> m_portalItemList;

    private Transform m_mainLayer;
    private Transform m_overLayer;
    private Transform m_underLayer;
    private Transform m_portalLayer;

    // Layer toggles: which layer an empty brush erases.
    private Toggle m_underToggle;
    private Toggle m_wrapperToggle;
    private Toggle m_underObjectToggle;
    // One toggle per column opens the column's spawn filter.
    private List<Toggle> m_lineToggleList;

    private TMP_InputField m_rowInputField;
    private TMP_InputField m_colInputField;
    // The scene's first board shows the brush in the fields.
    private bool m_isBrushShown;

    public int Row
    {
        get { return m_row; }
    }

    public int Col
    {
        get { return m_col; }
    }

    public List<TileButton> MainTileButtonList
    {
        get { return m_mainTileButtonList; }
    }

    public List<TileButton> OverTileButtonList
    {
        get { return m_overTileButtonList; }
    }

    public List<TileButton> UnderTileBUttonList
    {
        get { return m_underTileButtonList; }
    }

    public bool IsUnderOn
    {
        get { return m_underToggle.isOn; }
    }

    public bool IsWrapperOn
    {
        get { return m_wrapperToggle.isOn; }
    }

    public bool IsUnderObjectOn
    {
        get { return m_underObjectToggle.isOn; }
    }

    public void Initialize()
    {
        m_mainTileButtonList = new List<TileButton>();
        m_overTileButtonList = new List<TileButton>();
        m_underTileButtonList = new List<TileButton>();
        m_portalItemList = new List<EditorPortalItem>();
        m_lineToggleList = new List<Toggle>();

        // Matching with assets
        m_underLayer = transform.Find("UnderLayer");
        m_mainLayer = transform.Find("MainLayer");
        m_overLayer = transform.Find("OverLayer");
        m_portalLayer = transform.Find("PortalLayer");
        m_portalLayer.gameObject.SetActive(false);

        m_underToggle = transform.Find("LayerPanel/UnderToggle").GetComponent<Toggle>();
        m_wrapperToggle = transform.Find("LayerPanel/WrapperToggle").GetComponent<Toggle>();
        m_underObjectToggle = transform.Find("LayerPanel/UnderObjectToggle").GetComponent<Toggle>();
        m_rowInputField = transform.Find("SizePanel/RowInputField").GetComponent<TMP_InputField>();
        m_colInputField = transform.Find("SizePanel/ColInputField").GetComponent<TMP_InputField>();

        for (int i = 0; i < StageEditorManager.kMaxRowCol; i++)
        {
            m_lineToggleList.Add(transform.Find("LinePanel/LineToggle (" + i + ")").GetComponent<Toggle>());
        }
    }

    /// <summary>
    /// Empties the board and the portal lists.
    /// </summary>
    public void ReSetStageMain()
    {
        foreach (TileButton button in m_mainTileButtonList)
        {
            Destroy(button.gameObject);
        }
        foreach (TileButton button in m_overTileButtonList)
        {
            Destroy(button.gameObject);
        }
        foreach (TileButton button in m_underTileButtonList)
        {
            Destroy(button.gameObject);
        }
        foreach (EditorPortalItem item in m_portalItemList)
        {
            Destroy(item.gameObject);
        }
        m_mainTileButtonList.Clear();
        m_overTileButtonList.Clear();
        m_underTileButtonList.Clear();
        m_portalItemList.Clear();

        TMonoSingleton<StageEditorManager>.Instance.ClearPortalList();
        TMonoSingleton<StageEditorManager>.Instance.ClearConveyorPortalItem();
        TMonoSingleton<StageEditorPortalManager>.Instance.EditorPortalList = null;
        TMonoSingleton<StageEditorConveyorPortalManager>.Instance.ResetPortal();
    }

    /// <summary>
    /// Draws the stage on an empty board (after ReSetStageMain) and lists its portals and conveyor
    /// portals. A new stage gets its missing layers here. The first board of a scene also shows the
    /// brush (the first of a run a plain tile of random colour, as a new stage's cells are).
    /// </summary>
    public void InitTiles(StageSpec sSpec)
    {
        StageEditorManager editor = TMonoSingleton<StageEditorManager>.Instance;
        if (!m_isBrushShown)
        {
            m_isBrushShown = true;
            editor.SetCurrentTileEvent(editor.CurrrentTileInfo ?? new TileInfo((byte)TileKind.normal, (byte)TileColorInfo.random, 0, 0));
            editor.UpdateCurrentTile();
        }
        sSpec.Initialize();
        m_row = sSpec.Row;
        m_col = sSpec.Column;
        m_tileWidth = sSpec.TileWidth * StageEditorManager.kButtonScaleValue;
        m_tileHeight = sSpec.TileHeight * StageEditorManager.kButtonScaleValue;
        m_rowInputField.text = m_row.ToString();
        m_colInputField.text = m_col.ToString();

        for (int row = 0; row < m_row; row++)
        {
            for (int col = 0; col < m_col; col++)
            {
                int index = row * m_col + col;
                m_underTileButtonList.Add(makeButton(m_underLayer, row, col, EditorPanelType.kUnderLayMainPanel, sSpec.UnderlayKindPreset, sSpec.UnderlayColorPreset, sSpec.UnderlayCountPreset));
                m_mainTileButtonList.Add(makeButton(m_mainLayer, row, col, EditorPanelType.kStageMainPanel, sSpec.TileKindPreset, sSpec.TileColorPreset, sSpec.TileCountPreset));
                m_overTileButtonList.Add(makeButton(m_overLayer, row, col, EditorPanelType.kOverMainPanel, sSpec.WrapperKindPreset, sSpec.WrapperColorPreset, sSpec.WrapperCountPreset));

                GameObject portalItem = Instantiate(FindObjectOfType<EditorPrefabBox>().EditorPortalItem);
                portalItem.transform.SetParent(m_portalLayer, false);
                portalItem.transform.localPosition = cellPosition(row, col);
                m_portalItemList.Add(portalItem.GetComponent<EditorPortalItem>());
                m_portalItemList[index].Initialize();
                m_portalItemList[index].SetPortalInfo(row, col);

                // A conveyor portal's count is its id * 10 plus the side it connects on.
                TileInfo under = m_underTileButtonList[index].m_tileInfo;
                if (under.kind == (int)TileKind.ConveyorBeltPortal)
                {
                    TMonoSingleton<StageEditorConveyorPortalManager>.Instance.InitPortal(under.count / 10);
                    editor.AddConveyorPortalListItem(under.count / 10);
                    m_underTileButtonList[index].m_tileView.m_baseSpriteRenderer.color = TMonoSingleton<StageEditorConveyorPortalManager>.Instance.GetPortalColor(under.count / 10);
                }
            }
        }

        for (int i = 0; i < m_lineToggleList.Count; i++)
        {
            m_lineToggleList[i].gameObject.SetActive(i < m_col);
            m_lineToggleList[i].transform.localPosition = new Vector3(cellPosition(0, i).x, m_lineToggleList[i].transform.localPosition.y, 0);
        }

        if (sSpec.Portals != null)
        {
            TMonoSingleton<StageEditorPortalManager>.Instance.EditorPortalList = BPUtillity.CopyData(sSpec.Portals);
            foreach (Portal portal in sSpec.Portals)
            {
                m_portalItemList[portal.row * m_col + portal.column].SetPortalInfo(portal.row, portal.column, portal.id, portal.type);
                editor.AddPortalList(portal.id);
            }
            editor.OnPortalItem();
        }
    }

    private TileButton makeButton(Transform layer, int row, int col, EditorPanelType panelType, byte[] kinds, byte[] colors, byte[] counts)
    {
        int index = row * m_col + col;
        GameObject go = Instantiate(FindObjectOfType<EditorPrefabBox>().TileButton);
        go.transform.SetParent(layer, false);
        go.transform.localScale = new Vector3(StageEditorManager.kButtonScaleValue, StageEditorManager.kButtonScaleValue, 1.0f);
        go.transform.localPosition = cellPosition(row, col);
        TileButton button = go.GetComponent<TileButton>();
        button.Initialzie(row, col, panelType == EditorPanelType.kStageMainPanel, panelType);
        if (kinds[index] != (byte)TileKind.kEmpty)
        {
            button.InitTileInfo(new TileInfo(kinds[index], colors[index], counts[index], 0), panelType);
        }
        return button;
    }

    private Vector3 cellPosition(int row, int col)
    {
        return TileUtility.RowColumnToPosition(m_row, m_col, m_tileWidth, m_tileHeight, row, col);
    }

    /// <summary>
    /// The layer a brush kind is painted on: wraps and tunnels over the tiles, belts and floor
    /// objects under them. An empty brush erases the layer the toggles show.
    /// </summary>
    private EditorPanelType getLayer(TileKind kind)
    {
        switch (kind)
        {
            case TileKind.kOverTile:
            case TileKind.kTunnelCracked:
            case TileKind.kWrapper:
            case TileKind.UpperlayerWrap:
                return EditorPanelType.kOverMainPanel;
            case TileKind.kUnderLayObjectPortal:
            case TileKind.kUnderLayObjectMole:
            case TileKind.ConveyorBelt:
            case TileKind.ConveyorBeltPortal:
            case TileKind.UnderlayerObject:
                return EditorPanelType.kUnderLayMainPanel;
            case TileKind.kEmpty:
                if (IsUnderOn || IsUnderObjectOn)
                {
                    return EditorPanelType.kUnderLayMainPanel;
                }
                return IsWrapperOn ? EditorPanelType.kOverMainPanel : EditorPanelType.kStageMainPanel;
        }
        return EditorPanelType.kStageMainPanel;
    }

    private List<TileButton> getButtonList(EditorPanelType panelType)
    {
        if (panelType == EditorPanelType.kOverMainPanel)
        {
            return m_overTileButtonList;
        }
        return panelType == EditorPanelType.kUnderLayMainPanel ? m_underTileButtonList : m_mainTileButtonList;
    }

    /// <summary>
    /// Paints the brush on the cell, on the brush kind's layer. A conveyor portal is placed only
    /// while a pair is being placed (Add), and takes the pair's id; anything else refuses it with
    /// the error sound.
    /// </summary>
    public void PaintTile(int row, int col)
    {
        StageEditorManager editor = TMonoSingleton<StageEditorManager>.Instance;
        StageEditorConveyorPortalManager conveyorPortal = TMonoSingleton<StageEditorConveyorPortalManager>.Instance;
        TileInfo brush = editor.CurrrentTileInfo;
        EditorPanelType panelType = getLayer((TileKind)brush.kind);
        TileButton button = getButtonList(panelType)[row * m_col + col];
        TileInfo tile = new TileInfo((byte)brush.kind, (byte)brush.color, brush.count, 0);

        button.m_tileView.m_baseSpriteRenderer.color = Color.white;
        if (brush.kind == (int)TileKind.ConveyorBeltPortal)
        {
            int portalId;
            if (conveyorPortal.isBatching == false || conveyorPortal.BatchProcess(row, col, out portalId) == false)
            {
                editor.PlayErrorSound();
                return;
            }
            tile.count = (byte)(portalId * 10 + brush.count % 10);
            button.m_tileView.m_baseSpriteRenderer.color = conveyorPortal.GetPortalColor(portalId);
            if (conveyorPortal.isBatching == false)
            {
                StartCoroutine(ActiveUnderLay(false));
            }
        }
        button.InitTileInfo(tile, panelType);
    }

    /// <summary>
    /// Paints the brush on every cell of the layer; conveyor portals go in pairs and are never
    /// filled.
    /// </summary>
    public void FillTileList(EditorPanelType panelType)
    {
        StageEditorManager editor = TMonoSingleton<StageEditorManager>.Instance;
        TileInfo brush = editor.CurrrentTileInfo;
        if (brush.kind == (int)TileKind.ConveyorBeltPortal)
        {
            editor.PlayErrorSound();
            return;
        }
        if (brush.kind != (int)TileKind.kEmpty)
        {
            panelType = getLayer((TileKind)brush.kind);
        }
        foreach (TileButton button in getButtonList(panelType))
        {
            button.InitTileInfo(new TileInfo((byte)brush.kind, (byte)brush.color, brush.count, 0), panelType);
        }
    }

    /// <summary>
    /// Writes the board into the stage, at the size in the size fields (cells outside the board
    /// are left empty, portals outside it are dropped). False, with nothing written, when the size
    /// is not 1 to kMaxRowCol, the board has no tile, or a portal pair or conveyor portal pair
    /// misses an end.
    /// </summary>
    public bool SaveMainStage(StageSpec sSpec)
    {
        int row;
        int col;
        if (int.TryParse(m_rowInputField.text, out row) == false || int.TryParse(m_colInputField.text, out col) == false ||
            row < 1 || col < 1 || row > StageEditorManager.kMaxRowCol || col > StageEditorManager.kMaxRowCol)
        {
            return false;
        }
        if (m_mainTileButtonList.Exists(x => x.m_tileInfo.kind != (int)TileKind.kEmpty) == false)
        {
            return false;
        }

        List<Portal> portals = TMonoSingleton<StageEditorPortalManager>.Instance.EditorPortalList;
        if (portals != null && portals.Exists(x => portals.FindAll(y => y.id == x.id).Count != 2))
        {
            return false;
        }
        List<TileButton> conveyorPortals = m_underTileButtonList.FindAll(x => x.m_tileInfo.kind == (int)TileKind.ConveyorBeltPortal);
        if (conveyorPortals.Exists(x => conveyorPortals.FindAll(y => y.m_tileInfo.count / 10 == x.m_tileInfo.count / 10).Count != 2))
        {
            return false;
        }

        bool isResized = row != m_row || col != m_col;
        sSpec.Row = row;
        sSpec.Column = col;
        sSpec.TileKindPreset = new byte[row * col];
        sSpec.TileColorPreset = new byte[row * col];
        sSpec.TileCountPreset = new byte[row * col];
        sSpec.UnderlayKindPreset = new byte[row * col];
        sSpec.UnderlayColorPreset = new byte[row * col];
        sSpec.UnderlayCountPreset = new byte[row * col];
        sSpec.WrapperKindPreset = new byte[row * col];
        sSpec.WrapperColorPreset = new byte[row * col];
        sSpec.WrapperCountPreset = new byte[row * col];
        for (int i = 0; i < m_mainTileButtonList.Count; i++)
        {
            int r = i / m_col;
            int c = i % m_col;
            if (r >= row || c >= col)
            {
                continue;
            }
            int index = r * col + c;
            writeCell(m_mainTileButtonList[i].m_tileInfo, sSpec.TileKindPreset, sSpec.TileColorPreset, sSpec.TileCountPreset, index);
            writeCell(m_underTileButtonList[i].m_tileInfo, sSpec.UnderlayKindPreset, sSpec.UnderlayColorPreset, sSpec.UnderlayCountPreset, index);
            writeCell(m_overTileButtonList[i].m_tileInfo, sSpec.WrapperKindPreset, sSpec.WrapperColorPreset, sSpec.WrapperCountPreset, index);
        }

        sSpec.Portals = null;
        if (portals != null)
        {
            sSpec.Portals = BPUtillity.CopyData(portals.FindAll(x => x.row < row && x.column < col));
            if (sSpec.Portals.Count == 0)
            {
                sSpec.Portals = null;
            }
        }

        // A new size is drawn at once.
        if (isResized)
        {
            ReSetStageMain();
            InitTiles(sSpec);
        }
        return true;
    }

    private static void writeCell(TileInfo tInfo, byte[] kinds, byte[] colors, byte[] counts, int index)
    {
        kinds[index] = (byte)tInfo.kind;
        colors[index] = (byte)tInfo.color;
        counts[index] = tInfo.count;
    }

    /// <summary>
    /// Turns the layer and column toggles off.
    /// </summary>
    public void DisableToggles()
    {
        m_underToggle.isOn = false;
        m_wrapperToggle.isOn = false;
        m_underObjectToggle.isOn = false;
        foreach (Toggle toggle in m_lineToggleList)
        {
            toggle.isOn = false;
        }
    }

    /// <summary>
    /// Column toggle binding: turning it on opens the column's spawn filter; turning it off closes
    /// the filter, which is refused (the toggle stays on) while no tile is chosen in it.
    /// </summary>
    public void OnClickLine(int col)
    {
        StageEditorManager editor = TMonoSingleton<StageEditorManager>.Instance;
        if (m_lineToggleList[col].isOn)
        {
            editor.LineBlockPanel.Open(col, m_lineToggleList[col].transform.localPosition);
        }
        else if (editor.LineBlockPanel.CloseCheck())
        {
            editor.LineBlockPanel.CloseByToggle();
        }
        else
        {
            m_lineToggleList[col].isOn = true;
            editor.PlayErrorSound();
        }
    }

    public void SetInputfieldNavi()
    {
        TMonoSingleton<StageEditorManager>.Instance.InputFieldNavi.AddSelectTablList(m_rowInputField.gameObject);
        TMonoSingleton<StageEditorManager>.Instance.InputFieldNavi.AddSelectTablList(m_colInputField.gameObject);
    }

    /// <summary>
    /// Takes the deleted pair's marks off the board.
    /// </summary>
    public void DisablePortalItem(int portalId)
    {
        foreach (EditorPortalItem item in m_portalItemList)
        {
            if (item.m_InId == portalId)
            {
                item.DisableItem(Portal.Type.InPortal);
            }
            if (item.m_OutId == portalId)
            {
                item.DisableItem(Portal.Type.OutPortal);
            }
        }
    }

    public void ResetUnderlayViewColor()
    {
        foreach (TileButton button in m_underTileButtonList)
        {
            button.m_tileView.m_baseSpriteRenderer.color = Color.white;
        }
    }

    /// <summary>
    /// Clears both ends of the conveyor portal pair.
    /// </summary>
    public void RemoveConveyorPortal(int portalId)
    {
        foreach (TileButton button in m_underTileButtonList)
        {
            if (button.m_tileInfo.kind == (int)TileKind.ConveyorBeltPortal && button.m_tileInfo.count / 10 == portalId)
            {
                button.m_tileView.m_baseSpriteRenderer.color = Color.white;
                button.InitTileInfo(new TileInfo((byte)TileKind.kEmpty), EditorPanelType.kUnderLayMainPanel);
            }
        }
    }

    /// <summary>
    /// Shows the portal cells for placing a pair, or hides them; after a frame, so the click that
    /// asked does not reach them.
    /// </summary>
    public IEnumerator ActivePortal(bool isActive)
    {
        yield return null;
        m_portalLayer.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Shows the floor layer for placing conveyor portals, or hides it; after a frame.
    /// </summary>
    public IEnumerator ActiveUnderLay(bool isActive)
    {
        yield return null;
        m_underToggle.isOn = isActive;
    }
}
