using TMPro;
using UnityEngine;

/// <summary>
/// One row of the score editor: a stage's number and its four star scores, edited in place.
/// </summary>
public class StageScoreItem : MonoBehaviour
{
    private const int m_kScoreNum = 4;

    private TextMeshProUGUI m_textStageNum;
    private TMP_InputField[] m_scoreInputFields;
    private StageSpec m_stageSpec;

    public TMP_InputField[] ScoreInputFields
    {
        get { return m_scoreInputFields; }
    }

    void Awake()
    {
        m_textStageNum = transform.Find("StageNum").GetComponent<TextMeshProUGUI>();
        m_scoreInputFields = new TMP_InputField[m_kScoreNum];
        for (int i = 0; i < m_kScoreNum; i++)
        {
            m_scoreInputFields[i] = transform.Find("InputField" + i).GetComponent<TMP_InputField>();
        }
    }

    public void SetStageScoreItem(StageSpec sSpec)
    {
        m_stageSpec = sSpec;
        m_textStageNum.text = sSpec.Number.ToString();
        m_scoreInputFields[0].text = sSpec.Star1Score.ToString();
        m_scoreInputFields[1].text = sSpec.Star2Score.ToString();
        m_scoreInputFields[2].text = sSpec.Star3Score.ToString();
        m_scoreInputFields[3].text = sSpec.StarMaxScore.ToString();
    }

    /// <summary>
    /// End-edit binding of the four fields: the scores go into the stage; a field that is not a
    /// number gets the stage's score back. The order of the scores is checked on save.
    /// </summary>
    public void OnEndEditScore()
    {
        int[] scores = new int[m_kScoreNum];
        for (int i = 0; i < m_kScoreNum; i++)
        {
            if (int.TryParse(m_scoreInputFields[i].text, out scores[i]) == false)
            {
                SetStageScoreItem(m_stageSpec);
                return;
            }
        }
        m_stageSpec.Star1Score = scores[0];
        m_stageSpec.Star2Score = scores[1];
        m_stageSpec.Star3Score = scores[2];
        m_stageSpec.StarMaxScore = scores[3];
    }
}
