/*
 * Edits the spawnable tile list of a StageSpec through 20 slots: TileButtons created at runtime
 * from a prefab, each paired with a TMP input field for its probability. Initialze must run before
 * InitPanel. InitPanel destroys the previous buttons, builds 20 fresh ones, puts a random-color
 * normal tile in slot 0 and then overwrites slots in order from the spec. SaveNextTiles writes the
 * filled slots back, NextBlockList exposes the live buttons to EditorNextLimitPanel, and the side
 * toggle swaps the main stage view for the magic hat panel.
 */
using ProtoBufClientData;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EditorNextBlockPanel : MonoBehaviour {

    public EditorNextBlockPanel()
    {
    }

   /// <summary>
   /// The same list instance is cleared and refilled by each InitPanel, so a held reference follows
   /// the rebuild.
   /// </summary>
   public List<TileButton> NextBlockList
    {
        get { return m_nextBlockList; }
    }

    private List<TileButton> m_nextBlockList;
    private List<TMP_InputField> m_inputFieldList;

    [SerializeField]
    private Transform m_nextBlockGrid;
    [SerializeField]
    private Transform m_textFieldGrid;

    private const int m_kListMaxNum = 20;

    private Toggle m_magichatToggle;

    /// <summary>
    /// Only the input fields are looked up here. The buttons are created per InitPanel, so
    /// m_nextBlockList starts empty and the first deleteNextTiles has nothing to destroy.
    /// </summary>
    public void Initialze()
    {
        m_nextBlockList = new List<TileButton>();
        m_inputFieldList = new List<TMP_InputField>();

        m_magichatToggle = this.transform.Find( "SideButton" ).GetComponent<Toggle>();

        for ( int i = 0; i < m_kListMaxNum; i++ )
        {
            m_inputFieldList.Add( m_textFieldGrid.transform.Find( string.Format( "InputField ({0})", i ) ).GetComponent<TMP_InputField>() );
        }
        
    }

    public void InitPanel( StageSpec sSpec )
    {
        deleteNextTiles();

        for ( int i = 0; i < m_kListMaxNum; i++ )
        {
            // FindObjectOfType searches the scene on each of the 20 iterations, so an
            // EditorPrefabBox must exist in the scene.
            GameObject tileButton = Object.Instantiate( FindObjectOfType<EditorPrefabBox>().TileButton );
            tileButton.transform.SetParent( m_nextBlockGrid, false );
            tileButton.transform.localScale = new Vector3( StageEditorManager.kButtonScaleValue, StageEditorManager.kButtonScaleValue, 1 );
            m_nextBlockList.Add( tileButton.GetComponent<TileButton>() );
            m_nextBlockList[i].Initialzie( 0, 0, false, EditorPanelType.kNextBlockPanel ); // panel 첫 오픈(데이터 X 상태)이면 아무것도 보이지 않아야 한다
            m_inputFieldList[i].text = "0";
        }
        // Slot 0 defaults to a random-color normal tile, so a spec without spawnable tiles still
        // shows one; a spec with entries overwrites it below.
        m_nextBlockList[0].InitTileInfo( new TileInfo((byte)TileKind.normal, (byte)TileColorInfo.random, 0, 0), EditorPanelType.kNextBlockPanel);
        // Only sSpec is checked for null. Its SpawnableTileInfos is iterated directly, so it must
        // be non-null and hold at most 20 entries.
        if ( sSpec != null )
        {
            int slotIndex = 0;
            foreach ( var spawnTile in sSpec.SpawnableTileInfos )
            {
                m_nextBlockList[slotIndex].InitTileInfo( spawnTile, EditorPanelType.kNextBlockPanel);
                m_inputFieldList[slotIndex].text = spawnTile.probability.ToString();
                slotIndex++;
            }
        }
    }

    private void deleteNextTiles()
    {
        foreach ( TileButton item in m_nextBlockList )
        {
            Destroy( item.gameObject );
        }
        m_nextBlockList.Clear();
    }

    /// <summary>
    /// Returns false when every slot is empty, yet SpawnableTileInfos is still replaced by an empty
    /// list; false, with nothing written, when a filled slot's field is not an int.
    /// </summary>
    public bool SaveNextTiles( StageSpec sSpec )
    {
        int probability;
        for ( int i = 0; i < m_kListMaxNum; i++ )
        {
            if ( m_nextBlockList[i].m_tileInfo.kind != (int)TileKind.kEmpty && int.TryParse( m_inputFieldList[i].text, out probability ) == false )
            {
                return false;
            }
        }

        // Entries follow slot order with empty slots skipped, e.g. filled slots 0 and 2 become
        // entries 0 and 1.
        sSpec.SpawnableTileInfos = new List<global::ProtoBufClientData.TileInfo>();

        bool hasTile = false;
        for ( int i = 0; i < m_kListMaxNum; i++ )
        {
            if ( m_nextBlockList[i].m_tileInfo.kind != (int)TileKind.kEmpty )
            {
                m_nextBlockList[i].m_tileInfo.probability = int.Parse( m_inputFieldList[i].text );
                sSpec.SpawnableTileInfos.Add( m_nextBlockList[i].m_tileInfo );
                hasTile = true;
            }
        }
        return hasTile;
    }

    /// <summary>
    /// Registers the 20 probability fields, in slot order, with the editor's input field
    /// navigation.
    /// </summary>
    public void SetInputfieldNavi()
    {
        for ( int i = 0; i < m_kListMaxNum; i++ )
        {
            PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.InputFieldNavi.AddSelectTablList( m_inputFieldList[i].gameObject );
        }
    }

    /// <summary>
    /// Looks only at the first slot with the same kind and color. It returns true only when that
    /// slot is a different button from the clicked one, so re-picking the tile already on the
    /// clicked button does not count as a duplicate.
    /// </summary>
    public bool HasNextBlock( TileKind tKind, TileColorInfo tColorInfo, TileButton clickedButton )
    {
        for ( int i = 0; i < m_kListMaxNum; i++ )
        {
            if ( m_nextBlockList[i].m_tileInfo.kind == (int)tKind && m_nextBlockList[i].m_tileInfo.color == (int)tColorInfo )
            {
                if ( clickedButton == m_nextBlockList[i] )
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// When on, shows the magic hat panel and hides the main stage view; when off, does the
    /// reverse.
    /// </summary>
    public void OnChangeMagicHatToggle( bool isOn)
    {
        PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.StageMain.gameObject.SetActive( !isOn );
        PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.MagicHatPanel.gameObject.SetActive( isOn);
    }

    public void DisableMagicPanel()
    {
        m_magichatToggle.isOn = false;
    }
}
