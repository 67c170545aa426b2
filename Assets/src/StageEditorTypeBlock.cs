using PelbeLor.Library;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One toggle of the kind palette: turning it on makes its kind the brush kind.
/// </summary>
public class StageEditorTypeBlock : MonoBehaviour
{
    private TileKind m_tileKind;

    public TileKind TileKind
    {
        get { return m_tileKind; }
    }

    /// <summary>
    /// Enum.GetValues gives an aliased kind once per name (kBlock and normal, magicBox and
    /// MagicBox), so a second block of a kind leaves the palette: it is taken off the kind
    /// panel's list and destroyed.
    /// </summary>
    public void Initialize(TileKind kind)
    {
        Toggle toggle = GetComponent<Toggle>();
        EditorKindPanel kindPanel = transform.parent.parent.GetComponent<EditorKindPanel>();
        if (kindPanel.TypeToggleList.Exists(x => x != toggle && x.GetComponent<StageEditorTypeBlock>().TileKind == kind))
        {
            kindPanel.TypeToggleList.Remove(toggle);
            Destroy(gameObject);
            return;
        }

        m_tileKind = kind;
        transform.Find("Label").GetComponent<TextMeshProUGUI>().text = kind.ToString();
    }

    public void SetToggleGroup(ToggleGroup tGroup)
    {
        GetComponent<Toggle>().group = tGroup;
    }

    /// <summary>
    /// Toggle binding; turning off does nothing.
    /// </summary>
    public void OnClickChange(bool isOn)
    {
        if (isOn == true)
        {
            TMonoSingleton<StageEditorManager>.Instance.SetCurrentTileKind(m_tileKind);
        }
    }
}
