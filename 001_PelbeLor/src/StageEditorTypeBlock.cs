using PelbeLor.Library;
using ProtoBufClientData;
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
    /// Toggle binding; turning off does nothing. The brush is made by the first tile loaded into
    /// the current-tile panel, so a kind chosen before that loads a new tile of the kind.
    /// </summary>
    public void OnClickChange(bool isOn)
    {
        StageEditorManager editor = TMonoSingleton<StageEditorManager>.Instance;
        if (isOn == true)
        {
            if (editor.CurrrentTileInfo == null)
            {
                editor.SetCurrentTileEvent(new TileInfo((byte)m_tileKind));
            }
            editor.SetCurrentTileKind(m_tileKind);
        }
    }
}
