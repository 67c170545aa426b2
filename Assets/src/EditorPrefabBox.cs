/*
 * Scene object holding prefab references for the stage editor. Other editor code finds it with
 * FindObjectOfType and instantiates from its fields, as EditorNextBlockPanel does with TileButton.
 */
using UnityEngine;

public class EditorPrefabBox : MonoBehaviour {

    public GameObject EditorConveyorPortalListItem;
    public GameObject EditorPopup;
    public GameObject EditorPortalItem;
    public GameObject EditorPortalListItem;
    public GameObject InputField;
    public GameObject StageScoreItem;
    public GameObject StageToggle;
    public GameObject TileButton;
    public GameObject TypeToggle;
    public GameObject FileNameToggle;

    public EditorPrefabBox()
    {
    }

}
