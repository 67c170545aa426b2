/*
 * Shows the screen that follows a cleared stage and compares the player with another player or an
 * NPC, in either a ranking-up panel or a beat-level panel. A caller first fills a panel with
 * SetRankingUpInfo or SetBeatLevelInfo; these set a show flag, texts and profile images, and spawn
 * character prefabs under pivot transforms through createCharacter. Open then reads the flags and
 * checks that the chosen panel's pivots hold characters, and otherwise returns to the main scene.
 * When both panels were filled, the ranking-up panel shows first, and Close moves to the
 * beat-level panel before a later Close leaves. OnClickShare posts a feed share and asks the
 * server for the share reward, or falls back to the native share sheet.
 */
using PelbeLor.Library;
using UnityEngine;
using BPProtocol;
using BPCore.Logic;
using System;
using UnityEngine.UI;
using UIWidgets;
using HedgehogTeam.EasyTouch;

public class UIRankingUp : UIBase
{
    [SerializeField]
    private TMPro.TextMeshProUGUI m_textTitle;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textLevel;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textRankingShareRewardValue;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textBeatLevelShare;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textBeatLevelRewardValue;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textRankingUpShareDescription;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textBeatLevelShareDescription;

    [SerializeField]
    private Text m_textRankMyName;

    [SerializeField]
    private Text m_textFriendName;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textMyRank;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textFriendRank;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textMyScore;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textFriendScore;

    [SerializeField]
    private Text m_textBeatLevelMyName;

    [SerializeField]
    private Text m_textBeatLevelFriendName;

    [SerializeField]
    private SpriteRenderer m_myProfileRenderer;

    [SerializeField]
    private SpriteRenderer m_friendProfileRenderer;

    [SerializeField]
    private RawImage m_rawImageMyProfile;

    [SerializeField]
    private RawImage m_rawImageFriendProfile;

    [SerializeField]
    private GameObject m_rankingUpPanelGo;

    [SerializeField]
    private GameObject m_BeatLevelPanelGo;

    [SerializeField]
    private Transform m_rankingUpMyCharacterPivot;

    [SerializeField]
    private Transform m_rankingUpFriendCharacterPivot;

    [SerializeField]
    private Transform m_beatLevelMyCharacterPivot;

    [SerializeField]
    private Transform m_beatLevelFriendCharacterPivot;


    [SerializeField]
    private GameObject m_shareButton;

    [SerializeField]
    private GameObject m_disableShareButton;


    [SerializeField]
    private TMPro.TextMeshProUGUI m_textshareRewardValue;


    [SerializeField]
    private GameObject m_shareRewardPanel;

    [SerializeField]
    private GameObject m_beatShareButton;

    [SerializeField]
    private GameObject m_beatDisableShareButton;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_beatTextshareRewardValue;


    [SerializeField]
    private GameObject m_beatShareRewardPanel;

    [SerializeField]
    private Transform m_bottomRect;

    [SerializeField]
    private Transform m_shareTextRect;

    [SerializeField]
    private Transform m_beatBttomRect;

    [SerializeField]
    private Transform m_beatShareTextRect;

    [SerializeField]
    private Transform m_topRect;

    /// <summary>
    /// Set by the matching Set...Info method and cleared in Initialize. Open gives ranking-up
    /// priority when both are true, and Close reads m_showBeatLevel to decide whether to move on to
    /// the beat-level panel instead of leaving.
    /// </summary>
    private bool m_showRankingUp = false;
    private bool m_showBeatLevel = false;

    /// <summary>
    /// True when the ranking-up opponent was found among NPCs rather than friends. It selects NPC
    /// name and texture sources, and while true OnClickShare takes the native share path.
    /// </summary>
    private bool m_isNpc = false;
    private FriendInfo m_currentFriendInfo = null;
    private FriendInfo m_currentBeatLevelFriendInfo = null;

    /// <summary>
    /// Stage number that the share reward request sends to the server.
    /// </summary>
    private int m_stageNum = 0;

    /// <summary>
    /// Used as the z position of each pivot that receives a character, then incremented, so
    /// successive spawns get z 0, 1, 2 and so on across the screen's lifetime.
    /// </summary>
    private int m_zCount;

