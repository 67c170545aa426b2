/*
 * Holds two sprite lists set in the inspector; it has no methods.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class MapEditorStageMap : MonoBehaviour {

    public List<Sprite> EnableStageList;
    public List<Sprite> DisableStageList;
}
