/*
 * Keeps the client's player state in one lazily created instance. That state covers currencies,
 * lives, items, owned characters, stage clear records and star totals, per-stage score rankings,
 * friend and NPC caches, and the purchase, ad, share and heart-send counters with their reset
 * rules. The constructor loads a serialized cache from PlayerPrefs first; the friend and NPC
 * methods read and change its dictionaries, and SetFreindsInfo, SaveNpcData and DeleteClientData
 * write the whole cache back as base64 text. Rankings take three steps: SetStageScoreList builds
 * and caches a stage list, UpdateFriendScoreList merges friend scores from the network callback,
 * and UpdateClearedMyScore re-sorts after a clear to detect a rank-up. Time-limited counters
 * compare stored UTC instants with the server-based clock and a daily refresh hour from the game
 * constants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library;
using ProtoBuf;
using BPProtocol;
using BPProtocol.Utility;
using BPCore.Logic;
using BPCore.Data;
using System.Text;

/// <summary>
/// All player state lives in one shared object. Other systems read and assign its public fields and
/// properties directly, so a change made through Instance is seen by every caller that reads it
/// afterwards.
/// </summary>
public class ClientDataManager
{
    /// <summary>
    /// GetUpdatableFriendList compares this with the seconds since a friend entry's CachingTime.
    /// The test is strictly greater, so an entry exactly 300 seconds old still counts as fresh.
    /// </summary>
    const int m_kTimeOutSecond = 300; // last search 5 minutes

    /// <summary>
    /// Only InitProperties (no-server mode) and InitPropertiesForEditor assign this here.
    /// GiveReward, AddLife and the life-time methods dereference it, so it must be set before any
    /// of them runs.
    /// </summary>
    public RefreshableInfo LifeInfo { get; set; }
    public PlatformInfo PlatformInfo;
    /// <summary>
    /// SetStageClearInfo adds stars to Value for NORMAL and NORMALHELI clears, so this object must
    /// be assigned before the first such clear is recorded.
    /// </summary>
    public VersionCacheInfo StarScore;

    /// <summary>
    /// In no-server mode InitProperties sets this to one past LastClearedStage. Example: a stored
    /// LastClearedStage of 7 gives 8, and MaxPlayAbleStage is set to the same 8.
    /// </summary>
    public int CurrentPlayingStage { get; set; }

    public int LastClearedStage { get; set; }

    public int MaxPlayAbleStage { get; set; }

    public string LastSessionKey { get; set; }

    public int LastClearedEventStage { get; set; }
    public bool IsMaxEventStageCleared { get; set; }
    /// <summary>
    /// This is a decoded view of the cached friend entries, where null means "rebuild on next
    /// read". SetFreindsInfo and DeleteClientData set it to null. GetFriendsInfoList rebuilds it,
    /// while CheckBeatLevel, GetFriendPostTexture and GetFriendName(uid) read it without
    /// rebuilding.
    /// </summary>
    private List<FriendInfo> m_friendsInfoList;
    /// <summary>
    /// The first GetInviteAbleFriendInfoList call fills this from the platform callback, and later
    /// calls reuse it. DeleteClientData resets it to null so the next call requests it again.
    /// </summary>
    private List<FriendInfo> m_inviteableFriendInfoList;
    static ClientDataManager m_instance = null;

    private ClientDataManager ()
    {

        // The cache must load before the friend and NPC methods read it. Settings loading also
        // calls OneSignal and SoundManager at construction time.
        loadChasingData ();
        InitProperties ();
        loadSettingValue ();
        LoadRatingDay();
        // The platform type starts as ELBEREX. IsSNSLogin stays false until it is switched to
        // FACEBOOK while the SNS manager also reports a login.
        PlatformInfo = new PlatformInfo();
        PlatformInfo.PlatformType = PlatformType.ELBEREX;
        // Created here, so UseUserItem and ClearUsedItemInfo can use the used-item list without a
        // null check.
        m_usedItemInfoList = new List<ItemInfo>();
        DecoInfoList = new List<DecoInfo>();
    }

    /// <summary>
    /// InitProperties replaces this with an empty list on every call, in both server and no-server
    /// mode. AddUserItem, UseUserItem, GetUserItemCount and HasFreeGachaCoupon tolerate null, but
    /// GetItemCount and GiveReward do not.
    /// </summary>
    public List<ItemInfo> ItemInfos { get; set; }
    public int Gold { get; set; }
    public int Cash { get; set; }

    public List<PostInfo> PostInfos { get; set; }

    /// <summary>
    /// IsDailyRewardFree compares this against the most recent daily refresh boundary. A claim time
    /// later than the boundary blocks another free claim.
    /// </summary>
    public DateTime LastDailyRewardClaimTime { get; set; }
    /// <summary>
    /// A UTC expiry instant. Unlimited life is active while it is later than the server-based now,
    /// and GiveReward extends or restarts it.
    /// </summary>
    public DateTime UnlimitedLife { get; set; }

    public FriendsCacheInfo FriendsCacheInfo { get; set; }

    public List<RewardInfo> GetEventRewardInfoList { get; set; }
    public List<DecoInfo> DecoInfoList { get; set; }

	public LifeSendInfo LifeSendInfo { get; set; }

    public DateTime ShareLastCheck { get; set; }

    public int ShareCount { get; set; }

    public DateTime JoinDate { get; set; }

    public string Nickname { get; set; }
    public int NicknameChangeCount { get; set; }

    public bool ProfilePrivate { get; set; }

    /// <summary>
    /// NeedDailyRewardRefresh asks for a refresh once the server-based now passes this instant, or
    /// when DailyRewardInfo is null or empty.
    /// </summary>
    public DateTime DailyRewardExpireTime;
    public List<RewardInfo> DailyRewardInfo;

    public DateTime MissionExpireTime;

    public int CashChest { get; set; }
    public int PreCashChest { get; set; }
    /// <summary>
    /// SetStageClearInfo sets this to the star tier stored before the new clear is applied, or 0 on
    /// a first clear, so result screens can compare old and new tiers.
    /// </summary>
    public int PreStarRate { get; set; }

    public GiftBoxInfo GiftBox { get; set; }
    public RewardResultInfo GiftBoxReward { get; set; }

	/// <summary>
	/// Read-only view; SetSelectedFriend is the only writer, and the shown code does not clear it.
	/// </summary>
	public FriendInfo SelectedFriend{ get { return m_selectedFriendInfo; } }
	FriendInfo m_selectedFriendInfo;

	/// <summary>
	/// Both conditions must hold: an active SNS login alone is not enough while PlatformInfo still
	/// holds another platform type.
	/// </summary>
	public bool IsSNSLogin { get{ return SPASSNSManager.Instance.IsLogin && PlatformInfo.PlatformType == PlatformType.FACEBOOK; } }

    /// <summary>
    /// The first access runs the constructor. It reads PlayerPrefs and calls into BPNetworkManager,
    /// SoundManager and OneSignal, so that first access must come after those are ready.
    /// </summary>
    public static ClientDataManager Instance {
        get {
            if (m_instance == null) {
                m_instance = new ClientDataManager ();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// Exposes the same list that UseUserItem appends to and reports, not a copy.
    /// </summary>
    public List<ItemInfo> UsedItemInfoList { get { return m_usedItemInfoList; } }

    List<ItemInfo> m_usedItemInfoList;

    #region simulation
    /// <summary>
    /// In server mode this only resets ItemInfos to an empty list and leaves lives, stages and
    /// currencies untouched, because server data fills them. The no-server branch reads the last
    /// cleared stage from PlayerPrefs, defaulting to 0.
    /// </summary>
    public void InitProperties ()
    {
        ItemInfos = new List<ItemInfo> ();
        // With no server, uses fixed starting values: 5 lives, 20000 gold and 1000 cash.
        if (TMonoSingleton<BPNetworkManager>.Instance.IsNoneServer == true) {
            LifeInfo = new RefreshableInfo ();
            LifeInfo.Value = 5;
            LifeInfo.LastRefreshTime = DateTime.UtcNow;

            LastClearedStage = PlayerPrefs.GetInt (m_kLastClearedStageStr, 0);


            CurrentPlayingStage = LastClearedStage + 1;
            MaxPlayAbleStage = CurrentPlayingStage;

            Gold = 20000;
            Cash = 1000;
            LastDailyRewardClaimTime = new DateTime (2016, 6, 1);
        }
    }

    /// <summary>
    /// Clears owned characters and the gained and completed collection ids, so a new login starts
    /// from what the server sends. The null checks are needed because StoreCollection can replace
    /// either id list with whatever it is given, including null. Stage clears, currencies and the
    /// friend cache are kept.
    /// </summary>
    public void LoginReset ()
    {
        if (m_characters != null)
        {
            m_characters.Clear ();
        }

        if (m_gainedCharacterIDs != null)
        {
            m_gainedCharacterIDs.Clear ();
        }

        if (m_completedCollectionIDs != null)
        {
            m_completedCollectionIDs.Clear ();
        }
    }

    /// <summary>
    /// Unlike InitProperties, this ignores PlayerPrefs and ItemInfos, and it advances
    /// CurrentPlayingStage from its current value. Example: starting at 0 gives 1, and a second
    /// call gives 2, while LastClearedStage stays 0 both times.
    /// </summary>
    public void InitPropertiesForEditor ()
    {
        LifeInfo = new RefreshableInfo ();
        LifeInfo.Value = 5;
        LifeInfo.LastRefreshTime = DateTime.UtcNow;

        LastClearedStage = 0;

        CurrentPlayingStage = CurrentPlayingStage + 1;
        MaxPlayAbleStage = CurrentPlayingStage;

        Gold = 20000;
        Cash = 1000;
        LastDailyRewardClaimTime = new DateTime (2016, 6, 1);
    }

    // chasing client data code
    const string m_kLastClearedStageStr = "LastClearedStage";
    const string m_kLastShowSendHeartPopup = "LastShowSendHeartPopup";
    const string m_kClientChasingData = "clientChasingData";

    ClientCashingData m_clientCashingData;
    public ClientCashingData ClientCashingData { get { return m_clientCashingData; } }

    /// <summary>
    /// The whole cache object is serialized and written on each call, and PlayerPrefs.Save flushes
    /// it at once instead of waiting for the next automatic save.
    /// </summary>
    void saveChasingData ()
    {
    	// The cache is stored as base64 text because PlayerPrefs holds strings.
    	PlayerPrefs.SetString (m_kClientChasingData, PelbeLor.Library.Utility.BytesToBase64String(BinaryUtil<ClientCashingData>.Serialize(m_clientCashingData)));
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// The constructor calls this first, so m_clientCashingData is non-null before any friend or
    /// NPC method can read its dictionaries.
    /// </summary>
    void loadChasingData ()
    {
        if (PlayerPrefs.HasKey (m_kClientChasingData))
        {
            m_clientCashingData = BinaryUtil<ClientCashingData>.Deserialize(PelbeLor.Library.Utility.Base64StringToBytes(PlayerPrefs.GetString (m_kClientChasingData)));

            // If deserialization returns null, the cache is replaced with an empty one and saved.
            if (m_clientCashingData == null)
            {
                m_clientCashingData = new ClientCashingData ();
                saveChasingData ();
            }
        }
        else
        {
            // A missing key means no cache has been written yet, or DeleteClientData removed it.
            // Saving an empty cache here means the next load takes the HasKey branch.
            m_clientCashingData = new ClientCashingData ();
            saveChasingData ();
        }
    }

    /// <summary>
    /// Wipes local progress caches: missions and achievements, the friend and NPC cache, both
    /// ranking dictionaries, the stage-map marker and the SNS friend lists. Currencies, items,
    /// characters and stage clear records stay. The key is deleted and then saveChasingData writes
    /// the fresh empty cache back under the same key, so the next launch loads an empty cache
    /// instead of creating one.
    /// </summary>
    public void DeleteClientData ()
    {
        if (MissionManager.Instance != null)
        {
            MissionManager.Instance.ResetAll ();
        }
        if (AchievementManager.Instance != null)
        {
            AchievementManager.Instance.ResetAll ();
        }

        PlayerPrefs.DeleteKey (m_kClientChasingData);
        m_clientCashingData = new ClientCashingData ();
        FriendsCacheInfo = null;

        // Clearing both ranking dictionaries makes the next SetStageScoreList or
        // UpdateFriendScoreList rebuild lists from current scores.
        m_stageRankingDict.Clear ();
        m_friendRankingDict.Clear ();

        if(StageMapManager.Instance != null) 
        {
            StageMapManager.Instance.ResetPreLastStageNum();
        }

		SPASSNSManager.Instance.ClearFirendsList ();
        m_friendsInfoList = null;
        m_inviteableFriendInfoList = null;
        saveChasingData ();
    }

    #endregion

    /// <summary>
    /// Each record is keyed by play type and stage, and EVENT, EVENTWEEKLY and WEEKEND records also
    /// store an event or season id. GetBestScore, GetStarTier, IsClearedStage and SetStageClearInfo
    /// search this list linearly.
    /// </summary>
    public List<StageClearInfo> StageClearInfos = new List<StageClearInfo>();

    public Character CurrentCharacter { get { return m_currentCharacter; } }
    /// <summary>
    /// Maps a character data id to the owned instances of that id, which are told apart by m_uid.
    /// RemoveCharacter removes a key whose list becomes empty, and ContainsKey checks elsewhere
    /// rely on that.
    /// </summary>
    public Dictionary<int, List<Character>> m_characters = new Dictionary<int, List<Character>>();
    public List<int> NewGachaCharacterList = new List<int>();
    
    public List<AttendanceInfo> AttendanceList = new List<AttendanceInfo>();
    public List<ADRequestInfo> ADRequestInfoList = new List<ADRequestInfo>();
    /// <summary>
    /// For each stage, this holds the player's own entry plus the friend list from the first
    /// friends callback for that stage. It is separate from m_stageRankingDict, which also holds
    /// NPC scores.
    /// </summary>
    private Dictionary<int, List<ScoreInfo>> m_friendRankingDict = new Dictionary<int, List<ScoreInfo>>();
    /// <summary>
    /// For each stage, the combined list of the player's score, NPC scores and merged friend scores
    /// that the rank UI shows. SetStageScoreList creates each entry and later calls reuse it.
    /// </summary>
    private Dictionary<int, List<ScoreInfo>> m_stageRankingDict = new Dictionary<int, List<ScoreInfo>>();

    public string UserUID;
    private Character m_currentCharacter;
    public bool IsRankingUp = false;
    public bool IsBeatLevel = false;

    /// <summary>
    /// AddCharacter appends each new id once, and RemoveCharacter does not take ids out, so ids
    /// stay listed after their last instance is removed. IsCharacterAlreadyGained reads this list.
    /// </summary>
    public List<int> m_gainedCharacterIDs;
    public List<int> m_completedCollectionIDs;

    /// <summary>
    /// Scans every id's list and returns the first instance whose m_uid matches. An empty or null
    /// uid returns null before the scan.
    /// </summary>
    public Character GetCharacter (String uid)
    {
        if (string.IsNullOrEmpty(uid))
        {
            return null;
        }

        foreach (var collection in m_characters)
        {
            Character ch = collection.Value.Find (c => c.m_uid.Equals (uid));
            if (ch != null)
            {
                return ch;
            }
        }
        return null;
    }

    /// <summary>
    /// UnityEngine.Random.Range with int arguments excludes the upper bound, so the index always
    /// falls in 0..Count-1.
    /// </summary>
    public Character FindCharacter (int id)
    {
        List<Character> charaters = null;
        if (!m_characters.TryGetValue (id, out charaters))
        {
            return null;
        }
        if (charaters.Count == 0)
        {
            return null;
        }

        // Returns a random instance among those sharing this id, not a particular one.
        return charaters[UnityEngine.Random.Range (0, charaters.Count)];
    }

    public Character SetCurrentCharacter (Character character)
    {
        m_currentCharacter = character;
        return m_currentCharacter;
    }

    /// <summary>
    /// If no instance has this uid, the current character becomes null, and methods that read
    /// m_currentCharacter.m_uid then need a non-null value set again.
    /// </summary>
    public Character SetCurrentCharacter (string uid)
    {
        m_currentCharacter = GetCharacter (uid);
        return m_currentCharacter;
    }

    /// <summary>
    /// Returns 0 for an id with no key. Because RemoveCharacter deletes empty lists, a present key
    /// always has at least one instance.
    /// </summary>
    public int GetCharacterCount (int id)
    {
        List<Character> charaters = null;
        if (!m_characters.TryGetValue (id, out charaters))
        {
            return 0;
        }

        return charaters.Count;
    }

    public bool IsNewGachaCharacter (int id)
    {
        return NewGachaCharacterList.Contains (id);
    }

    /// <summary>
    /// Duplicates are skipped, so IsNewGachaCharacter reflects membership only, not how many times
    /// an id was drawn.
    /// </summary>
    public void AddNewGachaCharacterList (int id)
    {
        if (!NewGachaCharacterList.Contains (id))
        {
            NewGachaCharacterList.Add (id);
        }
    }

    public void ClearNewGachaCharacterList ()
    {
        NewGachaCharacterList.Clear ();
    }
        
    // combinable character count
    public int GetCombinableCharacterCount (int id)
    {
        // The equipped character is not counted as available for combining.
        if (m_currentCharacter != null && m_currentCharacter.m_id == id)
        {
            // Example: owning three instances of id 12 with one equipped gives 3 - 1 = 2.
            return GetCharacterCount (id) - 1;
        }
        else return GetCharacterCount (id);
    }



    public Character GetCurrentCharacter ()
    {
        return m_currentCharacter;
    }

    /// <summary>
    /// Builds the instance from the given ids and stores it through AddCharacter, which also
    /// records the id as gained.
    /// </summary>
    public Character AddNewCharacter (int id, string uid)
    {
        Character character = new Character ();
        character.m_id = id;
        character.m_uid = uid;
        AddCharacter (character);

        return character;
    }

    /// <summary>
    /// The first instance of an id creates its list. The id is also added once to the gained-id
    /// list, which is created here if StoreCollection has not supplied one.
    /// </summary>
    public void AddCharacter (Character character)
    {
        List<Character> characters;
        if (!m_characters.TryGetValue (character.m_id, out characters))
        {
            characters = new List<Character>();
            m_characters.Add (character.m_id, characters);
        }



        characters.Add (character);

        if (m_gainedCharacterIDs == null)
        {
            m_gainedCharacterIDs = new List<int>();
        }
        if (!m_gainedCharacterIDs.Contains (character.m_id))
        {
            m_gainedCharacterIDs.Add (character.m_id);
        }

    }

    /// <summary>
    /// The method returns right after changing m_characters, so the foreach never steps again over
    /// the modified dictionary. That is why removing the key inside the loop does not throw.
    /// </summary>
    public bool RemoveCharacter (string uid)
    {
        foreach (var collection in m_characters)
        {
            Character ch = collection.Value.Find (c => c.m_uid.Equals (uid));
            if (ch != null)
            {
                collection.Value.Remove (ch);
                // The empty list is removed so that ContainsKey means "owns at least one".
                if (collection.Value.Count == 0) m_characters.Remove (collection.Key);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Examples: no characters gives true, one instance of id 5 gives true, two instances of id 5
    /// give false, and one instance each of ids 5 and 6 gives false. A null dictionary also gives
    /// true.
    /// </summary>
    public bool IsGachaTutorialAble ()
    {
        if (m_characters != null)
        {
            // The tutorial applies only while the player owns at most one character.
            if (m_characters.Count > 1)
            {
                return false;
            }

            if (m_characters.Count == 1)
            {
                foreach (var pair in m_characters)
                {
                    if (pair.Value.Count > 1)
                        return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// m_currentCharacter must be set, because its uid is compared for each candidate. Example:
    /// owning id 3 as u1 (equipped) and u2 selects u2, while owning id 4 only as the equipped u5
    /// returns false. On false, selectedCharacterUID may still hold the uids picked for earlier ids
    /// in characterList.
    /// </summary>
    public bool GetSelectedCharacterUID (List<CharacterData> characterList, out List<string> selectedCharacterUID)
    {
        selectedCharacterUID = new List<string> ();
        int requireCharacterCount = 1;


        foreach (var characterData in characterList)
        {
            int characterID = characterData.ID;
            // A listed id the player owns none of gives false. One non-equipped copy of each id is
            // required.
            List<Character> charaters;

            if (!m_characters.TryGetValue (characterID, out charaters) || charaters.Count < requireCharacterCount)
            {
                return false;
            }

            int addedCharacterCount = 0;
            // The equipped instance is skipped, and the loop stops as soon as one copy is taken.
            for (int i = 0; i < charaters.Count; i++)
            {
                if (!charaters[i].m_uid.Equals (m_currentCharacter.m_uid))
                {
                    addedCharacterCount++;
                    selectedCharacterUID.Add (charaters[i].m_uid);
                }

                if (addedCharacterCount >= requireCharacterCount)
                {
                    break;
                }
            }

            if (addedCharacterCount < requireCharacterCount)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Kept in a field because UpdateFriendScoreList runs later, from the network callback, and has
    /// to know whether this request wanted the UI shown.
    /// </summary>
    bool m_showRankUI = true;
    /// <summary>
    /// Does nothing while the stage editor exists. On the first call for a stage it builds the list
    /// from the player's best score and NPC scores. A later call for the same stage reuses the
    /// stored list without sorting or contacting the network again, and shows it as it is.
    /// </summary>
    public void SetStageScoreList (int stageNum, bool isShowUI = true)
    {
        if (StageEditorManager.Instance != null) return;

        m_showRankUI = isShowUI;
        List<ScoreInfo> fList = null;
        if (!m_stageRankingDict.TryGetValue (stageNum, out fList))
        {
            fList = new List<ScoreInfo>();
            createMyScoreInfo(stageNum, fList);

            List<ScoreInfo> npcList = NPCManager.Instance.GetCharacterScoreList(stageNum);
            fList.AddRange(npcList);

            m_stageRankingDict.Add(stageNum, fList);
            // When logged in, sorting and showing wait for the friends callback. The list is
            // cached before the request, so a repeat call for the same stage skips the network.
            if (SPASSNSManager.Instance.IsLogin)
            {
                BPNetworkManager.Instance.GetFriendsStageRanking(stageNum, UpdateFriendScoreList, null);
                return;
            }
            else
            {
                // Offline lists are sorted at once with compareScoreRank, because no friend
                // callback will arrive to do it.
                fList.Sort(compareScoreRank);
            }

        }

        if (m_showRankUI) showRankUI (fList);
    }

    void createMyScoreInfo (int stageNum, List<ScoreInfo> sList)
    {
        // Reads through Instance, which is this same object once construction has finished.
        int myScore = ClientDataManager.Instance.GetBestScore (PlayType.NORMAL, stageNum);
        ScoreInfo data = new ScoreInfo ();

        // Only a positive best score adds the player. GetBestScore returns -1 when the stage was
        // never cleared.
        if (myScore > 0)
        {
            data.Score = myScore;
            data.UID = UserUID;
            sList.Add (data);
        }
    }
 
    /// <summary>
    /// Updates the rank UI only when it exists and is active, so building lists while that screen
    /// is hidden has no visible effect.
    /// </summary>
    void showRankUI (List<ScoreInfo> fList)
    {
        if (StageEditorManager.Instance != null) return;

        UIRank rankUI = (UIRank)UIManager.Instance.GetUI (UIType.kRank);
        if (rankUI != null && rankUI.gameObject.activeSelf)
        {
            rankUI.ShowCurrentRank (fList);
        }
    }

    /// <summary>
    /// Called with the friends' scores for a stage. It records them in m_friendRankingDict, or adds
    /// the player's own entry there if it is missing, and then merges them into the stage list. If
    /// the stage list is gone, for example after DeleteClientData, nothing is merged or shown.
    /// </summary>
    public void UpdateFriendScoreList (int stageNum, List<ScoreInfo > fList)
    {

        List<ScoreInfo> rankingList;
        if (!m_friendRankingDict.TryGetValue (stageNum, out rankingList))
        {
            rankingList = new List<ScoreInfo>();
            createMyScoreInfo(stageNum, rankingList);
            rankingList.AddRange(fList);
            m_friendRankingDict.Add(stageNum, rankingList);
        }
        else if (rankingList.Find (x => (x.UID == UserUID)) == null) createMyScoreInfo(stageNum, rankingList);

        List<ScoreInfo> scoreList;
        if (!m_stageRankingDict.TryGetValue (stageNum, out scoreList))
        {
            return;
        }

        // Friend scores are appended each time this runs; a second callback for a stage first drops
        // the friends' earlier entries.
        scoreList.RemoveAll (x => fList.Exists (f => f.UID == x.UID));
        scoreList.AddRange (fList);
        scoreList.Sort (compareScoreRank);

        if (m_showRankUI) showRankUI (scoreList);
    }

    /// <summary>
    /// After a clear, updates or adds the player's entry in the stage list and compares the
    /// player's index before and after a descending sort. Example: scores 8, 5, 3, 2, me 1, 0 with
    /// a new best of 6 sort to 8, me 6, 5, ... The index moves from 4 to 1, so the shown rank is 2
    /// and the entry with 5 is the one overtaken.
    /// </summary>
    public void UpdateClearedMyScore (int stageNum)
    {
        List<ScoreInfo> scoreList;
        if (!m_stageRankingDict.TryGetValue (stageNum, out scoreList))
        {
            scoreList = new List<ScoreInfo> ();
            createMyScoreInfo (stageNum, scoreList);
            m_stageRankingDict.Add (stageNum, scoreList);
        }
        else
        {
            ScoreInfo myScoreInfo = scoreList.Find (x => (x.UID == UserUID)); 
            if (myScoreInfo != null)
            {
                // The existing entry's score is replaced with the stored best from
                // StageClearInfos, so SetStageClearInfo must already have recorded the clear for
                // the new score to show.
                myScoreInfo.Score = GetBestScore (PlayType.NORMAL, stageNum);
            }
            else
            {
                createMyScoreInfo (stageNum, scoreList);
            }
        }



        // 8 5 3 2 (유저)1 0 -5 -9 // 거의 맨 위로 근소한 차이로 올라감
        int preUserRank = scoreList.FindIndex (x => x.UID == UserUID);
        // This plain descending sort does not apply compareScoreRank's tie rule, so on equal
        // scores the player's position is not forced above others.
        scoreList.Sort ((x,y) => (y.Score.CompareTo (x.Score)));
        int currentUserRank = scoreList.FindIndex (x => x.UID == UserUID);

        IsRankingUp = false;
        // A rank-up shows only when the player moved to a smaller index and someone now sits below
        // them. The shown rank is 1-based.
        if (currentUserRank < preUserRank&& (scoreList.Count > currentUserRank+1 ))
        {
            ScoreInfo prevRankUser = scoreList[currentUserRank + 1];
            // The overtaken entry's 1-based rank: the index right below the player's new index,
            // plus one.
            int nextUserRank = currentUserRank + 2;
            if (SPASSNSManager.Instance.IsLogin)
            {
                var friendList = GetFriendsInfoList();
                // When logged in, the "overtaken" entry is the first friend below the player. NPC
                // entries are skipped. If no friend is found, the entry directly below is kept.
                for (int i = currentUserRank + 1; i < scoreList.Count; i++)
                {
                    // When logged in, this scan relies on GetFriendsInfoList, which decodes the
                    // friend cache if no list is built yet.
                    FriendInfo friendInfo = friendList.Find(x => (x.UID == scoreList[i].UID));
                    if (friendInfo != null)
                    {
                        nextUserRank = i + 1;
                        prevRankUser = scoreList[i];
                        break;
                    }

                }
            }



            IsRankingUp = true;
            UIRankingUp rankingUp = (UIRankingUp)UIManager.Instance.GetUI (UIType.kRankingUp);
            rankingUp.SetRankingUpInfo (stageNum, currentUserRank + 1 , nextUserRank , prevRankUser);
        }
    }

    /// <summary>
    /// Sort comparer in which a negative result puts dataA first. Example: A 100 against B 90
    /// returns -1, so higher scores lead the list.
    /// </summary>
    int compareScoreRank (ScoreInfo dataA, ScoreInfo dataB)
    {
        string txtMeWithBrackets = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString ("ui.me");
        if (dataA.Score > dataB.Score)
        {
            return -1;
        }

        if (dataA.Score < dataB.Score)
        {
            return 1;
        }

        // Equal scores place the local player first. Two other entries with equal scores are equal.
        if (dataA.UID.Equals (UserUID) && !dataB.UID.Equals (UserUID))
        {
            return -1;
        }

        return dataB.UID.Equals (UserUID) && !dataA.UID.Equals (UserUID) ? 1 : 0;
    }

    /// <summary>
    /// Returns null until SetStageScoreList or UpdateClearedMyScore has created the stage's list.
    /// The caller gets the stored list itself, not a copy.
    /// </summary>
    public List<ScoreInfo> GetStageScoreList (int stageNum)
    {
        List<ScoreInfo> scoreList = null;
        m_stageRankingDict.TryGetValue (stageNum, out scoreList);
        return scoreList;
    }

    /// <summary>
    /// Looks for the first friend, in list order, whose last cleared stage equals the given stage.
    /// Example: a value of 12 and a friend at 12 passes 13 and that friend to the UI. It reads the
    /// field directly, so when m_friendsInfoList is null no beat is reported.
    /// </summary>
    public void CheckBeatLevel (int myLastClearedStage)
    {
        IsBeatLevel = false;
        if (m_friendsInfoList != null)
        {
            for (int i = 0; i < m_friendsInfoList.Count; i++)
            {
                if (myLastClearedStage == m_friendsInfoList[i].LastClearStage)
                {
                    IsBeatLevel = true;
                    UIRankingUp rankingUp = (UIRankingUp)UIManager.Instance.GetUI (UIType.kRankingUp);
                    rankingUp.SetBeatLevelInfo (myLastClearedStage + 1, m_friendsInfoList[i]);
                    return;
                }
            }
        }
    } 

    /// <summary>
    /// Unlike createMyScoreInfo, this appends the player's entry whatever the score, so an
    /// uncleared stage adds an entry with the -1 that GetBestScore returns.
    /// </summary>
    private void addMyRank (PlayType stageType, int stageNum, List<ScoreInfo> addList)
    {
        ScoreInfo myScore = new ScoreInfo ();
        myScore.UID = UserUID;
        myScore.Score = GetBestScore (stageType, stageNum);
        addList.Add (myScore);
    }

    public void CheckFriendRankingUp (int StageNum)
    {
    }
    /// <summary>
    /// Sorts rankList by descending score and, when no rank is stored yet for the stage, records a
    /// 1-based rank. A cleared stage then counts as a rank-up when entries exist below that rank.
    /// </summary>
    private void sortRankList (Dictionary<int, long> myRankDict, int stageNum, List<ScoreInfo> rankList, long userRank = -1, bool isCleared = true)
    {
        rankList.Sort (delegate(ScoreInfo x, ScoreInfo y)
            {
                return y.Score.CompareTo (x.Score);
            });

        long preUR;

        if (myRankDict.TryGetValue (stageNum, out preUR))
        {
            // This assignment leaves the value unchanged, so the comparison below never finds a
            // smaller rank.
            myRankDict[stageNum] = myRankDict[stageNum];

            if (myRankDict[stageNum] < preUR)
            {
                IsRankingUp = true;
            }
        }
        else
        {
            if (isCleared)
            {
                // A userRank of 0 or -1 means none was supplied, so the player's 1-based position
                // in the sorted list is used.
                if (userRank != 0 && userRank != -1)
                {
                    myRankDict.Add (stageNum, userRank);
                }
                else
                {
                    myRankDict.Add (stageNum, (long)(rankList.FindIndex (x => (x.UID == UserUID)) + 1));
                }

                // Example: a 5-entry list with rank 2 sets IsRankingUp (5 > 2), while rank 5 of 5
                // does not. A one-entry list never does. If the player is absent, FindIndex gives
                // -1, so the stored rank is 0.
                if (rankList.Count > myRankDict[stageNum] && rankList.Count != 1)
                {
                    IsRankingUp = true;
                }
            }
        }
    }


    /// <summary>
    /// Each friend is encoded with the current UTC time as its caching time and upserted by UID,
    /// then the cache is saved. Clamping changes the caller's FriendInfo objects in place.
    /// m_friendsInfoList is set to null so the next GetFriendsInfoList decodes the updated entries.
    /// </summary>
    public void SetFreindsInfo (List<FriendInfo> fInfoList)
    {
        if (fInfoList == null)
        {
            return;
        }

        for (int i = 0; i < fInfoList.Count; i++)
        {
            // Clamps a friend's last stage to this build's stage count.
            if (fInfoList[i].LastClearStage > TMonoSingleton<StageManager>.Instance.TotalStages)
            {
                fInfoList[i].LastClearStage = TMonoSingleton<StageManager>.Instance.TotalStages;
            }
            FriendCachingInfo cachingInfo = new FriendCachingInfo ();
            cachingInfo.FriendInfo = fInfoList[i];
            cachingInfo.CachingTime = DateTime.UtcNow;
            // The UID is checked after clamping, so a friend with no UID is still clamped but not
            // cached.
            if (fInfoList[i].UID == null)
            {
                continue;
            }
            if (m_clientCashingData.FriendsInfoDict.ContainsKey (fInfoList[i].UID))
            {
                m_clientCashingData.FriendsInfoDict[fInfoList[i].UID] = cachingInfo.Encode ();
            }
            else
            {
                m_clientCashingData.FriendsInfoDict.Add (fInfoList[i].UID, cachingInfo.Encode ());
            }
        }
        m_friendsInfoList = null;
        saveChasingData ();
    }

    /// <summary>
    /// The first call shows the loading indicator, requests platform friends and fills the list
    /// from the invitable dictionary, using the platform id as UID. Later calls return the stored
    /// list without a request. Because the list is created before the request finishes, a second
    /// call during that time gets the still-empty list at once.
    /// </summary>
    public void GetInviteAbleFriendInfoList (Action<List<FriendInfo>> SuccesssFuction)
    {
        if (m_inviteableFriendInfoList == null)
        {
            m_inviteableFriendInfoList = new List<FriendInfo> ();
            UIManager.Instance.OnLoadingActive (true);

            SPASSNSManager.Instance.GetUserFriendsInfo(delegate
                {
                    foreach (var iter in SPASSNSManager.Instance.InviteAbleFriendsInfoDict) 
                    {
                        FriendInfo info = new FriendInfo();
						info.PlatformUID = iter.Key;

						info.UID = info.PlatformUID;

                        m_inviteableFriendInfoList.Add(info);
                    }
                    SuccesssFuction (m_inviteableFriendInfoList);
                    UIManager.Instance.OnLoadingActive (false);
                }, true);
        }
        else
        {
            SuccesssFuction (m_inviteableFriendInfoList);
        }
    }

    public List<FriendInfo> GetFriendsInfoList ()
    {
        // 저장된 캐쉬 데이터가 없으면 제거
        if (m_clientCashingData.FriendsInfoDict == null || m_clientCashingData.FriendsInfoDict.Count == 0)
        {
            m_friendsInfoList = new List<FriendInfo> ();
        }

        if (m_friendsInfoList == null)
        {
            m_friendsInfoList = new List<FriendInfo> ();
            FriendCachingInfo fInfo;
           
			foreach (KeyValuePair<string, byte[]> pair in m_clientCashingData.FriendsInfoDict)
            {
				fInfo = ProtobufUtility.Deserialize<FriendCachingInfo>(pair.Value);
                
				m_friendsInfoList.Add (fInfo.FriendInfo);
            }

        } 
        return m_friendsInfoList;
    }

    /// <summary>
    /// Returns the default user texture when not logged in, when friendInfo is null, or when the
    /// platform entry has no texture. isInviteAble chooses which platform dictionary is searched.
    /// </summary>
    public Texture2D GetFriendTexture (FriendInfo friendInfo , bool isInviteAble = false) {
        FBUserInfos userInfo;
        Texture2D fTex = SpriteManager.Instance.DefaultUserTexture;
        if (SPASSNSManager.Instance.IsLogin && friendInfo != null)
        {
            if (!isInviteAble) 
            {
                SPASSNSManager.Instance.FriendsInfoDict.TryGetValue (friendInfo.PlatformUID, out userInfo);
            }
			else
            {
                SPASSNSManager.Instance.InviteAbleFriendsInfoDict.TryGetValue (friendInfo.PlatformUID, out userInfo);
            }
            if (userInfo.texture != null)
            {
                fTex = userInfo.texture;
            }
        }
        return fTex;
    }

    /// <summary>
    /// When logged in, this searches m_friendsInfoList directly, so GetFriendsInfoList must have
    /// built it first. The matched friend's platform texture is returned even when it is null.
    /// </summary>
    public Texture2D GetFriendPostTexture (string uid) {
        FBUserInfos userInfo;
        Texture2D fTex = SpriteManager.Instance.DefaultUserTexture;
        if (SPASSNSManager.Instance.IsLogin)
        {
            FriendInfo findFriend = m_friendsInfoList.Find (x => (x.UID == uid)); 
            if (findFriend != null)
            {
                SPASSNSManager.Instance.FriendsInfoDict.TryGetValue (findFriend.PlatformUID, out userInfo);
                fTex = userInfo.texture;
            }
        }
        return fTex;
    }

    /// <summary>
    /// Falls back to the default user texture when the SNS manager has no picture for the player.
    /// </summary>
    public Texture2D getMyTexture () {
        Texture2D myTexture = SPASSNSManager.Instance.MyPicture;
        if (myTexture == null)
        {
            myTexture = SpriteManager.Instance.DefaultUserTexture;
        }
        return myTexture;
    }

    /// <summary>
    /// The default is the friend's CurrentCharacter value, which is all that is returned offline.
    /// When logged in, a friend with a platform id gets the platform user name. A friend without
    /// one gets the game-title string, unless the UID is "NPC", which keeps CurrentCharacter.
    /// </summary>
    public string GetFriendName (FriendInfo friendInfo, bool isInviteAble = false) {
        FBUserInfos userInfo;
        string nickname = friendInfo.CurrentCharacter;
        if (SPASSNSManager.Instance.IsLogin)
        {
	        if(string.IsNullOrEmpty(friendInfo.PlatformUID) == false)
            {
                if (!isInviteAble) 
                {
                    SPASSNSManager.Instance.FriendsInfoDict.TryGetValue (friendInfo.PlatformUID, out userInfo);
                }
				else
                {
                    SPASSNSManager.Instance.InviteAbleFriendsInfoDict.TryGetValue (friendInfo.PlatformUID, out userInfo);
                }
                nickname = userInfo.UserName;
            }
            else if (!friendInfo.UID.Equals ("NPC"))
            {
                nickname = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString ("common.game.title");
            }
            
        }
        return nickname;
    }

    /// <summary>
    /// Defaults to the game-title string. When logged in it uses the platform user name of the
    /// friend found by UID in m_friendsInfoList, which must already be built.
    /// </summary>
    public string GetFriendName (string uid)
    {
        FBUserInfos userInfo;
        string nickname = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString ("common.game.title");
        if (SPASSNSManager.Instance.IsLogin)
        {
            FriendInfo findFriend = m_friendsInfoList.Find (x => (x.UID == uid)); 
            if (findFriend != null)
            {
                SPASSNSManager.Instance.FriendsInfoDict.TryGetValue (findFriend.PlatformUID, out userInfo);
                nickname = userInfo.UserName;
            }
            
        }
        return nickname;
    }

    /// <summary>
    /// fList holds the UIDs currently reported by the platform. The result is the subset that needs
    /// fetching: entries that are missing or older than the timeout. The early return for an empty
    /// cache also skips CheckRemoveFriends.
    /// </summary>
    public List<string> GetUpdatableFriendList (List<string> fList)
    {
        // 저장된 캐쉬 데이터가 없으면 전부 요청.
        if (m_clientCashingData.FriendsInfoDict == null || m_clientCashingData.FriendsInfoDict.Count == 0)
        {
            return fList;
        }

        List<string> updatableFriendList = new List<string>();
        byte[] cachedInfoBytes;
        for (int i = 0; i < fList.Count; i++)
        {
            if (m_clientCashingData.FriendsInfoDict.TryGetValue (fList[i], out cachedInfoBytes))
            {
                FriendCachingInfo cachingInfo = ProtobufUtility.Deserialize<FriendCachingInfo>(cachedInfoBytes);
                
                var passedTime = DateTime.UtcNow - cachingInfo.CachingTime;

                // Friends cached more than 300 seconds ago are requested again. Friends not in the
                // cache are always requested.
                if ( passedTime.TotalSeconds > m_kTimeOutSecond )
                {
                    updatableFriendList.Add (fList[i]);
                }
            }
            else
            {
                updatableFriendList.Add(fList[i]);
            }
        }
        // Friends no longer in the platform list are dropped from the cache. That change is not
        // saved here.
        CheckRemoveFriends (fList);
        return updatableFriendList;
    }

    /// <summary>
    /// Keys are collected first and removed in a second loop, because removing from a Dictionary
    /// while a foreach runs over it throws InvalidOperationException. m_friendsInfoList is not
    /// reset here, so an already built list keeps the removed friends.
    /// </summary>
    private void CheckRemoveFriends (List<string> fList)
    {
        List<string > removeList = new List<string> ();

        foreach(KeyValuePair<string, byte[]> fItem in m_clientCashingData.FriendsInfoDict)
        {
            string findFriend = fList.Find (x => (x.Equals (fItem.Key))); 
            if (findFriend == null)
            {
                removeList.Add(fItem.Key);
            }
        }

        for (int i = 0; i < removeList.Count; i++)
        {
            m_clientCashingData.FriendsInfoDict.Remove (removeList[i]);
        }
    }

    /// <summary>
    /// Upserts each NPC by its int key with the current time and then saves the cache. NPC entries
    /// that are missing from npcDict stay in the cache.
    /// </summary>
    public void SaveNpcData (Dictionary<int, FriendInfo> npcDict)
    {
        foreach (var item in npcDict)
        {
            FriendCachingInfo cachingInfo = new FriendCachingInfo ();
            cachingInfo.FriendInfo = item.Value;
            cachingInfo.CachingTime = DateTime.UtcNow;
            if (m_clientCashingData.NPCDataDict.ContainsKey (item.Key))
            {
                m_clientCashingData.NPCDataDict[item.Key] = cachingInfo.Encode();
            }
            else
            {
                m_clientCashingData.NPCDataDict.Add (item.Key, cachingInfo.Encode());
            }
        }
        saveChasingData ();
    }

    /// <summary>
    /// Decodes every cached NPC into a new dictionary, so the caller can change it freely. The
    /// caching times are dropped.
    /// </summary>
    public Dictionary<int, FriendInfo> GetNPCData ()
    {
        Dictionary<int, FriendInfo> fInfoDict = new Dictionary<int, FriendInfo> ();
        FriendCachingInfo cachingInfo;
        foreach (var item in m_clientCashingData.NPCDataDict)
        {
            cachingInfo = ProtobufUtility.Deserialize<FriendCachingInfo>(item.Value);
            fInfoDict.Add (item.Key, cachingInfo.FriendInfo);
        }
        return fInfoDict;
    }

    public bool IsDailyRewardFree ()
    {
        int refreshTimeHour = TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.DailyRefreshTime;
        DateTime nowUtc = TimeUtility.ServerBaseUtcNow;
        // The free-claim boundary is the most recent refresh hour at or before now, in UTC.
        // Example: refresh hour 5, now 03:00 UTC gives 05:00 the previous day, so a claim made
        // after that point blocks a second one.
        DateTime freeTime = new DateTime (nowUtc.Year, nowUtc.Month, nowUtc.Day, refreshTimeHour, 0, 0, DateTimeKind.Utc);

        if(freeTime > nowUtc) freeTime = freeTime.AddDays(-1);

        // The test is strictly greater. Example: with a 05:00 boundary, a claim at exactly 05:00
        // still leaves the next claim free.
        if (LastDailyRewardClaimTime > freeTime)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A missing item type gets a new entry starting at 0 and then receives count. Nothing happens
    /// if ItemInfos has not been created yet.
    /// </summary>
    public void AddUserItem (IngameItemType itemType, int count)
    {
        if (ItemInfos == null)
        {
            return;
        }

        ItemInfo itemInfo = ItemInfos.Find (x => x.ItemID == (int)itemType);
        if (itemInfo == null)
        {
            ItemInfo newItem = new ItemInfo ();
            newItem.ItemID = (int)itemType;
            newItem.Count = 0;
            ItemInfos.Add (newItem);
            itemInfo = newItem;
        }

        itemInfo.Count = itemInfo.Count + count;
    }

    /// <summary>
    /// On success one unit moves from stock to the used list for that type. Example: 2 bombs become
    /// stock 1 and used 1. The whole used list, which may cover several types, is reported. False
    /// means the type is missing or has no stock, and nothing changes.
    /// </summary>
    public bool UseUserItem (IngameItemType itemType)
    {
        if (ItemInfos == null)
        {
            return false;
        }

        ItemInfo itemInfo = ItemInfos.Find (x => x.ItemID == (int)itemType);
        if (itemInfo != null && itemInfo.Count > 0)
        {
            ItemInfo userdItemInfo = m_usedItemInfoList.Find(x => x.ItemID == (int)itemType);
            if (userdItemInfo == null)
            {
                userdItemInfo = new ItemInfo ();
                userdItemInfo.ItemID = (int)itemType;
                m_usedItemInfoList.Add(userdItemInfo);
            }
            // Usage is tracked per item type for reporting. Only types below LIFE are sent.
            userdItemInfo.Count++;
            itemInfo.Count--;


            if (StageEditorManager.Instance == null && itemType < IngameItemType.LIFE)
            {
                UserManager.Instance.SetItemUse (m_usedItemInfoList);
            }
            return true;
        }

        return false;


    }

    /// <summary>
    /// Empties the accumulated usage, so the next report from UseUserItem starts counting from
    /// zero.
    /// </summary>
    public void ClearUsedItemInfo()
    {
        m_usedItemInfoList.Clear();
    }

    public int GetUserItemCount (IngameItemType itemType)
    {
        if (ItemInfos == null)
        {
            return 0;
        }

        ItemInfo itemInfo = ItemInfos.Find (x => x.ItemID == (int)itemType);

        if (itemInfo == null)
        {
            return 0;
        }

        return itemInfo.Count;
    }

    /// <summary>
    /// Applies every part of a reward (currencies, lives, characters, items, unlimited life and
    /// decorations) and then refreshes the currency and in-game item UI. CharacterInfos and
    /// ItemInfos are iterated without null checks, so they must be non-null lists. Only DecoInfos
    /// is checked. False is returned only for a null result.
    /// </summary>
    public bool GiveReward (RewardResultInfo rewardResult)
    {
        if (rewardResult == null)
        {
            return false;
        }

        GameConstantsData constantsData = TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData;

        // gold
        Gold = Gold + rewardResult.Gold;

        // cash
        Cash = Cash + rewardResult.Cash;

        // life
        LifeInfo.Value = LifeInfo.Value + rewardResult.Life;
        // Lives are added before Refresh runs. The refresh interval is passed in seconds (minutes
        // * 60) together with the maximum and the server-based now.
        LifeInfo.Refresh (constantsData.LifeRefreshAmount, constantsData.LifeRefreshMinute * 60, constantsData.MaxLife, TimeUtility.ServerBaseUtcNow);

        // character
        foreach (var character in rewardResult.CharacterInfos)
        {
            AddNewCharacter (character.DataID, character.UID);
        }

        // item
        foreach (var item in rewardResult.ItemInfos)
        {   
            var userItem = ItemInfos.Find(x => x.ItemID == item.ItemID);
            if (userItem == null )
            {
                // The reward's own ItemInfo object is added by reference.
                ItemInfos.Add (item);
            }
            else
            {
                userItem.Count = userItem.Count + item.Count;
            }


        }


        // unlimited life
        if (rewardResult.UnlimitedLife > 0)
        {
            if (UnlimitedLife > TimeUtility.ServerBaseUtcNow)
            {
                // Unlimited-life hours extend a running period. Otherwise they start from now.
                UnlimitedLife = UnlimitedLife.AddHours (rewardResult.UnlimitedLife);
            }
            else
            {
                // Example: with the previous period already over, a 2-hour reward runs from now
                // until now + 2 hours. A period still running until 18:00 would instead end at
                // 20:00.
                UnlimitedLife = TimeUtility.ServerBaseUtcNow;
                UnlimitedLife = UnlimitedLife.AddHours (rewardResult.UnlimitedLife);
            }
        }

        // Each UI refresh happens only if that UI exists (and, for currency, is active), so
        // rewards given on other screens update only the stored values.
        UICurrency uiCurrency = (UICurrency)UIManager.Instance.GetUI(UIType.kCurrency);
        if (uiCurrency != null && uiCurrency.gameObject.activeSelf) 
        {
            uiCurrency.UpdateCurrency(false);
        }

        if (SceneManager.Instance.CurrentScene == SceneType.kGame) 
        {
            UIGame uiGame = (UIGame)UIManager.Instance.GetUI(UIType.kGame);
            if(uiGame != null)
            {
                uiGame.UpdateSetItemInfo();
            }
        }

        if (rewardResult.DecoInfos != null)
        {
            foreach (var decoInfo in rewardResult.DecoInfos)
            {
                AddDecoInfo (decoInfo);
            }
        }

        return true;
    }

    public bool IsUnlimitedLife ()
    {
        if (UnlimitedLife > TimeUtility.ServerBaseUtcNow)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Seconds until the next single life. Example: a 10-minute interval with the last refresh 4
    /// minutes ago gives 600 - 240 = 360. Convert.ToInt32 rounds the fractional seconds.
    /// </summary>
    public int GetLifeRemainTime ()
    {
        int remainTimeSec = -1;
        if (LifeInfo.Value < TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.MaxLife)
        {
            // Returns -1 when lives are at or above the maximum. The result can go negative if the
            // refresh is overdue and Refresh has not yet run.
            var elapsed = (TimeUtility.ServerBaseUtcNow - LifeInfo.LastRefreshTime);
            remainTimeSec = System.Convert.ToInt32 ((TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.LifeRefreshMinute * 60) - elapsed.TotalSeconds);
        }
        return remainTimeSec;
    }

    public int GetLifeMaxRemainTime ()
    {
        int remainTimeSec = GetLifeRemainTime ();
        // Any negative result, whether the -1 for full lives or an overdue interval, becomes -1,
        // so callers treat both as having nothing to wait for.
        if (remainTimeSec < 0)
        {
            return -1;
        }

        // Time until lives are full: the current partial interval plus one full interval for each
        // further missing life. Example: max 5, value 2, 10-minute interval, 120 s left gives 120
        // + 600 * 2 = 1320 s.
        remainTimeSec += TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.LifeRefreshMinute * 60 * (TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.MaxLife - LifeInfo.Value - 1);

        return remainTimeSec;
    }

    /// <summary>
    /// Updates or creates the clear record and adjusts StarScore, and does nothing while the stage
    /// editor exists. EVENT clears are looked up by play type and stage only, while a new EVENT
    /// record stores the current event id.
    /// </summary>
    public void SetStageClearInfo (PlayType stageType, int stageNum, int bestScore, int starRate)
    {
        if (StageEditorManager.Instance != null) return;

        StageClearInfo stageClearInfo = null;

        if (stageType == PlayType.EVENTWEEKLY) 
        {
            int seasonID = TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonID(TimeUtility.ServerBaseUtcNow);
            stageClearInfo = StageClearInfos.Find (x => ((x.PlayType == stageType) && (x.Stage == stageNum)
                && (x.EventID == seasonID)));
        }
        else if (stageType == PlayType.WEEKEND)
        {
            stageClearInfo = StageClearInfos.Find (x => ((x.PlayType == stageType) && (x.Stage == stageNum)
                && (x.EventID == TMonoSingleton<WeekendStageManager>.Instance.GetSeasonID())));
        }
        else 
        {
            stageClearInfo = StageClearInfos.Find (x => ((x.PlayType == stageType) && (x.Stage == stageNum)));
        }

        if (stageClearInfo != null)
        {
            // 별 체크하고 추가부분에 대한 별 점수 추가하기.
            int preRate = GetStarTier (stageType, stageNum);
            PreStarRate = preRate;
            // Only the gain over the stored tier is added to the star total, so replaying a stage
            // never counts its stars twice. Example: stored tier 1, new tier 3 adds 2.
            if (starRate > preRate)
            {
                if ((stageType == PlayType.NORMAL || stageType == PlayType.NORMALHELI))
                {
                    StarScore.Value += starRate - preRate;
                }
            }

            // The stored score is only ever raised, so a weaker replay keeps the earlier best.
            if (stageClearInfo.Score < bestScore)
            {
                stageClearInfo.Score = bestScore;
            }
        }
        else
        {
            PreStarRate = 0;
            int eventId = 0;
            switch(stageType)
            {
                case PlayType.EVENT:
                    eventId = TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData.eventID ;
                    break;
                case PlayType.EVENTWEEKLY:
                    // Weekly and weekend clears are keyed by season, so each new season starts
                    // with no clear record.
                    eventId = TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonID (TimeUtility.ServerBaseUtcNow);
                    break;
                case PlayType.WEEKEND:
                    eventId = TMonoSingleton<WeekendStageManager>.Instance.GetSeasonID();
                    break;
                default:
                    eventId = 0;
                    break;
            }

            stageClearInfo = new StageClearInfo ();
            stageClearInfo.PlayType = stageType;
            stageClearInfo.Stage = stageNum;
            stageClearInfo.Score = bestScore;
            stageClearInfo.ReceivedRewardTier = 0;
            stageClearInfo.EventID = eventId;
            if (stageType == PlayType.NORMAL || stageType == PlayType.NORMALHELI)
            {
                StarScore.Value += starRate;
            }

            if (stageType == PlayType.NORMALHELI || stageType == PlayType.WEEKEND)
            {
                // For these two modes the first-clear stars are stored as the reward tier already
                // received.
                stageClearInfo.ReceivedRewardTier = starRate;
            }
            
            StageClearInfos.Add (stageClearInfo);

            //맵배경 갱신.
            if(StageMapManager.Instance != null)
            {
                StageMapManager.Instance.SetMapBgClearStageInfo(stageNum);
            }
        }
    }

    /// <summary>
    /// Uses the same lookup keys as SetStageClearInfo: current season for weekly and weekend
    /// stages, and play type with stage for the rest. -1 means no record, which createMyScoreInfo
    /// uses to leave the player out.
    /// </summary>
    public int GetBestScore (PlayType stageType, int stageNum)
    {
        StageClearInfo stageClearInfo = null;

        if (stageType == PlayType.EVENTWEEKLY) 
        {
            int seasonID = TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonID(TimeUtility.ServerBaseUtcNow);
            stageClearInfo = StageClearInfos.Find (x => ((x.PlayType == stageType) && (x.Stage == stageNum)
                && (x.EventID == seasonID)));
        }
        else if (stageType == PlayType.WEEKEND)
        {
            stageClearInfo = StageClearInfos.Find (x => ((x.PlayType == stageType) && (x.Stage == stageNum)
                && (x.EventID == TMonoSingleton<WeekendStageManager>.Instance.GetSeasonID())));
        }
        else 
        {
            stageClearInfo = StageClearInfos.Find (x => ((x.PlayType == stageType) && (x.Stage == stageNum)));
        }

        if (stageClearInfo != null)
        {
            return stageClearInfo.Score;
        }
        return -1;
    }

    /// <summary>
    /// EventID is not part of this match, so a record from any season or event counts as cleared.
    /// </summary>
    public bool IsClearedStage(PlayType stageType, int stageNum)
    {
        StageClearInfo stageClearInfo = null;
        stageClearInfo = StageClearInfos.Find (x => ((x.PlayType == stageType) && (x.Stage == stageNum)));

        bool isResult = (stageClearInfo != null)? true : false;
        return isResult;
    }

    /// <summary>
    /// Unlike GetStarTier, the season is passed in. The thresholds are checked highest first.
    /// Example: Star1 100, Star2 200 and Star3 300 with a score of 250 give 2, and a score of 50
    /// gives 0.
    /// </summary>
    public int GetWeeklyRankStarTier (int stageNum, int seasonID) {
        StageSpec stageSpec = TMonoSingleton<EventStageManager>.Instance.GetStageSpec (stageNum);
        StageClearInfo stageClearInfo = StageClearInfos.Find (x => (x.PlayType == PlayType.EVENTWEEKLY) && (x.EventID == seasonID) && (x.Stage == stageNum));

        int resultStarTier = 0;
        if (stageClearInfo != null)
        {
            if (stageClearInfo.Score >= stageSpec.Star3Score)
            {
                resultStarTier = 3;
            }
            else if (stageClearInfo.Score >= stageSpec.Star2Score)
            {
                resultStarTier = 2;
            }
            else if (stageClearInfo.Score >= stageSpec.Star1Score)
            {
                resultStarTier = 1;
            }
        }
        return resultStarTier;
    }

    /// <summary>
    /// Only WEEKEND filters by the current season here. Other types, EVENTWEEKLY included, take the
    /// first record for the stage. A spec source exists for NORMAL, NORMALHELI, EVENTWEEKLY and
    /// WEEKEND, so for any other type stageSpec stays null when a record is found.
    /// </summary>
    public int GetStarTier (PlayType stageType, int stageNum) {
        StageClearInfo stageClearInfo = (stageType == PlayType.WEEKEND) ? 
            StageClearInfos.Find (x => ((x.PlayType == stageType) && (x.Stage == stageNum) 
            && (x.EventID == TMonoSingleton<WeekendStageManager>.Instance.GetSeasonID()))) : 
            StageClearInfos.Find (x => ((x.PlayType == stageType) && (x.Stage == stageNum)));
        
        int resultStarTier = 0;
        if (stageClearInfo != null)
        {
            StageSpec stageSpec = null;
            if (stageType == PlayType.NORMAL)
            {
                stageSpec = TMonoSingleton<StageManager>.Instance.GetStageSpec (stageNum);
            }
            else if (stageType == PlayType.NORMALHELI)
            {
                stageSpec = TMonoSingleton<BonusStageManager>.Instance.GetStageSpec (stageNum);
            }
            else if (stageType == PlayType.EVENTWEEKLY)
            {
                stageSpec = TMonoSingleton<EventStageManager>.Instance.GetStageSpec (stageNum);
            }
            else if (stageType == PlayType.WEEKEND)
            {
                stageSpec = TMonoSingleton<WeekendStageManager>.Instance.GetStageSpec (stageNum);
            }
            if (stageClearInfo.Score >= stageSpec.Star3Score)
            {
                resultStarTier = 3;
            }
            else if (stageClearInfo.Score >= stageSpec.Star2Score)
            {
                resultStarTier = 2;
            }
            else if (stageClearInfo.Score >= stageSpec.Star1Score)
            {
                resultStarTier = 1;
            }
        }
        return resultStarTier;
    }

    /// <summary>
    /// Stores the given list references. AddCharacter and AddCollectionComplete then change those
    /// same lists, so the caller's lists see the additions.
    /// </summary>
    public void StoreCollection (List<int> gainedCharacterIDs, List<int> completedCollectionIDs)
    {
        m_gainedCharacterIDs = gainedCharacterIDs;
        m_completedCollectionIDs = completedCollectionIDs;
    }

    public bool IsCharacterAlreadyGained (int characterID)
    {
        if (m_gainedCharacterIDs == null || m_gainedCharacterIDs.Count == 0)
        {
            return false;
        }

        return m_gainedCharacterIDs.Contains (characterID);
    }

    public bool IsCollectionComplete (int collectionID)
    {
        if (m_completedCollectionIDs == null || m_completedCollectionIDs.Count == 0)
        {
            return false;
        }

        return m_completedCollectionIDs.Contains (collectionID);
    }

    /// <summary>
    /// Creates the list on demand and skips duplicates, so each collection id appears at most once.
    /// </summary>
    public void AddCollectionComplete (int collectionID)
    {
        if (m_completedCollectionIDs == null)
        {
            m_completedCollectionIDs = new List<int>();
        }

        if (!m_completedCollectionIDs.Contains (collectionID))
        {
            m_completedCollectionIDs.Add (collectionID);
        }
    }

    /// <summary>
    /// Returns true at the first collection whose characters are all owned but whose id is not in
    /// the completed list. Example: collection {1, 2} with both ids owned and an empty completed
    /// list gives true. Entries that are null or have no character list are skipped.
    /// </summary>
    public bool HasCompleteButNoRewardCollection ()
    {
        if (m_characters == null)
        {
            return false;
        }

        foreach (var pair in TMonoSingleton<LogicDataManager>.Instance.CharacterCollectionDataStorage.CharacterCollectionDataDict)
        {
            CharacterCollectionData data = pair.Value;
            if (data == null)
            {
                continue;
            }

            if (data.characterList == null)
            {
                continue;
            }
            bool isComplete = false;
            for (int i = 0; i < data.characterList.Count; i++)
            {
                // A collection is complete when every listed id is owned. An empty character list
                // never counts as complete.
                if (m_characters.ContainsKey (data.characterList[i]))
                {
                    isComplete = true;
                }
                else
                {
                    isComplete = false;
                    break;
                }
            }
            if (isComplete)
            {
                if (m_completedCollectionIDs == null || !m_completedCollectionIDs.Contains (data.ID))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Either free-coupon type with a positive count is enough. Null entries in ItemInfos are
    /// skipped.
    /// </summary>
    public bool HasFreeGachaCoupon ()
    {
        if (ItemInfos == null)
        {
            return false;
        }


        foreach (var itemInfo in ItemInfos)
        {
            if (itemInfo == null)
            {
                continue;
            }
            if (itemInfo.ItemID == (int)IngameItemType.FREE_GOLD_GACHA_COUPON)
            {
                if (itemInfo.Count > 0)
                {
                    return true;
                }
            }
            if (itemInfo.ItemID == (int)IngameItemType.FREE_ALL_GACHA_COUPON)
            {
                if (itemInfo.Count > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void SetSelectedFriend(FriendInfo finfo)
    {
        m_selectedFriendInfo = finfo;
    }

    /// <summary>
    /// Returns 0 for any type other than GOLD or CASH.
    /// </summary>
    public int GetCurrency (CurrencyType cType)
    {
        if (cType == CurrencyType.GOLD)
        {
            return Gold;
        }
        else if (cType == CurrencyType.CASH)
        {
            return Cash;
        }

        return 0;
    }

    /// <summary>
    /// Unknown currency types succeed without deducting anything.
    /// </summary>
    public bool DecreaseCurrency (CurrencyType cType, int value)
    {
        if (cType == CurrencyType.GOLD)
        {
            if (Gold >= value)
            {
                Gold = Gold - value;
            }
            else
            {
                return false;
            }
        }
        else if (cType == CurrencyType.CASH)
        {
            if (Cash >= value)
            {
                Cash = Cash - value;
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Applies the same test as DecreaseCurrency without changing anything, so callers can check a
    /// price before they commit.
    /// </summary>
    public bool CheckBuyAbleCurrency (CurrencyType cType, int value)
    {
        if (cType == CurrencyType.GOLD)
        {
            if (Gold < value)
            {
                return false;
            }
        }
        else if (cType == CurrencyType.CASH)
        {
            if (Cash < value)
            {
                return false;
            }
        }
        return true;
    }

    public void AddLife (int value)
    {
        LifeInfo.Value = LifeInfo.Value + value;
        // Lives are capped at the maximum here, unlike in GiveReward.
        if (LifeInfo.Value > TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.MaxLife)
        {
            LifeInfo.Value = TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.MaxLife;
        }
    }
        
    /// <summary>
    /// Checks whether uid is absent from the current recipient list. LifeSendInfo must be set, and
    /// running UpdateLifeSendInfo first clears recipients from before the daily boundary so they no
    /// longer block a send.
    /// </summary>
    public bool IsSendAbleHeart(string uid){
		return (null == LifeSendInfo.LifeSendFriendInfos.Find (x =>  x.UID.Equals(uid)));
	}

	public void UpdateLifeSendInfo(){
		GameConstantsData constData = TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData;
		// A never-set send time starts a fresh tracking period.
		if (LifeSendInfo.LastSendTime == DateTime.MinValue) {
			LifeSendInfo.LastSendTime = TimeUtility.ServerBaseUtcNow;
			LifeSendInfo.SendCount = 0;
			LifeSendInfo.LifeSendFriendInfos = new List<LifeSendFriendInfo> ();

		} else {
			//sendMax 에서 보낼 수 있는 상황으로 돌아온다.
			DateTime nowUtc = TimeUtility.ServerBaseUtcNow;

			// Reset boundary is the daily refresh hour at or before the last send, plus one day.
			// Example: refresh hour 5, last send at 03:00 on day 10 gives a boundary of 05:00 on
			// day 9, so the list clears after 05:00 on day 10. SendCount is left unchanged by this
			// reset.
			DateTime lastSendUTC = TimeUtility.CalculateLastHourResetTime(LifeSendInfo.LastSendTime, constData.DailyRefreshTime).AddDays(1);

			// last reset.AddDays(1) < now 이면 reset 하면 됨.
			if (lastSendUTC < TimeUtility.ServerBaseUtcNow) {
				//Reset.
				LifeSendInfo.LifeSendFriendInfos = new List<LifeSendFriendInfo> ();
				LifeSendInfo.LastSendTime = TimeUtility.ServerBaseUtcNow;
			}
		}
	}

    /// <summary>
    /// Same lookup as GetUserItemCount but without the ItemInfos null check, so ItemInfos must
    /// already exist.
    /// </summary>
    public int GetItemCount (IngameItemType itemType)
    {
        ItemInfo item = ItemInfos.Find(x => x.ItemID == (int)itemType);
        if (item == null)
        {
            return 0;
        }

        return item.Count;
    }

    /// <summary>
    /// An entry is skipped if it is the same object or has the same DecoID, so the first decoration
    /// stored for an id is kept.
    /// </summary>
    public void AddDecoInfo (DecoInfo dInfo)
    {
        if (DecoInfoList.Contains (dInfo) == false)
        {
            var deco = DecoInfoList.Find(x => x.DecoID == dInfo.DecoID);
            if (deco == null)
            {
				DecoInfoList.Add(dInfo);
            }
        }
    }

    public bool NeedDailyRewardRefresh ()
    {
        if (DailyRewardInfo == null || DailyRewardInfo.Count == 0 || TimeUtility.ServerBaseUtcNow > DailyRewardExpireTime)
        {
            return true;
        }

        return false;
    }

    bool m_pushOn;
    public bool PushOn { get { return m_pushOn; } }
    /// <summary>
    /// Changes the push subscription at once. The choice reaches PlayerPrefs only when
    /// SaveSettingValue runs.
    /// </summary>
    public void SetPush (bool on)
    {
        m_pushOn = on;
		OneSignal.SetSubscription(m_pushOn);
    }

    /// <summary>
    /// Missing keys default to 1, and any nonzero value means on, so a fresh install starts with
    /// music, effects and push enabled. This calls SetPush, so OneSignal is contacted during
    /// construction.
    /// </summary>
    void loadSettingValue ()
    {
        int bgmOn = PlayerPrefs.GetInt ("Bgm", 1);
        if (bgmOn != 0)
        {
            SoundManager.Instance.SetBGM (true);
        }
        else
        {
            SoundManager.Instance.SetBGM (false);
        }

        int fxOn = PlayerPrefs.GetInt ("Sound", 1);
        if (fxOn != 0)
        {
            SoundManager.Instance.SetFX (true);
        }
        else
        {
            SoundManager.Instance.SetFX (false);
        }

        int pushOn = PlayerPrefs.GetInt ("Push", 1);
        if (pushOn != 0)
        {
            SetPush (true);
        }
        else
        {
            SetPush (false);
        }
    }

    /// <summary>
    /// Stores each setting as 1 or 0 from the live state of the sound manager and the push flag,
    /// then flushes.
    /// </summary>
    public void SaveSettingValue ()
    {
        PlayerPrefs.SetInt ("Bgm", SoundManager.Instance.IsBGMOn () ? 1 : 0);
        PlayerPrefs.SetInt ("Sound", SoundManager.Instance.IsFXOn () ? 1 : 0);
        PlayerPrefs.SetInt ("Push", PushOn ? 1 : 0);
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// A day count since DateTime.MinValue. The default 0 never equals a current day count, so with
    /// no stored value the game has not been rated today.
    /// </summary>
    int m_lastRatingDay = 0;
    bool m_alreadyRated;

    private void LoadRatingDay()
    {
        m_lastRatingDay = PlayerPrefs.GetInt("LastRatingDay", 0);
        m_alreadyRated = PlayerPrefs.GetInt("AlreadyRated", 0) == 1 ? true : false;
    }

    /// <summary>
    /// PlayerPrefs.Save is not called here, so the value is stored on the next save.
    /// </summary>
    public void SaveRateToday()
    {
        // Stores the date as a count of days, so only the same date counts as already rated.
        m_lastRatingDay = (System.DateTime.UtcNow - System.DateTime.MinValue).Days;

        PlayerPrefs.SetInt("LastRatingDay", m_lastRatingDay);
    }

    public bool IsAlreadyRateToday()
    {
        if (m_alreadyRated)
        {
            return true;
        }

        return m_lastRatingDay == (System.DateTime.UtcNow - System.DateTime.MinValue).Days;
    }

    /// <summary>
    /// Only the stored pref is set. m_alreadyRated is read from it in LoadRatingDay, so the
    /// in-memory flag changes the next time the instance is constructed.
    /// </summary>
    public void SaveAlreadyRate()
    {
        PlayerPrefs.SetInt("AlreadyRated", 1);
    }

    /// <summary>
    /// The first call, with ShareLastCheck unset, starts tracking at 0 shares. After that the count
    /// resets once the day after the last reset boundary has begun.
    /// </summary>
    public void UpdateShareCount ()
    {
        if (ShareLastCheck == DateTime.MinValue)
        {
            ShareLastCheck = TimeUtility.ServerBaseUtcNow;
            ShareCount = 0;
        }
        else
        {
            GameConstantsData constantsData = TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData;
            // Same rule as the heart-send reset: a share at 03:00 with refresh hour 5 resets after
            // 05:00 that same day, and a share at 06:00 resets after 05:00 the next day.
            DateTime lastResetTime = TimeUtility.CalculateLastHourResetTime (ShareLastCheck, constantsData.DailyRefreshTime).AddDays (1);
            if (lastResetTime < TimeUtility.ServerBaseUtcNow)
            {
                ShareLastCheck = TimeUtility.ServerBaseUtcNow;
                ShareCount = 0;
            }
        }
    }

    #region package sale
    /// <summary>
    /// UpdateIAPCount searches and adds to this list, so it must be assigned before any purchase
    /// check. IsBuyPackageItem tolerates null.
    /// </summary>
    public List<IAPCountInfo> IAPCountInfos;

    /// <summary>
    /// Returns null for an id missing from the IAP table. Otherwise it creates the counter on first
    /// use, clears the count if its period has ended, and returns it. kNone packages are left
    /// unchanged by the switch.
    /// </summary>
    public IAPCountInfo UpdateIAPCount (int iapID)
    {
        BPCore.Logic.IAPData iapData = null;
        TMonoSingleton<LogicDataManager>.Instance.IAPDataStorage.IAPDataDict.TryGetValue (iapID, out iapData);

        if (iapData == null)
        {
            return null;
        }

        DateTime nowUtc = TimeUtility.ServerBaseUtcNow;

        IAPCountInfo info = IAPCountInfos.Find (x => x.IapID == iapID);
        if (info == null)
        {
            info = new IAPCountInfo();
            info.IapID = iapID;
            info.Count = 0;
            info.LastCheck = nowUtc;
            IAPCountInfos.Add (info);
        }

        GameConstantsData constantsData = TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData;

        switch (iapData.buy_type)
        {
        case IAPBuyType.kDaily:
            {
                // The boundary is taken from LastCheck itself, not from the current time. Counts
                // are cleared only when LastCheck falls before its own boundary.
                DateTime lastResetTime = TimeUtility.CalculateLastHourResetTime (info.LastCheck, constantsData.DailyRefreshTime);
                if (info.LastCheck < lastResetTime)
                {
                    info.Count = 0;
                }
                break;
            }
        case IAPBuyType.kWeekly:
            {
                // Weekly boundary is Monday at the daily refresh hour, computed from LastCheck.
                DateTime lastResetTime = TimeUtility.CalculateLastWeeklyResetTime (info.LastCheck, DayOfWeek.Monday, constantsData.DailyRefreshTime);
                if (info.LastCheck < lastResetTime)
                {
                    info.Count = 0;
                }
                break;
            }
        case IAPBuyType.kMonthly:
            {
                // Monthly reset compares only the month number. A purchase in one month and a
                // check in the same month of the next year counts as the same month and does not
                // reset.
                if (info.LastCheck < nowUtc && info.LastCheck.Month != nowUtc.Month)
                {
                    info.Count = 0;
                }
                break;
            }
        }

        return info;
    }

    /// <summary>
    /// Example: a weekly package with a buy_count of 1 and a Count of 1 returns false until the
    /// weekly reset clears the count. Unknown ids return false.
    /// </summary>
    public bool CheckIAPCount(int iapID)
    {
        BPCore.Logic.IAPData iapData = null;
        TMonoSingleton<LogicDataManager>.Instance.IAPDataStorage.IAPDataDict.TryGetValue (iapID, out iapData);

        if (iapData == null)
        {
            return false;
        }

        IAPCountInfo info = UpdateIAPCount (iapID);

        if (info != null)
        {
            // Packages with no buy type have no purchase limit.
            if (iapData.buy_type == BPCore.Logic.IAPBuyType.kNone) 
            {
                return true;
            }

            if (info.Count >= iapData.buy_count)
            {
                return false;
            }

        }
        return true;
    }

    /// <summary>
    /// UpdateIAPCount applies any pending reset first, so the first purchase in a new period brings
    /// the count to 1, not previous + 1.
    /// </summary>
    public void BuyIAPCount(int iapID)
    {
        IAPCountInfo info = UpdateIAPCount (iapID);

        if (info != null)
        {
            // LastCheck moves to now, so later resets are measured from the latest purchase.
            info.Count++;
            info.LastCheck = TimeUtility.ServerBaseUtcNow;
        }
    }

    /// <summary>
    /// True once any purchase is recorded, regardless of buy type. No period reset is applied here.
    /// </summary>
    public bool IsBuyPackageItem (int iap)
    {
        if (IAPCountInfos == null)
        {
            return false;
        }
        IAPCountInfo info = IAPCountInfos.Find (x => ((x.IapID == iap) && (x.Count > 0)));
        if (info == null)
        {
            return false;
        }

        return true;
    }
    #endregion


    /// <summary>
    /// Finds the highest cleared index in the current event and stores the next one. With no
    /// current event data, or no records for the event, the result is 0. If every record maps to
    /// index -1, LastClearedEventStage keeps its previous value.
    /// </summary>
    public void InitLastClearedEventStage () {
        if ( TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData == null)
        {
            LastClearedEventStage = 0;
            return;
        }
        List<StageClearInfo> eventClearInfos = StageClearInfos.FindAll (x => (x.EventID == TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData.eventID && x.PlayType == PlayType.EVENT));

        List<int> stageIdList = new List<int>();
        if (eventClearInfos != null && eventClearInfos.Count > 0 ) {

            int eventStageId = -1;
            //최종적으로 LastClearedEventStage : 마지막 플레이 가능한 스테이지를 결정함. (stage num);
            for (int i = 0; i < eventClearInfos.Count; i++) {
                eventStageId = TMonoSingleton<EventStageManager>.Instance.GetEventStageIndex(eventClearInfos[i].Stage) ;
                if (eventStageId != -1) {
                    stageIdList.Add (eventStageId);
                }
            }

            if (stageIdList.Count > 0 ) {
                //최종 stageId + 1 = 실제로 플레이 가능한 스테이지 id.
                stageIdList.Sort(delegate(int a, int b){
                    // Sorts descending, so index 0 holds the highest cleared event index. Adding 1
                    // gives the next playable one.
                    return -1 * a.CompareTo(b);
                });

                // Example: cleared indices 0, 1 and 3 give 4.
                LastClearedEventStage =  stageIdList[0] + 1;
            }

        } else {
            LastClearedEventStage = 0;
        }

    }

    /// <summary>
    /// Seconds until the gift-box reminder, which falls 30 minutes before expiry. Example: with a
    /// 24-hour window, 30 hours left gives -1, and 20 minutes left also gives -1.
    /// </summary>
    public double GetGiftBoxNotiTime()
    {
        if (GiftBox != null)
        {
            TimeSpan duration = GiftBox.ExpiredTime - TimeUtility.ServerBaseUtcNow;
            // Only when more than 30 minutes remain, and no more than the configured expiry window
            // in hours, does this return the seconds left until 30 minutes before expiry.
            // Otherwise it returns -1.
            if ((duration.TotalMinutes > 30) && ( duration.TotalMinutes <= TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.GiftBoxExpiredTime * 60))
            {
                // Example: 90 minutes left gives 60 * 60 = 3600 seconds.
                return (GiftBox.ExpiredTime.AddMinutes(-30) - TimeUtility.ServerBaseUtcNow).TotalSeconds;
            }
        }
        return -1d;
    }

    /// <summary>
    /// Creates the counter on first use. A missing ADPolicyDataDict entry for the ad type throws,
    /// because the lookup uses the indexer. A DAILY policy may reset the count and LastCheck, but
    /// apart from that nothing here records a view.
    /// </summary>
    public bool CanRequestAD(ADType adType)
    {
        DateTime nowUtc = TimeUtility.ServerBaseUtcNow;

        ADRequestInfo info = ADRequestInfoList.Find(x => x.ADType == adType);
        if (info == null)
        {
            info = new ADRequestInfo();
            info.ADType = adType;
            info.Count = 0;
            info.LastCheck = nowUtc;
            ADRequestInfoList.Add(info);
        }

        // The dictionary indexer throws if the policy table has no entry for this ad type. An ad
        // type with no matching refresh case is always allowed.
        ADPolicyData data = TMonoSingleton<LogicDataManager>.Instance.ADPolicyDataStorage.ADPolicyDataDict[(int)info.ADType];

        switch ((ADRefreshType)data.refreshType)
        {
            case ADRefreshType.NONE:
                {
                    // NONE never resets, so the count acts as a lifetime cap. Example: with a
                    // policy count of 3, the fourth request is refused.
                    if (info.Count >= data.count)
                    {
                        return false;
                    }
                    break;
                }
            case ADRefreshType.DAILY:
                {
                    GameConstantsData constantsData = TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData;

                    // Unlike the purchase counts, the ad boundary is computed from the current
                    // time. Example: refresh hour 5, now 07:00 gives a boundary of 05:00 today, so
                    // a view logged before that point resets the count to 0.
                    DateTime lastResetTime = TimeUtility.CalculateLastHourResetTime (nowUtc, constantsData.DailyRefreshTime);
                    if (info.LastCheck < lastResetTime)
                    {
                        info.LastCheck = nowUtc;
                        info.Count = 0;
                    }
                    if (info.Count >= data.count)
                    {
                        return false;
                    }
                    break;
                }
        }
        return true;
    }

    /// <summary>
    /// Records one view. Call it after an ad is shown, because CanRequestAD only checks the limits
    /// and never adds to the count.
    /// </summary>
    public void AddAdRequestInfo(ADType viewedADType)
    {
        DateTime nowUtc = TimeUtility.ServerBaseUtcNow;

        ADRequestInfo info = ADRequestInfoList.Find(x => x.ADType == viewedADType);
        if (info == null)
        {
            info = new ADRequestInfo();
            info.ADType = viewedADType;
            info.Count = 0;
            info.LastCheck = nowUtc;
            ADRequestInfoList.Add(info);
        }
        // Each view moves LastCheck to now and adds one.
        info.LastCheck = nowUtc;
        info.Count++;
    }
	public bool IsAdEnable(bool isInit = false)
	{
        if (!string.IsNullOrEmpty (adEnable) && !string.IsNullOrEmpty (ApplicationMain.CountryCode))
        {
            // adEnable is matched against the country code as a substring.
            if (adEnable.Contains (ApplicationMain.CountryCode))
            {
                // The init path skips the video availability check.
                if (isInit)
                {
                    return true;
                }
                return TMonoSingleton<ADManager>.Instance.CanShowRewardBasedVideoAd();
            }

            return false;
        }

        return false;
	}

    /// <summary>
    /// Assigned outside this class. IsAdEnable treats null or empty as ads disabled.
    /// </summary>
    public string adEnable;
}
