/*
 * Runs an event stage map screen. Initialize caches the current event map data from
 * EventStageManager, and Open then builds the map with SetInfo, opens the currency panel and
 * starts the StartEventStageMap coroutine. SetInfo instantiates the theme prefabs, switches the
 * Christmas-specific objects, unlocks the stage buttons up to LastClearedEventStage, places the
 * player icon with the current character and starts a per-minute countdown. StartEventStageMap
 * blocks touch while it animates the icon from the last cleared stage to the next one, then opens
 * either the reward popup or the next stage's popup. SetInfo reads m_currentEventMapData, which
 * only Initialize assigns, so Initialize must run before Open.
 */
using System.Collections;
using System.Collections.Generic;
using BPCore.Data;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using BPProtocol;
using BPCore.Logic;

public class UIEventStage : UIBase
{
    [SerializeField]
    private List<Button> m_stageButtonList;

    [SerializeField]
    private Transform m_basePrefabTransform;

    [SerializeField]
    private Transform m_openingPrefabTrasform;

    [SerializeField]
    private Transform m_myIconTransform;

    [SerializeField]
    private Transform m_backButtonTransform;

    [SerializeField]
    private Transform m_prefabsTrasform;

    [SerializeField]
    private SpriteRenderer m_characterSpriteRenderer;

    [SerializeField]
    private GameObject m_baseInObject;

    [SerializeField]
    private GameObject m_opeingInObject;

    [SerializeField]
    private GameObject m_xmasBackButton;

    [SerializeField]
    private GameObject m_BackButton;

    [SerializeField]
    private RectTransform m_remainTimeRect;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textRemainTime;

    /// <summary>
    /// Local position of the player icon once every stage button has been passed. SetInfo places
    /// the icon here, and StartEventStageMap uses it as the move target.
    /// </summary>
    private Vector3 m_rewardPos = new Vector3(0f, 238f, 0f);

    /// <summary>
    /// Snapshot taken in Initialize and read by SetInfo and OnStageEnter; updateRemainTime instead
    /// reads the manager's current data directly.
    /// </summary>
    private EventMapData m_currentEventMapData;

