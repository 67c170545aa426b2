/*
 * A toggle in the portal list, tinted with its portal's color. Clicking it makes that portal the
 * manager's current one, and the shared ToggleGroup keeps at most one item on.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorPortalListItem : MonoBehaviour {

    public int PortalId;

    private Image m_buttonImage;

    public void Initialize( int id, ToggleGroup tGroup )
    {
        PortalId = id;

        m_buttonImage = GetComponent<Image>();
        m_buttonImage.color = PelbeLor.Library.TMonoSingleton<StageEditorPortalManager>.Instance.GetPortalColor( PortalId );
        GetComponent<Toggle>().group = tGroup;
    }

    public void OnClickItem()
    {
        PelbeLor.Library.TMonoSingleton<StageEditorPortalManager>.Instance.CurrentPortalId = PortalId;
    }
}
