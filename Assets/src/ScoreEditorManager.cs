/*
 * Drives the score editor screen. It builds 30 score rows, 15 per column, and shows the selected
 * data file's stage specs 30 per page. It also imports and exports their four star scores as CSV.
 * ChangeSpecFile loads a file's list and resets to page 1, and ChangePage fills the rows from that
 * list. The mouse wheel and page buttons only change the page number and call ChangePage. Save and
 * Back stop with a popup unless the data manager's score check passes.
 */
using PelbeLor.Library;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoreEditorManager : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI m_textMaxPage;

    [SerializeField]
    TextMeshProUGUI m_textCurrentPage;

    [SerializeField]
    EditorPopUp m_popUp;

    [SerializeField]
    Transform m_fileNameRectTrans;

    [SerializeField]
    GameObject m_scoreEditorFileToggle;

    /// <summary>
    /// Holds 30 rows, left column first, so index i shows the page's (i+1)th stage.
    /// </summary>
    List<StageScoreItem> m_scoreList;
    int m_currentPageNum = 1;
    int m_maxPageNum = 1;

    /// <summary>
    /// Must equal the 15 + 15 rows built in Start, because ChangePage and the Tab registration
    /// index m_scoreList up to this count.
    /// </summary>
    const int m_kPageMaxStageNum = 30;
    /// <summary>
    /// Four score input fields per row, registered row by row, so Tab moves across a row and then
    /// on to the next row.
    /// </summary>
    const int m_kInputfieldMaxNum = 4;

    InputFieldNavigation m_inputFieldNavi;

    const string m_kMouseWheel = "Mouse ScrollWheel";

    float m_wheelValue;

    List<StageSpec> m_currentStageSpecList;
    string m_currentfileName;

    private void Start()
    {
        m_scoreList = new List<StageScoreItem>();
        var parent = GameObject.Find("Canvas/ScorePanel/Center/InnerBack/LeftLayout").transform;
        for (int i = 0; i < 15; i++)
        {
            GameObject newScoreItem = Instantiate(FindObjectOfType<EditorPrefabBox>().StageScoreItem);
            newScoreItem.transform.SetParent(parent, false);
            m_scoreList.Add(newScoreItem.GetComponent<StageScoreItem>());
        }

        parent = GameObject.Find("Canvas/ScorePanel/Center/InnerBack/RightLayout").transform;

        for (int i = 0; i < 15; i++)
        {
            GameObject newScoreItem = Instantiate(FindObjectOfType<EditorPrefabBox>().StageScoreItem);
            newScoreItem.transform.SetParent(parent, false);
            m_scoreList.Add(newScoreItem.GetComponent<StageScoreItem>());
        }

        m_inputFieldNavi = GameObject.Find("InputFieldNavigation").GetComponent<InputFieldNavigation>();

        // Registers 120 fields (30 rows × 4) with the Tab navigator.
        for (int i = 0; i < m_kPageMaxStageNum; i++)
        {
            for (int j = 0; j < m_kInputfieldMaxNum; j++)
            {
                m_inputFieldNavi.AddSelectTablList(m_scoreList[i].ScoreInputFields[j].gameObject);
            }
        }

        foreach (KeyValuePair<string, List<StageSpec>> pair in TMonoSingleton<EditorStageDataManager>.Instance.StageSpecDict)
        {
            SetFileNameScroll(pair.Key);
        }

        // Loads "StageData" first, matching the toggle that SetFileNameScroll turns on for that
        // name.
        ChangeSpecFile("StageData");
        m_popUp.Initialzie();
        m_currentPageNum = 1;
    }

    void SetFileNameScroll(string fileName)
    {
        GameObject fileToggle = Instantiate(m_scoreEditorFileToggle);
        fileToggle.transform.SetParent(m_fileNameRectTrans, false);
        fileToggle.transform.localScale = Vector3.one;
        ScoreEditorFileToggle fileToggleScript = fileToggle.GetComponent<ScoreEditorFileToggle>();
        fileToggleScript.GetComponent<Toggle>().isOn = fileName.Equals("StageData");
        fileToggleScript.Initialize(fileName, m_fileNameRectTrans.GetComponent<ToggleGroup>());
    }

    private void Update()
    {
        m_wheelValue = Input.GetAxis(m_kMouseWheel);

        // A positive wheel value goes back a page and a negative one goes forward; ChangePage
        // clamps the result.
        if(m_wheelValue > 0)
        {
            m_currentPageNum--;
            ChangePage();
        }
        else if(m_wheelValue < 0)
        {
            m_currentPageNum++;
            ChangePage();
        }
    }

    private void ChangePage()
    {
        // An out-of-range page is clamped and the method returns without redrawing, so scrolling
        // past either end leaves the rows as they are.
        if (m_currentPageNum <= 0)
        {
            m_currentPageNum = 1;
            return;
        }
        else if(m_currentPageNum > m_maxPageNum)
        {
            m_currentPageNum = m_maxPageNum;
            return;
        }

        m_textCurrentPage.text = m_currentPageNum.ToString();
        int stageNum;
        for (int i = 1; i <= m_kPageMaxStageNum; i++)
        {
            // Page p shows stages 30*(p-1)+1 onward. For example, page 2 with i=1 gives stage 31,
            // and i=30 gives stage 60.
            stageNum = (m_kPageMaxStageNum * (m_currentPageNum-1)) + i;
            // Rows whose stage number is above the list count are hidden.
            if (stageNum <= m_currentStageSpecList.Count)
            { 
                m_scoreList[i - 1].gameObject.SetActive(true);
                // Stages are looked up by Number, not by list position. If a number in range is
                // missing, the loop stops there and later rows keep what they showed before.
                StageSpec stageSpec = m_currentStageSpecList.Find(x => x.Number == stageNum);
                if (stageSpec == null)
                {
                    return;
                }
                m_scoreList[i - 1].SetStageScoreItem(stageSpec);         
            }
            else
            {
                m_scoreList[i - 1].gameObject.SetActive(false);
            }
        }
    }

    public void ChangeSpecFile(string fileName)
    {
        m_currentStageSpecList = TMonoSingleton<EditorStageDataManager>.Instance.GetStageSpecList(fileName);
        m_currentPageNum = 1;
        // Rounds up: 61 specs give 60/30+1 = 3 pages and 60 give 2. An empty list gives -1/30+1 =
        // 1, since integer division truncates toward zero.
        m_maxPageNum = (m_currentStageSpecList.Count - 1) / m_kPageMaxStageNum + 1;
        m_textMaxPage.text = m_maxPageNum.ToString();
        m_currentfileName = fileName;
        ChangePage();

    }

    public void OnClickPage(int increaseNum)
    {
        // Any signed step is accepted; ChangePage clamps the result to the range 1 to max.
        m_currentPageNum += increaseNum;
        ChangePage();
    }

    public void OnClickImoprtCVSFile()
    {
        // The path is relative, so it resolves against the process working directory, and the file
        // is named after the loaded spec file.
        string path = string.Format("ScoreData/Import/{0}.csv",m_currentfileName);
        var scores = File.ReadAllText(path);
        // Only CRLF breaks split lines, and blank lines are dropped. Lines are matched to specs by
        // position, not by stage number.
        var lines = scores.Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        // Reads no more lines than there are specs, so specs past the last line keep their scores.
        // A line without exactly four comma-separated fields leaves its spec unchanged, and
        // int.Parse throws on text that is not a number.
        int minLine = Mathf.Min(m_currentStageSpecList.Count, lines.Length);
        for (int i = 0; i < minLine; ++i)
        {
            var words = lines[i].Split(',');
            if (words.Length != 4)
            {
                continue;
            }
            m_currentStageSpecList[i].Star1Score = int.Parse(words[0]);
            m_currentStageSpecList[i].Star2Score = int.Parse(words[1]);
            m_currentStageSpecList[i].Star3Score = int.Parse(words[2]);
            m_currentStageSpecList[i].StarMaxScore = int.Parse(words[3]);
        }

        // Redraws the current page so imported values appear at once.
        ChangePage();
    }

    public void OnClickExportCVSFile()
    {
        string path = string.Format("ScoreData/Export/{0}.csv", m_currentfileName);
        string csvText = string.Empty;

        for (int i = 0; i < m_currentStageSpecList.Count; i++)
        {
            // Writes one CRLF-terminated line per spec in list order, in the same four-column
            // layout the import reads.
            csvText += string.Format("{0},{1},{2},{3}\r\n", m_currentStageSpecList[i].Star1Score, m_currentStageSpecList[i].Star2Score, m_currentStageSpecList[i].Star3Score, m_currentStageSpecList[i].StarMaxScore);
        }

        File.WriteAllText(path, csvText);
        m_popUp.SetMassegePopUp("Export success!");
    }

    public void OnClickSave()
    {
        // Nothing is written unless the score check passes.
        if (TMonoSingleton<EditorStageDataManager>.Instance.CheckScoreDatas() == false)
        {
            m_popUp.SetMassegePopUp("Check the score!");
            return;
        }

        TMonoSingleton<EditorStageDataManager>.Instance.SaveData();
        m_popUp.SetMassegePopUp("save success!");
    }

    public void OnClickBack()
    {
        if (TMonoSingleton<EditorStageDataManager>.Instance.CheckScoreDatas() == false)
        {
            m_popUp.SetMassegePopUp("Check the score!");
            return;
        }

        // Back also requires the score check to pass before the StageEditor scene is loaded.
        UnityEngine.Application.LoadLevelAsync("StageEditor");
    }
}
