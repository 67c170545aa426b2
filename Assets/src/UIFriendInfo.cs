/*
 * Shows one friend's profile and current character in a popup, with actions to send a heart or
 * visit the friend's home. SetFriendInfo must be called before Open, because Open fills the popup
 * through InitializeFriendInfoPopup, which reads m_currentFriendInfo and the child references that
 * Initialize found by path. If the friend's character data is missing, Open returns without
 * opening. The character object placed under the pivot is kept in m_characterGO and destroyed in
 * aniEventDisableObject. Sending a heart chains an SNS app request, then a server call, and only
 * then flips the buttons and closes.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using PelbeLor.Library;
using BPCore.Logic;
using BPProtocol;

public class UIFriendInfo : UIPopupBase
{
    private RawImage m_userIconImage;
    private Text m_userNameText;
    private TMPro.TextMeshProUGUI m_userLevelText;
    private TMPro.TextMeshProUGUI m_starText;
    private Transform m_userCharacterPivot;
    private GameObject m_characterGO;
    private Image m_userCharacterGradeImage;
    private TMPro.TextMeshProUGUI m_userCharacterName;
    private TMPro.TextMeshProUGUI m_userCharacterBonus;
    private TMPro.TextMeshProUGUI m_userCharacterSkillDescription;
    private Image m_userCharacterSkillBackground;
    private Image m_userCharacterSkillIcon;
    private GameObject m_buttonSendLife;
    private GameObject m_buttonDisableSendLife;
    private Animator m_animator;
    /// <summary>
    /// Copied from the friend when the popup is filled, and later sent as the only entry in the
    /// server's heart list.
    /// </summary>
    private string m_UID;
    FriendInfo m_currentFriendInfo;
    /// <summary>
    /// Public and not looked up in Initialize. It is hidden for MASTER and GUEST characters, shown
    /// for the default type, and left unchanged for EX.
    /// </summary>
    public GameObject m_characterShadow;
    public override void Initialize()
    {
        // Every reference comes from a fixed child path; if a path is renamed, Find returns null
        // and GetComponent throws.
        m_userNameText = transform.Find("FriendInfoPanel/FriendName").GetComponent<Text>();
        m_userLevelText = transform.Find("FriendInfoPanel/LevelText").GetComponent<TMPro.TextMeshProUGUI>();
        m_userIconImage = transform.Find("FriendInfoPanel/UserIconImage").GetComponent<RawImage>();
        m_userCharacterPivot = transform.Find("FriendCharacterPanel/CharacterPivot");
        m_starText = transform.Find("FriendInfoPanel/StarText").GetComponent<TMPro.TextMeshProUGUI>();
        m_userCharacterGradeImage = transform.Find("FriendCharacterPanel/CharacterGrade").GetComponent<Image>();
        m_userCharacterName = transform.Find("FriendCharacterPanel/CharacterName").GetComponent<TMPro.TextMeshProUGUI>();
        m_userCharacterBonus = transform.Find("FriendCharacterPanel/BonusContent").GetComponent<TMPro.TextMeshProUGUI>();
        m_userCharacterSkillDescription = transform.Find("FriendCharacterPanel/SkillDescription").GetComponent<TMPro.TextMeshProUGUI>();
        m_userCharacterSkillBackground = transform.Find("FriendCharacterPanel/SkillBack").GetComponent<Image>();
        m_userCharacterSkillIcon = transform.Find("FriendCharacterPanel/SkillBack/SkillIcon").GetComponent<Image>();
        m_buttonSendLife = transform.Find("FriendInfoPanel/ButtonSendHeart").gameObject;
        m_buttonDisableSendLife = transform.Find("FriendInfoPanel/DisableSendHeart").gameObject;

        m_animator = GetComponent<Animator>();
    }

    public void SetFriendInfo(FriendInfo fInfo)
    {
        m_currentFriendInfo = fInfo;
    }

    public bool InitializeFriendInfoPopup()
    {
        // A friend with no platform UID is treated as a bot: it gets an NPC profile texture chosen
        // by its current character, and only the disabled heart button is shown.
        bool isBot = m_currentFriendInfo.PlatformUID == null || m_currentFriendInfo.PlatformUID.Equals(string.Empty);

        m_userIconImage.texture = isBot ? TMonoSingleton<SpriteManager>.Instance.GetNPCProfileTexture(m_currentFriendInfo.CurrentCharacter) : TMonoSingleton<SPASSNSManager>.Instance.GetFriendTexture(m_currentFriendInfo.PlatformUID);

        m_buttonDisableSendLife.SetActive(isBot);
        m_buttonSendLife.SetActive(!isBot);

        if (!isBot)
        {
            // Sending is enabled only when LifeSendFriendInfos has no entry with this friend's
            // UID.
            bool sendEnable = null == ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Find(x => x.UID == m_currentFriendInfo.UID);
            m_buttonDisableSendLife.SetActive(!sendEnable);
            m_buttonSendLife.SetActive(sendEnable);
        }

        m_userLevelText.text = string.Format("Lv.{0}", m_currentFriendInfo.LastClearStage);
        m_starText.text = string.Format("{0}", m_currentFriendInfo.StarScore);

        m_userNameText.text = ClientDataManager.Instance.GetFriendName(m_currentFriendInfo, false);

        // CurrentCharacter must match the UID of one of the friend's CharacterInfos, since its
        // DataID is read without a null check.
        BPProtocol.CharacterInfo currentFriendCharacter = m_currentFriendInfo.CharacterInfos.Find(x => x.UID == m_currentFriendInfo.CurrentCharacter);

        CharacterData characterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(currentFriendCharacter.DataID);

        // Returning here skips selecting the friend and creating the character, and Open then does
        // not open the popup.
        if (characterData == null)
            return false;

        var skillData = TMonoSingleton<LogicDataManager>.Instance.SkillDataStorage.GetSkillData(characterData);

        m_UID = m_currentFriendInfo.UID;
        ClientDataManager.Instance.SetSelectedFriend(m_currentFriendInfo);

        m_characterGO = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(characterData.ID);
        m_characterGO.transform.SetParent(m_userCharacterPivot, false);
        // Scale depends on the type: MASTER 0.8, GUEST 0.5, EX 1.5 shifted one unit left, and any
        // other type 1.
        if (characterData.type == (int)BPCore.Data.CharacterType.MASTER)
        {
            m_characterGO.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            m_characterShadow.gameObject.SetActive(false);
        }
        else if (characterData.type == (int)BPCore.Data.CharacterType.GUEST)
        {
            m_characterGO.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            m_characterShadow.gameObject.SetActive(false);
        }
        else if (characterData.type == (int)BPCore.Data.CharacterType.EX)
        {
            m_characterGO.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            m_characterGO.transform.localPosition = new Vector3(-1f, 0f, 0f);
        }
        else
        {
            m_characterGO.transform.localScale = Vector3.one;
            m_characterShadow.gameObject.SetActive(true);
        }
        m_userCharacterGradeImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetGradeIconSprite(characterData.grade);
        // Moves the character to the OverCharacterUI sorting layer so it draws above the UI.
        BPUtillity.SetSortingLayer(m_characterGO, SortingLayer.NameToID("OverCharacterUI"));
        m_userCharacterName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(characterData.name);
        // Produces the localized score-bonus label followed by, for example, "+10%" for a bonus of
        // 10.
        m_userCharacterBonus.text = string.Format("{0} +{1}%", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.scorebonus"), characterData.bonus);

        if (skillData != null)
        {
            m_userCharacterSkillIcon.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(skillData.skillIcon);
            m_userCharacterSkillBackground.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(skillData.invokeType);
            m_userCharacterSkillDescription.text = CharacterData.GetCharacterDescription(skillData);
        }
        else
        {
            // A character without a skill gets an empty icon name, the none invoke type and the
            // uppercased "ui.skill.none" text.
            m_userCharacterSkillIcon.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(string.Empty);
            m_userCharacterSkillBackground.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(InvokeType.none);
            m_userCharacterSkillDescription.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.skill.none").ToUpper();
        }

        return true;
    }

    public override UIType GetUIType()
    {
        return UIType.kFriendInfo;
    }

    public override void Dispose()
    {

    }
    public override void Open()
    {
        if (!InitializeFriendInfoPopup())
        {
            return;
        }

        base.Open();
        // The base Open runs only after the contents have been filled successfully.
        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
    }

    public override void Close()
    {
        // Closing goes through the animator, and cleanup happens later in aniEventDisableObject.
        ClosePopUp(m_animator, false);
    }

    public override void aniEventDisableObject()
    {
        base.aniEventDisableObject();

        if (m_characterGO != null)
        {
            // The character created for this friend is destroyed once the popup is disabled.
            GameObject.Destroy(m_characterGO);
        }
    }

    public void OnClickSendHeart()
    {
        ///친구에게 생명보내기
        List<string> fUidList = new List<string>();
        // The server takes game UIDs, while the SNS request takes platform UIDs, so two separate
        // lists are built.
        fUidList.Add(m_UID);

        List<string> pidList = new List<string>();
        pidList.Add(m_currentFriendInfo.PlatformUID);

        string title = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title");
        string message = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.facebook.sendheart"), TMonoSingleton<SPASSNSManager>.Instance.MyName);
        // The server call runs only in the SNS request's callback, and the buttons change and the
        // popup closes only after the server's callback.
        TMonoSingleton<SPASSNSManager>.Instance.AppReqeust(message, pidList, title, () =>
        {
            TMonoSingleton<BPNetworkManager>.Instance.SendPlatformLife(fUidList, () =>
            {
                m_buttonDisableSendLife.SetActive(true);
                m_buttonSendLife.SetActive(false);
                Close();

            });
        });
    }

    public void OnClickUserHome()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        // The friend is selected again before the scene change, so the user home scene gets this
        // friend even if another was selected in the meantime.
        ClientDataManager.Instance.SetSelectedFriend(m_currentFriendInfo);
        TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kUserHome, null, false, SceneTransitionAnimationType.kFadeInOut, false);
    }
}
