/*
 * A toggle row in the score editor's file list. Initialize shows the file name, joins the shared
 * toggle group and finds the ScoreEditorManager. OnClickToggle then asks that manager to load the
 * file, so Initialize must run first.
 */
using PelbeLor.Library;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoreEditorFileToggle : MonoBehaviour
{
    string m_fileName;

    [SerializeField]
    TextMeshProUGUI m_textFileName;

    ScoreEditorManager m_scoreEditorManager;

    public void Initialize(string fileName, ToggleGroup tGroup)
    {
        m_textFileName.text = fileName;
        m_fileName = fileName;
        GetComponent<Toggle>().group = tGroup;
        m_scoreEditorManager = FindObjectOfType<ScoreEditorManager>();
    }

    public void OnClickToggle()
    {
        m_scoreEditorManager.ChangeSpecFile(m_fileName);
    }
}
