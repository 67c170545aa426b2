/*
 * Makes this block's TileColor the editor's current tile color when its toggle turns on; turning
 * it off is ignored.
 */
using PelbeLor.Library;
using UnityEngine;

public class StageEditorColorBlock : MonoBehaviour
{
    public TileColorInfo TileColor;

    public void OnClickChange(bool isOn)
    {
        if (isOn == true)
        {
            TMonoSingleton<StageEditorManager>.Instance.SetCurrentTileColor(TileColor);
        }
    }
}
