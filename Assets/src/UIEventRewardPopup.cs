/*
 * Plays a timed reveal of a reward character. SetInfoRewardCharacter replaces any previous model
 * under the pivot and sets its name and grade icon. Open starts rewardAniStart, which blocks touch
 * while the reveal plays and shows the result panel at the end. Back presses are ignored while
 * touch is blocked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PelbeLor.Library;
using TMPro;

public class UIEventRewardPopup : UIPopupBase
{
    [SerializeField]
    private GameObject m_resultStartAniGo;
    [SerializeField]
    private GameObject m_resultEndAniGo;
    [SerializeField]
    private Transform m_characterPivot;
    [SerializeField]
    private GameObject m_reusltPanelGo;
    [SerializeField]
    private Image m_imageGrade;
    [SerializeField]
    private TextMeshProUGUI m_textCharacterName;

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kEventRewardPopup;
    }

    public override void Initialize()
    {
    }

    public void OnClickOk()
    {
        m_reusltPanelGo.SetActive(false);
    }

    public override void Open()
    {
        base.Open();
        StartCoroutine(rewardAniStart());
    }

    public override void Close()
    {
        ClosePopUp(null, false, true);
        m_reusltPanelGo.SetActive(false);
        gameObject.SetActive(false);
    }

    public void SetInfoRewardCharacter(int charID)
    {
        BPCore.Logic.CharacterData charData;
        // An unknown ID leaves the popup as it was.
        if (TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.CharacterDataDict.TryGetValue(charID, out charData) == false)
        {
            return;
        }

        m_reusltPanelGo.SetActive(false);
        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // fixed while this loop runs.
        for (int loop = 0; loop < m_characterPivot.childCount; loop++)
        {
            Destroy(m_characterPivot.GetChild(loop).gameObject);
        }

        GameObject character = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(charData.ID);

        // The name and grade are set only when a prefab comes back.
        if (character != null)
        {
            character.transform.SetParent(m_characterPivot, false);
            BPUtillity.SetSortingLayer(character, SortingLayer.NameToID("OverCharacterUI"));
            m_textCharacterName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(charData.name);
            m_imageGrade.sprite = TMonoSingleton<SpriteManager>.Instance.GetGradeIconSprite(charData.grade);
            m_imageGrade.gameObject.SetActive(true); ;
        }
    }

    /// <summary>
    /// The start animation runs only in the event stage scene. There the result panel appears at 5
    /// + 7.22 = 12.22 s and touch returns at 12.72 s; in other scenes these happen at 7.22 s and
    /// 7.72 s.
    /// </summary>
    private IEnumerator rewardAniStart()
    {
        TMonoSingleton<UIManager>.Instance.TouchDisable();

        if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kEventStage)
        {
            m_resultStartAniGo.SetActive(true);
            yield return Yielders.WaitForSeconds(5f);
            m_resultStartAniGo.SetActive(false);
        }

        m_resultEndAniGo.SetActive(true);

        yield return Yielders.WaitForSeconds(7.22f);
        m_reusltPanelGo.SetActive(true);

        yield return Yielders.WaitForSeconds(0.5f);

        TMonoSingleton<UIManager>.Instance.TouchEnable();
    }

    public override bool OnBackPressed()
    {
        if (TMonoSingleton<UIManager>.Instance.IsTouchDisabled())
        {
            return true;
        }

        return base.OnBackPressed();
    }
}
