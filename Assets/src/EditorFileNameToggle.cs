/*
 * A toggle that shows one spec file name; clicking it asks StageEditorManager to switch to that
 * file through ChangeSpecFile.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PelbeLor.Library;

public class EditorFileNameToggle : MonoBehaviour {

    [SerializeField]
    TextMeshProUGUI m_textFileName;

    string m_fileName;

    public void Initialize(string fileName, ToggleGroup tGroup)
    {
        m_textFileName.text = fileName;
        m_fileName = fileName;
        GetComponent<Toggle>().group = tGroup;
    }

    public void OnClickToggle()
    {
        TMonoSingleton<StageEditorManager>.Instance.ChangeSpecFile(m_fileName);
    }
}
