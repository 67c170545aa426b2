/*
 * Edits per-tile spawn caps, the most allowed on the board and the most allowed in the stage, for
 * the tiles chosen in EditorNextBlockPanel. It owns no tile buttons: UpdatePanelInfo borrows the
 * next block panel's button list and copies each button's base and overlay sprites into 20 sprite
 * slots, so slot i here mirrors next block slot i. Initialze looks up the sprite renderers and the
 * two columns of TMP fields. InitPanel blanks everything, mirrors the next block slots and loads
 * caps from the spec by matching kind and color; SaveSpawnTileLimit writes them back.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class EditorNextLimitPanel : MonoBehaviour {

    private List<SpriteRenderer> m_nextBlockBaseImageList;
    private List<SpriteRenderer> m_nextBlockEyeImageList;
    private List<SpriteRenderer> m_nextBlockOverlayImageList;
    private List<TMP_InputField> m_inputMaxInStageList;
    private List<TMP_InputField> m_inputMaxInBoardList;
    /// <summary>
    /// Not created here. UpdatePanelInfo points it at the next block panel's list, so InitPanel or
    /// UpdatePanelInfo must run before SaveSpawnTileLimit.
    /// </summary>
    private List<TileButton> m_nextBlockList;

    /// <summary>
    /// Must match the next block panel's slot count, since both save loops index 20 entries of the
    /// borrowed list.
    /// </summary>
    private const int m_kListMaxNum = 20;

    public EditorNextLimitPanel()
    {
    }

    public void Initialze()
    {
        m_nextBlockBaseImageList = new List<SpriteRenderer>();
        m_nextBlockEyeImageList = new List<SpriteRenderer>();
        m_nextBlockOverlayImageList = new List<SpriteRenderer>();
        m_inputMaxInStageList = new List<TMP_InputField>();
        m_inputMaxInBoardList = new List<TMP_InputField>();

        for ( int i = 0; i < m_kListMaxNum; i++ )
        {
            m_nextBlockBaseImageList.Add( this.transform.Find( "MainPanel/NextLimitTile (" + i + ")/Base" ).GetComponent<SpriteRenderer>() );
            m_nextBlockEyeImageList.Add( this.transform.Find( "MainPanel/NextLimitTile (" + i + ")/Eye" ).GetComponent<SpriteRenderer>() );
            m_nextBlockOverlayImageList.Add( this.transform.Find( "MainPanel/NextLimitTile (" + i + ")/Overlay" ).GetComponent<SpriteRenderer>() );
            m_inputMaxInBoardList.Add( this.transform.Find( "InputMaxInBoard/NextInput (" + i + ")" ).GetComponent<TMP_InputField>() );
            m_inputMaxInStageList.Add( this.transform.Find( "InputMaxInStage/NextInput (" + i + ")" ).GetComponent<TMP_InputField>() );
        }
    }

    public void InitPanel( StageSpec sSpec )
    {
        // deleteNextTiles sets every cap to "00" and every sprite to blank. UpdatePanelInfo then
        // copies sprites and resets the caps of empty slots to "0", so a filled slot with no
        // matching limit keeps "00", which parses as 0.
        deleteNextTiles();
        UpdatePanelInfo();

        if ( sSpec.SpawnTileLimits != null )
        {
            int findIndex = -1;
            foreach (ProtoBufClientData.TileLimit tLimit in sSpec.SpawnTileLimits)
            {
                findIndex = -1;
                // Takes the first slot with the same color and kind. A limit whose tile is not
                // among the next blocks is not shown, and if two slots hold the same tile only the
                // first shows it.
                findIndex = m_nextBlockList.FindIndex( x => x.m_tileInfo.color == tLimit.color && x.m_tileInfo.kind == tLimit.kind );
                if (findIndex != -1)
                {
                    m_inputMaxInBoardList[findIndex].text = tLimit.maxInBoard.ToString();
                    m_inputMaxInStageList[findIndex].text = tLimit.maxInStage.ToString();
                }
            }
        }
    }

    public void UpdatePanelInfo()
    {
        int index = 0;
        m_nextBlockList = PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.NextBlockPanel.NextBlockList;
        foreach( TileButton item in m_nextBlockList)
        {
            // Eye sprites keep the blank set by deleteNextTiles; only base and overlay are copied.
            m_nextBlockBaseImageList[index].sprite = item.m_tileView.m_baseSpriteRenderer.sprite;
            m_nextBlockOverlayImageList[index].sprite = item.m_tileView.m_overlaySpriteRenderer.sprite;
            if ( item.m_tileInfo.kind == (int)TileKind.kEmpty )
            {
                m_inputMaxInBoardList[index].text = "0";
                m_inputMaxInStageList[index].text = "0";
            }
            index++;
        }
    }

    private void deleteNextTiles()
    {
        foreach( TMP_InputField item in m_inputMaxInStageList)
        {
            item.text = "00";
        }
        foreach( TMP_InputField item in m_inputMaxInBoardList)
        {
            item.text = "00";
        }
        for( int i=0; i < m_kListMaxNum; i++)
        {
            m_nextBlockBaseImageList[i].sprite = PelbeLor.Library.TMonoSingleton<TileSpriteManager>.Instance.TileBlank;
            m_nextBlockEyeImageList[i].sprite = PelbeLor.Library.TMonoSingleton<TileSpriteManager>.Instance.TileBlank;
            m_nextBlockOverlayImageList[i].sprite = PelbeLor.Library.TMonoSingleton<TileSpriteManager>.Instance.TileBlank;
        }
    }

    /// <summary>
    /// Rebuilds SpawnTileLimits from slots with a tile and at least one nonzero cap. False, with
    /// nothing written, when a cap of a slot with a tile is not a number from 0 to 255.
    /// </summary>
    public bool SaveSpawnTileLimit( StageSpec sSpec )
    {
        byte maxInBoard = 0;
        byte maxInStage = 0;
        bool isNew = true;
        bool isChanged = false;

        for (int i = 0; i < m_kListMaxNum; i++)
        {
            // The stage field is parsed only when the board field parsed. Text such as "300", "-1"
            // or "" fails byte.TryParse.
            if ( m_nextBlockList[i].m_tileInfo.kind != (int)TileKind.kEmpty && ( byte.TryParse( m_inputMaxInBoardList[i].text, out maxInBoard ) == false || byte.TryParse( m_inputMaxInStageList[i].text, out maxInStage ) == false ) )
            {
                return false;
            }
        }

        for (int i = 0; i < m_kListMaxNum; i++)
        {
            if ( m_nextBlockList[i].m_tileInfo.kind != (int)TileKind.kEmpty )
            {
                // set input data
                maxInBoard = byte.Parse( m_inputMaxInBoardList[i].text );
                // Both caps are parsed as byte; the check above refused text outside 0 to 255.
                maxInStage = byte.Parse( m_inputMaxInStageList[i].text );
                // A slot whose caps are both 0 adds no limit; board 3 with stage 0 still adds one.
                if ( maxInBoard != 0 || maxInStage != 0 )
                {
                    // The first limit added replaces SpawnTileLimits with a fresh list, since
                    // either branch assigns a new one. Earlier limits are therefore never kept.
                    if ( isNew )
                    {
                        if ( sSpec.SpawnTileLimits == null )
                        {
                            sSpec.SpawnTileLimits = new List<global::ProtoBufClientData.TileLimit>();
                        }
                        else
                        {
                            sSpec.SpawnTileLimits = new List<global::ProtoBufClientData.TileLimit>();
                        }
                        isNew = false;
                    }
                    ProtoBufClientData.TileLimit tlm = new ProtoBufClientData.TileLimit();
                    tlm.color = m_nextBlockList[i].m_tileInfo.color;
                    tlm.kind = m_nextBlockList[i].m_tileInfo.kind;
                    tlm.maxInBoard = maxInBoard;
                    tlm.maxInStage = maxInStage;
                    sSpec.SpawnTileLimits.Add( tlm );
                    isChanged = true;
                }
            }
        }

        // changed value all 0?
        if ( !isChanged && sSpec.SpawnTileLimits != null)
        {
            sSpec.SpawnTileLimits = null;
        }
        return true;
    }

    /// <summary>
    /// Registers the board field and then the stage field of each slot, so navigation alternates
    /// between the two columns.
    /// </summary>
    public void SetInputfieldNavi()
    {
        for ( int i = 0; i < m_kListMaxNum; i++ )
        {
            PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.InputFieldNavi.AddSelectTablList( m_inputMaxInBoardList[i].gameObject );
            PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.InputFieldNavi.AddSelectTablList( m_inputMaxInStageList[i].gameObject );
        }
    }
}
