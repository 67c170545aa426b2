/*
 * A conveyor portal list entry: Initialize stores its portal id, takes that portal's color and
 * joins the toggle group, and clicking makes the id the manager's current portal.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;

public class EditorConveyorPortalListItem : MonoBehaviour
{
    public int PortalId;

    private Image m_buttonImage;

    public void Initialize(int id, ToggleGroup tGroup)
    {
        PortalId = id;
        
        m_buttonImage = GetComponent<Image>();
        m_buttonImage.color = TMonoSingleton<StageEditorConveyorPortalManager>.Instance.GetPortalColor(PortalId);
        GetComponent<Toggle>().group = tGroup;
    }

    public void OnClickItem()
    {
        TMonoSingleton<StageEditorConveyorPortalManager>.Instance.CurrentPortalId = PortalId;
    }
}
