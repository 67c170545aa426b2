/*
 * One board cell in the portal editor. It can hold an in portal and an out portal, each shown by
 * its own sprite tinted with the portal's color. Clicks alternate between placing an in and an out
 * portal through the shared IsInPortal flag of StageEditorPortalManager, which also hands out
 * portal ids. Placing an out portal completes a pair and adds it to the editor's portal list.
 * SetPortalInfo sets the cell position and any loaded id, and DisableItem clears one side.
 */
using UnityEngine;

public class EditorPortalItem : MonoBehaviour {

    public EditorPortalItem()
    {

    }

    /// <summary>
    /// -1 means no portal on that side; Initialize and DisableItem reset to it.
    /// </summary>
    public int m_InId;
    public int m_OutId;

    private int m_row;
    private int m_col;

    private SpriteRenderer m_imgIn;
    private SpriteRenderer m_imgOut;

    public void Initialize()
    {
        m_imgIn = this.transform.Find( "In" ).GetComponent<SpriteRenderer>();
        m_imgOut = this.transform.Find( "Out" ).GetComponent<SpriteRenderer>();
        m_imgIn.gameObject.SetActive( false );
        m_imgOut.gameObject.SetActive( false );

        m_InId = -1;
        m_OutId = -1;
    }

    public void OnClickItem()
    {
        // The manager's flag decides which side this click places and is flipped at the end, so
        // successive clicks on any cells alternate in, out, in.
        ProtoBufClientData.Portal.Type pType = PelbeLor.Library.TMonoSingleton<StageEditorPortalManager>.Instance.IsInPortal ? ProtoBufClientData.Portal.Type.InPortal : ProtoBufClientData.Portal.Type.OutPortal;

        int portalId = PelbeLor.Library.TMonoSingleton<StageEditorPortalManager>.Instance.AddPortal( m_row, m_col, pType );
        // When AddPortal returns -1 the flag is not flipped, so the next click tries the same side
        // again.
        if ( portalId == -1 )
        {
            return; // portal over
        }

        // After an out portal, the warning goes back to asking for an in portal, the stage view's
        // portal mode is switched off, and the id joins the editor's list.
        if ( pType == ProtoBufClientData.Portal.Type.OutPortal )
        {
            PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.SetPortalWarnning( "IN", false );
            StartCoroutine( PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.StageMain.ActivePortal( false ) );
            PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.AddPortalList( portalId );
            m_OutId = portalId;
        }
        else
        {
            PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance.SetPortalWarnning( "Out", true );
            m_InId = portalId;
        }
        SetPortalImage( pType );
        PelbeLor.Library.TMonoSingleton<StageEditorPortalManager>.Instance.IsInPortal = !PelbeLor.Library.TMonoSingleton<StageEditorPortalManager>.Instance.IsInPortal; //변수명직관(클릭시 상태전환)
    }

    public void SetPortalInfo( int row, int col, int portalID = -1, ProtoBufClientData.Portal.Type pType = ProtoBufClientData.Portal.Type.InPortal )
    {
        if ( pType == ProtoBufClientData.Portal.Type.InPortal )
        {
            m_InId = portalID;
        }
        else
        {
            m_OutId = portalID;
        }

        // The id for the given side is stored first because SetPortalImage reads it for the color.
        // The position is stored even when portalID is -1, so an empty cell still knows where a
        // click places a portal.
        if (portalID != -1)
        {
            SetPortalImage( pType );
        }
        m_row = row;
        m_col = col;
    }

    public void SetPortalImage( ProtoBufClientData.Portal.Type pType )
    {
        if ( pType == ProtoBufClientData.Portal.Type.InPortal )
        {
            m_imgIn.color = PelbeLor.Library.TMonoSingleton<StageEditorPortalManager>.Instance.GetPortalColor( m_InId );
            m_imgIn.gameObject.SetActive( true );
        }
        else
        {
            m_imgOut.color = PelbeLor.Library.TMonoSingleton<StageEditorPortalManager>.Instance.GetPortalColor( m_OutId );
            m_imgOut.gameObject.SetActive( true );
        }
    }

    public void DisableItem( ProtoBufClientData.Portal.Type pType )
    {
        if ( pType == ProtoBufClientData.Portal.Type.InPortal )
        {
            m_imgIn.gameObject.SetActive( false );
            m_InId = -1;
        }
        else
        {
            m_imgOut.gameObject.SetActive( false );
            m_OutId = -1;
        }
    }
}
