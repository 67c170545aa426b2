using PelbeLor.Library;
using ProtoBufClientData;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The teleport portals of the stage being edited. A pair is placed in two clicks, the in portal
/// first; it takes the lowest free id and the out portal takes the same id.
/// </summary>
public class StageEditorPortalManager : TMonoSingleton<StageEditorPortalManager>
{
    // Null until the stage has a portal.
    public List<Portal> EditorPortalList = null;
    public int CurrentPortalId = 0;
    public bool IsInPortal = true;

    /// <summary>
    /// Returns the portal's id, or -1 when the cell already holds an end of that type or the
    /// other end of the same pair.
    /// </summary>
    public int AddPortal(int row, int col, Portal.Type pType)
    {
        if (EditorPortalList == null)
        {
            EditorPortalList = new List<Portal>();
        }

        int portalId = CurrentPortalId;
        if (pType == Portal.Type.InPortal)
        {
            for (portalId = 0; EditorPortalList.Exists(x => x.id == portalId); portalId++)
            {
            }
        }

        if (EditorPortalList.Exists(x => x.row == row && x.column == col && (x.type == pType || x.id == portalId)))
        {
            return -1;
        }

        Portal portal = new Portal();
        portal.id = portalId;
        portal.row = row;
        portal.column = col;
        portal.type = pType;
        EditorPortalList.Add(portal);
        CurrentPortalId = portalId;
        return portalId;
    }

    /// <summary>
    /// Removes both ends of the pair.
    /// </summary>
    public void DeletePortal(int id)
    {
        EditorPortalList.RemoveAll(x => x.id == id);
    }

    /// <summary>
    /// Portals take the conveyor portals' colours, by id.
    /// </summary>
    public Color GetPortalColor(int id)
    {
        return TMonoSingleton<StageEditorConveyorPortalManager>.Instance.GetPortalColor(id);
    }
}
