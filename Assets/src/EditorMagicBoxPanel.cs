/*
 * Edits the magic hat tile list of a StageSpec through 28 fixed slots, each a TileButton paired
 * with an InputField holding its probability. Initialize must run first: it looks up the slot
 * children by name and hides the panel. InitPanel then blanks every slot and fills them in list
 * order from the spec, and SaveMagicHatTiles writes the filled slots back. DisablePanel hides this
 * panel and shows the editor's main stage view again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditorMagicBoxPanel : MonoBehaviour {

    public EditorMagicBoxPanel()
    {
    }

    private List<TileButton> m_tilebuttonList;
    private List<InputField> m_inputFieldList;

    /// <summary>
    /// Slot count. Initialize expects children numbered 0 to 27 under MainPanel and TextPanel, and
    /// InitPanel needs the spec to hold at most 28 entries.
    /// </summary>
    private const int m_kItemMaxNum = 28;

    public void Initialize()
    {
        m_tilebuttonList = new List<TileButton>();
        m_inputFieldList = new List<InputField>();

        for ( int i = 0; i < m_kItemMaxNum; i++ )
        {
            m_tilebuttonList.Add( this.transform.Find( "MainPanel/MagicTileButton (" + i + ")" ).GetComponent<TileButton>() );
            m_inputFieldList.Add( this.transform.Find( "TextPanel/InputField" + i ).GetComponent<InputField>() );
        }

        gameObject.SetActive( false );
    }

    public void InitPanel( StageSpec sSpec )
    {
        for ( int i = 0; i < m_kItemMaxNum; i++ )
        {
            m_tilebuttonList[i].Initialzie( 0, 0, false, EditorPanelType.kMagicBoxPanel );
            m_inputFieldList[i].text = "0";
        }

        // j counts spec entries, so the first n slots take the n saved tiles and the rest stay
        // blank with probability text "0".
        int j = 0;
        if ( sSpec.MagicHatTileInfos != null )
        {
            foreach ( var tInfo in sSpec.MagicHatTileInfos )
            {
                m_tilebuttonList[j].InitTileInfo( tInfo, EditorPanelType.kMagicBoxPanel );
                m_inputFieldList[j].text = tInfo.probability.ToString();
                j++;
            }
        }
    }

    /// <summary>
    /// False, with nothing written, when a slot holding a tile has a field that is not an int.
    /// </summary>
    public bool SaveMagicHatTiles( StageSpec sSpec )
    {
        int probability;
        for ( int i = 0; i < m_kItemMaxNum; i++ )
        {
            if ( m_tilebuttonList[i].m_tileInfo.kind != (int)TileKind.kEmpty && int.TryParse( m_inputFieldList[i].text, out probability ) == false )
            {
                return false;
            }
        }

        // Once every field is known to parse, the spec list is reused or created, then refilled in
        // slot order. Empty slots in between are skipped, so filled slots 0 and 3 become entries 0
        // and 1.
        if ( sSpec.MagicHatTileInfos == null )
        {
            sSpec.MagicHatTileInfos = new List<global::ProtoBufClientData.TileInfo>();
        }
        else
        {
            sSpec.MagicHatTileInfos.Clear();
        }

        bool hasTile = false;
        for ( int i = 0; i < m_kItemMaxNum; i++ )
        {
            if ( m_tilebuttonList[i].m_tileInfo.kind != (int)TileKind.kEmpty )
            {
                // Only slots holding a tile are read; their field texts were checked above.
                m_tilebuttonList[i].m_tileInfo.probability = int.Parse( m_inputFieldList[i].text );
                sSpec.MagicHatTileInfos.Add( m_tilebuttonList[i].m_tileInfo );
                hasTile = true;
            }
        }

        // With no filled slot the list is set to null rather than left empty.
        if ( !hasTile )
        {
            sSpec.MagicHatTileInfos = null;
        }

        return true;
    }

    public void DisablePanel()
    {
        this.gameObject.SetActive( false );
        PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.StageMain.gameObject.SetActive( true );

    }
}
