using PelbeLor.Library;
using ProtoBufClientData;
using UnityEngine;

/// <summary>
/// One tile slot of the editor: a cell of a board layer or a slot of a side panel. It shows its
/// TileInfo and, when clicked, takes the current brush tile as its panel allows.
/// </summary>
public class TileButton : MonoBehaviour
{
    public TileInfo m_tileInfo;
    public DefaultTileView m_tileView;

    private int m_row;
    private int m_col;
    // Board cells show the blank tile when empty, so the grid stays visible; panel slots show
    // nothing.
    private bool m_isShowBlank;
    private EditorPanelType m_panelType;

    public int Row
    {
        get { return m_row; }
    }

    public int Col
    {
        get { return m_col; }
    }

    public EditorPanelType PanelType
    {
        get { return m_panelType; }
    }

    public void Initialzie(int row, int col, bool isShowBlank, EditorPanelType panelType)
    {
        m_row = row;
        m_col = col;
        m_isShowBlank = isShowBlank;
        InitTileInfo(new TileInfo((byte)TileKind.kEmpty), panelType);
    }

    /// <summary>
    /// Keeps tInfo itself: the panels write the probability into it and hand it to the spec.
    /// </summary>
    public void InitTileInfo(TileInfo tInfo, EditorPanelType panelType)
    {
        m_tileInfo = tInfo;
        m_panelType = panelType;

        TileKind kind = (TileKind)tInfo.kind;
        TileColorInfo color = (TileColorInfo)tInfo.color;
        if (kind == TileKind.kEmpty)
        {
            m_tileView.SetSprite(m_isShowBlank ? TMonoSingleton<TileSpriteManager>.Instance.TileBlank : null);
            m_tileView.SetOverlay(null);
            return;
        }

        m_tileView.SetSprite(TMonoSingleton<TileSpriteManager>.Instance.GetBaseSprite(kind, color, tInfo.count));
        if (tInfo.count == 0)
        {
            m_tileView.SetOverlay(null);
        }
        else if (kind == TileKind.UnderlayerObject)
        {
            m_tileView.SetOverlay(TMonoSingleton<TileSpriteManager>.Instance.GetUnderlayObjectSprite(tInfo.color, tInfo.count));
        }
        else
        {
            m_tileView.SetOverlay(TMonoSingleton<TileSpriteManager>.Instance.GetOverlaySprite(kind, color, tInfo.count));
        }
    }

    /// <summary>
    /// Button binding. A goal or spawn slot refuses a tile that another slot already holds (with
    /// the error sound); a spawn slot change is shown on the limit and line panels; a board cell
    /// is painted by the board.
    /// </summary>
    public void OnClickTile()
    {
        StageEditorManager editor = TMonoSingleton<StageEditorManager>.Instance;
        TileInfo brush = editor.CurrrentTileInfo;
        TileKind kind = (TileKind)brush.kind;
        TileColorInfo color = (TileColorInfo)brush.color;

        switch (m_panelType)
        {
            case EditorPanelType.kClearConditionPanel:
                if (kind != TileKind.kEmpty && editor.ClearCondition.HasClearCondition(kind, color, this))
                {
                    editor.PlayErrorSound();
                    return;
                }
                InitTileInfo(new TileInfo((byte)kind, (byte)color), m_panelType);
                break;
            case EditorPanelType.kNextBlockPanel:
                if (kind != TileKind.kEmpty && editor.NextBlockPanel.HasNextBlock(kind, color, this))
                {
                    editor.PlayErrorSound();
                    return;
                }
                InitTileInfo(new TileInfo((byte)kind, (byte)color, brush.count, 0), m_panelType);
                editor.NextLimitPanel.UpdatePanelInfo();
                editor.LineBlockPanel.UpdateLineTiles();
                break;
            case EditorPanelType.kMagicBoxPanel:
                InitTileInfo(new TileInfo((byte)kind, (byte)color, brush.count, 0), m_panelType);
                break;
            default:
                editor.StageMain.PaintTile(m_row, m_col);
                break;
        }
    }
}