    /// <summary>
    /// Prefix for every map resource load; theme prefab names and the Christmas prefab name are
    /// appended to it.
    /// </summary>
    private string m_kResourcePath = "Prefabs/EventMap/";
    /// <summary>
    /// Suffixed with "0" for the base prefab and "1" for the opening prefab.
    /// </summary>
    private const string m_kXmasPrefabName = "EventStageXmasPrefab_";
    /// <summary>
    /// The countdown is stopped by name, which only works because SetInfo started it with the
    /// string overload of StartCoroutine; the loading screen is then shown before switching to the
    /// main scene.
    /// </summary>
    public override void Close()
    {
        this.StopCoroutine("updateRemainTime");
        TMonoSingleton<UIManager>.Instance.OnLoadingActive(true, false);
        TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain, null, false, SceneTransitionAnimationType.kFadeInOut, false);
    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kEventStage;
    }

    public override void Initialize()
    {
        m_currentEventMapData = TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData;
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_backButtonTransform, false);
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_xmasBackButton.transform, false);
        // The remaining-time rect is passed with true and the two back buttons with false.
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_remainTimeRect, true);
    }

    public override void Open()
    {
        SetInfo();
        // The cast applies to whatever UIManager returns for kCurrency; the null check only covers
        // a null result.
        var currency = (UICurrency)TMonoSingleton<UIManager>.Instance.Open(UIType.kCurrency);
        if (currency != null)
        {
            currency.SetPanelInfo(UICurrency.alignType.kCenterTriple);
            currency.UpdateCurrency();
        }
        // Runs after SetInfo, so the icon, check marks and buttons are already in their final
        // state when the opening animation rewinds and replays the last step.
        StartCoroutine(StartEventStageMap());
    }

    public void SetInfo()
    {
        for (int i = 0; i < m_currentEventMapData.themePrefabList.Count; ++i)
        {
            // Each theme entry is a resource name under m_kResourcePath, parented with
            // worldPositionStays false so the prefab keeps its authored local layout.
            GameObject tempPrefab = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kResourcePath + m_currentEventMapData.themePrefabList[i]));
            tempPrefab.transform.SetParent(m_prefabsTrasform, false);
        }

        // GudeTama maps only hide the reward character and leave the intro objects and back
        // buttons as they are in the scene.
        if (m_currentEventMapData.mapType != EventMapType.kGudeTama)
        {
            m_baseInObject.SetActive(m_currentEventMapData.mapType != EventMapType.kChristmas);
            m_opeingInObject.SetActive(m_currentEventMapData.mapType != EventMapType.kChristmas);

            m_xmasBackButton.SetActive(m_currentEventMapData.mapType == EventMapType.kChristmas);
            m_BackButton.SetActive(m_currentEventMapData.mapType != EventMapType.kChristmas);

            // 크리스마스는 스테이지 시작 이펙트가 다름 .. 
            // 허나 크리스마스 이벤트가 끝나도 리소스는 계속 쓰일 예정이므로 따로 도는 팀을 섭외하지않고 코드로 처리함
            if (m_currentEventMapData.mapType == EventMapType.kChristmas)
            {
                // The Christmas intro uses its own base and opening prefabs, loaded by suffix into
                // the two intro pivots.
                GameObject tempPrefab_0 = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kResourcePath + m_kXmasPrefabName + "0"));

                tempPrefab_0.transform.SetParent(m_basePrefabTransform, false);

                GameObject tempPrefab_1 = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kResourcePath + m_kXmasPrefabName + "1"));

                tempPrefab_1.transform.SetParent(m_openingPrefabTrasform, false);
                // Replaces the serialized renderer with the one inside the Christmas base prefab,
                // so the reward sprite below goes there; the path must exist in that prefab.
                m_characterSpriteRenderer = tempPrefab_0.transform.Find("CharaterSpritePivot/RewardCharacter").GetComponent<SpriteRenderer>();
            }

            // A null sprite hides the reward character instead of showing an empty renderer.
            var sprite = TMonoSingleton<EventStageManager>.Instance.GetClearRewardCharacterSprite();

            if (sprite != null)
            {
                m_characterSpriteRenderer.gameObject.SetActive(true);
                m_characterSpriteRenderer.sprite = sprite;
            }
            else
            {
                m_characterSpriteRenderer.gameObject.SetActive(false);
            }
        }
        else
        {
            m_characterSpriteRenderer.gameObject.SetActive(false);
        }


        //모든 스테이지 비활성화
        for (int i = 0; i < m_stageButtonList.Count; ++i)
        {
            // Every button is locked first so only the stages reached by the loop below become
            // interactable.
            m_stageButtonList[i].interactable = false;
        }

        // 스테이지 활성화 및 마스크아이콘 배치
        for (int i = 0; i < ClientDataManager.Instance.LastClearedEventStage + 1; ++i)
        {
            //모든 클리어했을시 리워드 스테이지의 위치
            if (i == m_stageButtonList.Count)
            {
                m_myIconTransform.localPosition = m_rewardPos;
                break;
            }

            m_stageButtonList[i].interactable = true;
            if (i == ClientDataManager.Instance.LastClearedEventStage)
            {
                m_stageButtonList[i].transform.Find("CheckButton").gameObject.SetActive(false);
                m_myIconTransform.localPosition = m_stageButtonList[i].transform.localPosition;
            }
            else
            {
                m_stageButtonList[i].transform.Find("CheckButton").gameObject.SetActive(true);
            }
        }

        // 캐릭터 정보 및 위치
     
        // 서버의 경우 캐릭터를 변경할경우 이벤트로 서버에 저장하는 것이 목적이 아니라 애니메이션 보여주는것이 목적이므로 서버에 저장하는것은 조치하지 않음

        Character mainCharacter = ClientDataManager.Instance.GetCurrentCharacter();

        // Without a current character the method returns before placing a character and before
        // starting the countdown.
        if (mainCharacter == null)
        {
            return;
        }

        var characterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(mainCharacter.m_id);
        GameObject characterGameObject = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(mainCharacter.m_id);
        // The character is parented under MyIcon/Prefab at the origin, and the first Animator
        // under that node plays Walk.
        characterGameObject.transform.SetParent(m_myIconTransform.Find("MyIcon/Prefab"), false);
        characterGameObject.transform.localPosition = Vector3.zero;
        m_myIconTransform.Find("MyIcon/Prefab").GetComponentInChildren<Animator>().Play(AnimatorHash.Walk);

        // Started by name so that Close can stop it with StopCoroutine(string).
        StartCoroutine("updateRemainTime");
    }

    /// <summary>
    /// Remaining seconds are computed once and then reduced by 60 before each display, once per 60
    /// s wait, showing days, hours and minutes. For example, 90061 s becomes 90001, which shows
    /// 1D:01:00. The loop ends after the value drops to zero or below.
    /// </summary>
    private IEnumerator updateRemainTime()
    {
        System.TimeSpan remainTime = TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData.endTime - TimeUtility.ServerBaseUtcNow;
        int remainSeconds = (int)remainTime.TotalSeconds;

        while (remainSeconds > 0)
        {
            remainSeconds -= 60;
            m_textRemainTime.text = string.Format("{0}D:{1:D2}:{2:D2}", remainSeconds / 86400, remainSeconds / 3600 % 24, remainSeconds / 60 % 60);
            yield return Yielders.WaitForSeconds(60f);
        }
    }

    //시작 연출 : 캐릭터 이동 애니메이션
    public IEnumerator StartEventStageMap()
    {
        // Touch is re-enabled on every path except the one that opens the reward popup.
        TMonoSingleton<UIManager>.Instance.TouchDisable();
        m_openingPrefabTrasform.gameObject.SetActive(true);

        yield return Yielders.WaitForSeconds(0.5f);

        // LastClearedEventStage must be between 1 and the button count so that index
        // LastClearedEventStage - 1 is valid. For example, with 5 buttons and a value of 3, the
        // icon moves from button 2 to button 3 and the popup for stage 3 opens; with a value of 5,
        // it moves to the reward position.
        if (ClientDataManager.Instance.IsMaxEventStageCleared
         && ClientDataManager.Instance.LastClearedEventStage <= m_stageButtonList.Count
         && ClientDataManager.Instance.LastClearedEventStage > 0)
        {
            Vector3 startPos = m_stageButtonList[ClientDataManager.Instance.LastClearedEventStage - 1].transform.localPosition;
            GameObject ClearCheck = m_stageButtonList[ClientDataManager.Instance.LastClearedEventStage - 1].transform.Find("CheckButton").gameObject;
            // SetInfo already showed this check mark, so it is hidden here and replayed below with
            // the Open animation.
            ClearCheck.SetActive(false);

            Vector3 desPos;

            if (ClientDataManager.Instance.LastClearedEventStage == m_stageButtonList.Count)
            {
                desPos = m_rewardPos;
            }
            else
            {
                desPos = m_stageButtonList[ClientDataManager.Instance.LastClearedEventStage].transform.localPosition;
            }

            // SetInfo put the icon at the destination, so it is moved back to the start for the
            // walk.
            m_myIconTransform.localPosition = startPos;

            yield return Yielders.WaitForSeconds(0.8f);

            ClearCheck.SetActive(true);
            ClearCheck.GetComponentInChildren<Animator>().Play(AnimatorHash.Open);

            yield return Yielders.WaitForSeconds(0.2f);

            // Waits for the 0.3 s move to finish before continuing.
            yield return StartCoroutine(BPUtillity.LocalPositionMove(m_myIconTransform, startPos, desPos, 0.3f));

            yield return Yielders.WaitForSeconds(0.3f);

            // 마지막 스테이지 클리어시 리워드 이벤트 팝업
            if (ClientDataManager.Instance.LastClearedEventStage == m_stageButtonList.Count)
            {
                int clearRewardId = TMonoSingleton<EventStageManager>.Instance.GetStageClearRewardCharacterID();

                // -1 means there is no reward character, so no popup opens and touch is simply
                // re-enabled.
                if (clearRewardId != -1)
                {
                    var popup = ((UIEventRewardPopup)TMonoSingleton<UIManager>.Instance.Open(UIType.kEventRewardPopup));
                    popup.SetInfoRewardCharacter(clearRewardId);
                }
                else
                {
                    TMonoSingleton<UIManager>.Instance.TouchEnable();
                }

            }
            else // 스테이지 팝업 대기
            {
                // Opens the next stage's popup directly; OnStageEnter returns without effect if
                // that index has no stage data.
                OnStageEnter(ClientDataManager.Instance.LastClearedEventStage);
                TMonoSingleton<UIManager>.Instance.TouchEnable();
            }
        }
        else //처음 들어온 경우
        {
            if (TMonoSingleton<SceneManager>.Instance.PreScene == SceneType.kMain)
            {
                // Coming from the main scene, the opening object is hidden for 0.8 s and then
                // shown again.
                m_openingPrefabTrasform.gameObject.SetActive(false);
                yield return Yielders.WaitForSeconds(0.8f);
                m_openingPrefabTrasform.gameObject.SetActive(true);
            }

            TMonoSingleton<UIManager>.Instance.TouchEnable();
        }
    }

    // index 0부터 시작
    public void OnStageEnter(int stageNum)
    {
        // stageNum is zero-based; an index beyond the stage data list returns silently, with no
        // popup and no sound.
        if(stageNum >= m_currentEventMapData.eventStageDataList.Count)
        {
            return;
        }

        // The map entry's eventStage value, not the index, becomes the current stage for the Event
        // play type.
        TMonoSingleton<StageManager>.Instance.SetCurrentStageNum(PlayType.Event, m_currentEventMapData.eventStageDataList[stageNum].eventStage);

        TMonoSingleton<UIManager>.Instance.Open(UIType.kStagePopup);
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
    }
}