    /// <summary>
    /// Prefab ID used instead of the character's own ID for gudetama and bomb character types.
    /// </summary>
    private const int GudetamaDefaultCharacterID = 2041;

    /// <summary>
    /// Set by OpenPanel; OnClickShare reads it to choose the message, the opponent and which share
    /// buttons to toggle.
    /// </summary>
    private bool m_isCurrentRankinupPanel = false; // false = beatlevel, true = rankingup


    public UIRankingUp() : base()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kRankingUp;
    }

    public override void Dispose()
    {
    }

    public override bool OnBackPressed()
    {
        Close();
        return true;
    }

    public override void Initialize()
    {
        // Clearing both flags means Open returns to the main scene unless a Set...Info call comes
        // between Initialize and Open.
        m_showBeatLevel = false;
        m_showRankingUp = false;
		
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_topRect, true);
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_bottomRect, false);
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_shareTextRect, false);
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_beatBttomRect, false);
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_beatShareTextRect, false);

        // The ranking-up reward text is filled once here from the game constants; OpenPanel fills
        // the separate share reward labels each time a panel opens.
        m_textRankingShareRewardValue.text = string.Format("+{0}", TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.ShareRewardGold.ToString());
    }

    public override void Display(int type = 0)
    {
        // Moving to the last sibling index makes Unity UI draw this screen over its siblings.
        this.transform.SetSiblingIndex(transform.parent.childCount - 1);
    }

    public override void Open()
    {
        try
        {
            if (m_showRankingUp == true)
            {
                // Children under both pivots show that SetRankingUpInfo spawned both characters;
                // without them the screen hides itself and goes straight to the main scene.
                if (m_rankingUpMyCharacterPivot.childCount != 0 && m_rankingUpFriendCharacterPivot.childCount != 0)
                {
                    this.gameObject.SetActive(true);
                    
                    OpenPanel(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                    TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
                }
            }else if(m_showBeatLevel == true)
            {
                if (m_beatLevelMyCharacterPivot.childCount != 0 && m_beatLevelFriendCharacterPivot.childCount != 0)
                {
                    this.gameObject.SetActive(true);
                    OpenPanel(false);
                }
                else
                {
                    this.gameObject.SetActive(false);
                    TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
                }
            }
            else // Error ...
            {
                this.gameObject.SetActive(false);
                TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
            }
        }
        catch (Exception)
        {
            // Any exception raised while opening, for example from OpenPanel, also sends the
            // player to the main scene instead of leaving a half-built screen.
            TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
        }
        
    }

    // rank: 내순위, 친구 순위 / stageNum: 방금 클리어한 스테이지 
    public void SetRankingUpInfo(int stageNum, int myRanking, int FriendRanking, ScoreInfo friendScoreInfo)
    {
        // The opponent is resolved from friendScoreInfo.UID in the friends list; if no friend
        // matches, the NPC list is searched by CurrentCharacter and the opponent is treated as an
        // NPC. If neither matches, the friend side keeps whatever it showed before, and the player
        // side is still filled.
        m_stageNum = stageNum;
        m_showRankingUp = true;
        m_textLevel.text = string.Format(string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.level.normal"), stageNum));
        string userName = friendScoreInfo.UID;
        m_currentFriendInfo = ClientDataManager.Instance.GetFriendsInfoList().Find(x => x.UID == userName);
        m_isNpc = false;
        m_shareButton.SetActive(true);
        m_disableShareButton.SetActive(false);
        m_shareRewardPanel.SetActive(false);


        if (m_currentFriendInfo == null)
        {
            m_currentFriendInfo = TMonoSingleton<NPCManager>.Instance.GetNPCList().Find(x => x.CurrentCharacter == userName);
            m_isNpc = true;
        }
        else
        {
            // ShareCount is refreshed before the comparison. The reward panel appears only for a
            // real friend while the count is below ShareDailyLimit: with a limit of 3, a count of
            // 2 shows it and a count of 3 does not.
            ClientDataManager.Instance.UpdateShareCount();
            if(ClientDataManager.Instance.ShareCount < TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.ShareDailyLimit)
            {
                m_shareRewardPanel.SetActive(true);
            }
        }
        

        // Null here means neither the friends list nor the NPC list matched the UID.
        if (m_currentFriendInfo != null)
        {
            createCharacter(m_rankingUpFriendCharacterPivot, m_currentFriendInfo);
            m_textFriendRank.text = string.Format("{0}", FriendRanking);
            m_textFriendScore.text = string.Format("{0:N0}", friendScoreInfo.Score);
            m_textFriendName.text = m_isNpc? m_currentFriendInfo.CurrentCharacter : ClientDataManager.Instance.GetFriendName(m_currentFriendInfo);
            m_rawImageFriendProfile.texture =  m_isNpc ? TMonoSingleton<SpriteManager>.Instance.GetNPCProfileTexture(m_currentFriendInfo.CurrentCharacter) : ClientDataManager.Instance.GetFriendTexture(m_currentFriendInfo, false);
        }
            
        // A null FriendInfo makes createCharacter spawn the player's current character.
        createCharacter(m_rankingUpMyCharacterPivot, null);
        m_textMyRank.text = string.Format("{0}", myRanking);
        // The score shown is the player's stored best for this stage, not a value passed in by the
        // caller.
        m_textMyScore.text = string.Format("{0:N0}", ClientDataManager.Instance.GetBestScore( PlayType.kStage, stageNum));
        m_textRankMyName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.me");
        m_rawImageMyProfile.texture = ClientDataManager.Instance.getMyTexture();

        m_textRankingUpShareDescription.text = string.Format("{0}", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("game.ui.beatlevel.description"));

        m_shareButton.SetActive(true);
    }


    /// <summary>
    /// A null fInfo skips the friend's side; the player's side is still set up.
    /// </summary>
    public void SetBeatLevelInfo(int stageNum, FriendInfo fInfo)
    {
        // Unlike the ranking-up setup, this method never sets m_isNpc; OpenPanel(false) clears it.
        m_stageNum = stageNum;
        m_showBeatLevel = true;
        m_currentBeatLevelFriendInfo = fInfo;
        m_beatShareButton.SetActive(true);
        m_beatDisableShareButton.SetActive(false);
        m_beatShareRewardPanel.SetActive(false);
        m_textLevel.text = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.level.normal"), stageNum);
        string userName = fInfo == null ? null : fInfo.UID;

        if (fInfo != null)
        {
            createCharacter(m_beatLevelFriendCharacterPivot, fInfo, false);
            m_textBeatLevelFriendName.text = ClientDataManager.Instance.GetFriendName(fInfo);
            try
            {
                // The sprite is a 77 by 77 region from the texture origin, pivoted at its centre
                // with one pixel per unit. Any exception while building it falls back to the
                // default user sprite.
                m_friendProfileRenderer.sprite = Sprite.Create(ClientDataManager.Instance.GetFriendTexture(fInfo, false),
                                                                        new Rect(0, 0, 77, 77), new Vector2(0.5f, 0.5f), 1);
            }
            catch
            {
                m_friendProfileRenderer.sprite = TMonoSingleton<SpriteManager>.Instance.DefaultUserSprite;
            }

            // The beat-level reward panel is shown only when a friend is given and ShareCount is
            // still below the daily limit.
            ClientDataManager.Instance.UpdateShareCount();
            if (ClientDataManager.Instance.ShareCount < TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.ShareDailyLimit)
            {
                m_beatShareRewardPanel.SetActive(true);
            }
        }



        // Passing false selects the lower beat-level offsets in createCharacter.
        createCharacter(m_beatLevelMyCharacterPivot, null, false);
        m_textBeatLevelMyName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.me");
        string myName = fInfo == null ? null : ClientDataManager.Instance.GetFriendName(fInfo);
        try
        {
            m_myProfileRenderer.sprite = Sprite.Create(ClientDataManager.Instance.getMyTexture(),
                                            new Rect(0, 0, 77, 77), new Vector2(0.5f, 0.5f), 1);
        }
        catch
        {
            m_myProfileRenderer.sprite = TMonoSingleton<SpriteManager>.Instance.DefaultUserSprite;
        }

        m_textBeatLevelShareDescription.text = string.Format("{0}", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("game.ui.beatlevel.description"));
    }

    /// <summary>
    /// Replaces the pivot's first child with a prefab of the character. Object.Destroy takes effect
    /// at the end of the frame, so during the current frame childCount still includes the old
    /// child. Only child 0 is removed.
    /// </summary>
    private void createCharacter(Transform pivotTransform, FriendInfo fInfo = null, bool isRankingUp = true)
    {
        if (pivotTransform.childCount != 0)
        {
            UnityEngine.Object.Destroy(pivotTransform.GetChild(0).gameObject);
        }

        // With no FriendInfo, a new CharacterInfo carries the player's current character ID.
        // Otherwise the friend's character whose UID equals fInfo.CurrentCharacter is used.
        CharacterInfo charInfo;
        if (fInfo == null)
        {
            charInfo = new CharacterInfo();
            charInfo.DataID = ClientDataManager.Instance.CurrentCharacter.m_id;
        }
        else
        {
            charInfo = fInfo.CharacterInfos.Find(x => x.UID == fInfo.CurrentCharacter);
        }

        CharacterData data = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(charInfo.DataID);
        GameObject charPrefab = null;
        if (data != null)
        {
            Vector3 gudetamaOffset = Vector3.zero;

            Vector3 gudetamaScale = Vector3.one;
            // Gudetama and bomb types always use prefab 2041 at half scale in x and y, raised 1.2
            // on the ranking-up panel or 0.9 on the beat-level panel. Goddess types use their own
            // prefab raised 0.3. Elite types use their own prefab at full scale with the same 1.2
            // or 0.9 lift. Every other type sits at the pivot origin.
            if (data.type == (int)CharacterDataType.kGudetama || data.type == (int)CharacterDataType.kBomb)
            {
                charPrefab = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(GudetamaDefaultCharacterID);
                gudetamaScale = new Vector3(0.5f, 0.5f,1f);

                if (isRankingUp)
                {
                    gudetamaOffset = new Vector3(0, 1.2f, 0);
                }
                else {
                    gudetamaOffset = new Vector3(0, 0.9f, 0);
                }
            }else if (data.type == (int)CharacterDataType.kGoddess)
            {
                    charPrefab = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(charInfo.DataID);
                    gudetamaOffset = new Vector3(0, 0.3f, 0);
            }
            else if (data.type == (int)CharacterDataType.kElite)
            {
                charPrefab = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(charInfo.DataID);
                if (isRankingUp)
                {
                    gudetamaOffset = new Vector3(0, 1.2f, 0);
                }
                else
                {
                    gudetamaOffset = new Vector3(0, 0.9f, 0);
                }
            }
            else
            {
                charPrefab = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(charInfo.DataID);
            }

            charPrefab.transform.SetParent(pivotTransform);
            charPrefab.transform.localScale = gudetamaScale;
            charPrefab.transform.localPosition = gudetamaOffset;
        }
        else
        {
            // When the ID has no character data, the prefab is still requested by ID and placed at
            // the origin with unit scale.
            charPrefab = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(charInfo.DataID);
            charPrefab.transform.SetParent(pivotTransform);
            charPrefab.transform.localScale = Vector3.one;
            charPrefab.transform.localPosition = Vector3.zero;
        }




        
        // Only the pivot's z changes here; its x and y are kept.
        pivotTransform.localPosition = new Vector3(pivotTransform.localPosition.x, pivotTransform.localPosition.y, m_zCount);

        // RendererSorting해주기.
        BPUtillity.SetSortingLayer(charPrefab, SortingLayer.NameToID("EffectOverUI"));
        // Advancing after the sorting layer is set means the next spawned character's pivot takes
        // the next z value.
        m_zCount++;
    }

    public void OpenPanel(bool isRankingUp)
    {
        // Exactly one panel root is active after this call, and that is what Close checks through
        // m_rankingUpPanelGo.activeSelf.
        m_isCurrentRankinupPanel = isRankingUp;
        m_rankingUpPanelGo.SetActive(isRankingUp);
        m_BeatLevelPanelGo.SetActive(!isRankingUp);
        m_disableShareButton.SetActive(false);

        if (isRankingUp)
        {
            m_textTitle.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("game.ui.rankup.title");
            // Plays the Worry state on the first Animator found under the friend pivot, so that
            // pivot must already hold a spawned character with an Animator.
            m_rankingUpFriendCharacterPivot.GetComponentInChildren<Animator>().Play(AnimatorHash.Worry);
            m_textshareRewardValue.text = string.Format("+{0}",TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.ShareRewardGold);
        }
        else
        {
            m_textTitle.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("game.ui.beatlevel.title");
            m_beatLevelFriendCharacterPivot.GetComponentInChildren<Animator>().Play(AnimatorHash.Worry);
            m_beatTextshareRewardValue.text = string.Format("+{0}", TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.ShareRewardGold);
            // Clearing the flag lets OnClickShare take the feed share path on the beat-level
            // panel, even if the ranking-up opponent was an NPC.
            m_isNpc = false;
        }
    }

    public override void Close()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

        // When the ranking-up panel is showing and a beat-level result was also filled, Close
        // switches to that panel instead of leaving. OpenPanel(false) deactivates the ranking-up
        // root, so the next Close, including a back press, goes to the main scene.
        if (m_rankingUpPanelGo.activeSelf && m_showBeatLevel)
        {
            OpenPanel(false);
        }
        else
        {
            TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
        } 
    }

    public void OnClickShare()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        string title = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title");

        // Feed sharing needs an SNS login and a non-NPC opponent; otherwise the native share sheet
        // is used with a fixed message.
        if (TMonoSingleton<SPASSNSManager>.Instance.IsLogin && m_isNpc == false )
        {
            // Best score and level come from StageManager's current stage, while the reward
            // request below sends m_stageNum.
            int bestScore = ClientDataManager.Instance.GetBestScore(TMonoSingleton<StageManager>.Instance.CurrentStageType, TMonoSingleton<StageManager>.Instance.CurrentStageNum); ;
            int currentLevel = TMonoSingleton<StageManager>.Instance.CurrentStageNum;

            
            // The ranking-up message takes best score, level and friend name in that order; the
            // beat-level message takes level and friend name. Both names are read from the
            // on-screen labels.
            string message =  m_isCurrentRankinupPanel ? string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.facebook.rankinup"), bestScore, currentLevel, m_textFriendName.text) :
                string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.facebook.beatlevel"), currentLevel, m_textBeatLevelFriendName.text);

            FriendInfo fInfo = m_isCurrentRankinupPanel ? m_currentFriendInfo : m_currentBeatLevelFriendInfo;
            // Without a resolved opponent the click does nothing on this path.
            if(fInfo == null)
            {
                return;
            }
            TMonoSingleton<SPASSNSManager>.Instance.FeedShare(title, message, fInfo,
                                                  () =>
                                                  {
                                                      // The daily limit is checked again inside the
                                                      // callback, so no reward request is sent once
                                                      // ShareCount has reached ShareDailyLimit.
                                                      if (ClientDataManager.Instance.ShareCount < TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.ShareDailyLimit)
                                                      {
                                                          TMonoSingleton<BPNetworkManager>.Instance.SendShareMessage(m_stageNum, () =>
                                                          {
                                                              // After the server answers, only the active panel's
                                                              // share button is swapped for its disabled twin and
                                                              // its reward panel is hidden.
                                                              if (m_isCurrentRankinupPanel)
                                                              {
                                                                  m_shareButton.SetActive(false);
                                                                  m_disableShareButton.SetActive(true);
                                                                  m_shareRewardPanel.SetActive(false);
                                                              }
                                                              else
                                                              {
                                                                  m_beatShareButton.SetActive(false);
                                                                  m_beatDisableShareButton.SetActive(true);
                                                                  m_beatShareRewardPanel.SetActive(false);
                                                              }
                                                              TMonoSingleton<UIManager>.Instance.OnLoadingActive(false, false);
                                                          });
                                                      }
                                                  });

        }
        else
        {
            // Looks up the scene object named "NativeShare" and uses its NativeShare component.
            GameObject nativeShre = GameObject.Find("NativeShare");
            nativeShre.GetComponent<NativeShare>().Share(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.message.share"),
                                               string.Empty, string.Empty, title);
        }
    }
}
