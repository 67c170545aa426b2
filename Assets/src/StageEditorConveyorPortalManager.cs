/*
 * Tracks which conveyor portal IDs are in use and pairs the two ends of a portal. StartBatching
 * arms a two-step placement. The next two distinct cells passed to BatchProcess then share one new
 * ID: the first cell reserves it, and the second finishes the pair and adds it to the editor's
 * list. AddPortal hands out the lowest free ID, and GetPortalColor gives each ID a colour that
 * repeats every nine IDs.
 */
using PelbeLor.Library;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageEditorConveyorPortalManager : TMonoSingleton<StageEditorConveyorPortalManager>
{
    public List<int> EditorConveyorPortalList = null;
    public int CurrentPortalId = 0;

    public bool isBatching = false;
    /// <summary>
    /// Cells still to place in the current pair: 2 after StartBatching, 1 after the first cell, 0
    /// when done.
    /// </summary>
    private int remainBatchCount = 0;

    public bool IsInPortal = true;

    /// <summary>
    /// The last cell handled, so the same cell reported twice in a row is ignored; -1 means none.
    /// </summary>
    public int lastBatchRow = -1;
    public int lastBatchColumn = -1;

    private int lastPortalID = -1;

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }

    public bool StartBatching()
    {
        // A pair already in progress is not restarted.
        if (isBatching == true)
        {
            return false;
        }
        isBatching = true;
        remainBatchCount = 2;
        return true;
    }

    public bool BatchProcess(int row, int column, out int portalID)
    {
        portalID = 0;
        // A repeated call for the same cell returns false without using up a step.
        if (this.lastBatchRow == row && this.lastBatchColumn == column)
        {
            return false;
        }

        this.lastBatchRow = row;
        this.lastBatchColumn = column;

        // First cell: reserves a new ID and keeps it for the second cell.
        if (remainBatchCount == 2)
        {
            portalID = AddPortal();
            // With no free ID left the cell is refused.
            if (portalID == -1)
            {
                return false;
            }
            this.lastPortalID = portalID;
            TMonoSingleton<StageEditorManager>.Instance.SetPortalWarnning("2", true);
        }
        else if (remainBatchCount == 1)
        {
            // Second cell: reuses the reserved ID, clears the warning and ends batching. It also
            // resets the last cell and ID so the next pair starts fresh.
            portalID = this.lastPortalID;
            TMonoSingleton<StageEditorManager>.Instance.SetPortalWarnning(string.Empty, false);
            isBatching = false;
            TMonoSingleton<StageEditorManager>.Instance.AddConveyorPortalListItem(portalID);

            this.lastBatchRow = -1;
            this.lastBatchColumn = -1;

            this.lastPortalID = -1;
        }
        remainBatchCount--;
        return true;
    }

    public void ClearPortalList()
    {
        EditorConveyorPortalList.Clear();
    }

    public int AddPortal()
    {
        if (EditorConveyorPortalList == null)
        {
            EditorConveyorPortalList = new List<int>();
        }

        int newPortalID;
        // Takes the lowest ID from 0 to 24 not yet in use; when all 25 are taken the loop ends at
        // 25, which is added while it is free. With 25 taken too no ID is left and -1 is returned.
        for (newPortalID = 0; newPortalID < 25; newPortalID++)
        {
            if (EditorConveyorPortalList.Contains(newPortalID) == false)
            {
                break;
            }
        }

        if (EditorConveyorPortalList.Contains(newPortalID) == true)
        {
            return -1;
        }

        EditorConveyorPortalList.Add(newPortalID);
        return newPortalID;
    }

    public void ResetPortal()
    {
        if (EditorConveyorPortalList == null)
        {
            EditorConveyorPortalList = new List<int>();
        }

        EditorConveyorPortalList.Clear();
    }

    public void InitPortal(int portalID)
    {
        // Registers a known ID without allocating a new one. Because present IDs are skipped,
        // adding the same ID twice keeps one entry.
        if (EditorConveyorPortalList.Contains(portalID) == true)
        {
            return;
        }
        EditorConveyorPortalList.Add(portalID);
    }

    public void DeletePortal(int id)
    {
        // Removes every copy of the ID, then asks StageMain to remove the portal with that ID.
        EditorConveyorPortalList.RemoveAll(x => x == id);

        TMonoSingleton<StageEditorManager>.Instance.StageMain.RemoveConveyorPortal(id);
    }

    public Color GetPortalColor(int id)
    {
        Color color = Color.white;
        // Colours repeat every nine IDs: 0, 9 and 18 are red, and 25 (25 % 9 = 7) is gray. A
        // negative ID gives a negative remainder and stays white.
        switch (id % 9)
        {
            case 0:
                color = Color.red;
                break;
            case 1:
                color = Color.green;
                break;
            case 2:
                color = Color.blue;
                break;
            case 3:
                color = Color.cyan;
                break;
            case 4:
                color = Color.magenta;
                break;
            case 5:
                color = Color.yellow;
                break;
            case 6:
                color = Color.white;
                break;
            case 7:
                color = Color.gray;
                break;
            case 8:
                color = Color.black;
                break;
        }
        return color;
    }
}
