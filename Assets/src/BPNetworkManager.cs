/*
 * Sends the game's server requests through NetworkManager and copies the results into
 * ClientDataManager, UserManager and the mission and achievement managers. Most public methods
 * follow one pattern: build a BPProtocol request, show the loading overlay, send it, then apply
 * the result locally before calling the caller's callback. Initialize must run first, because it
 * creates NetworkManager and registers ShowRetryReqeustMessage and ShowOnFailedErrorType as the
 * shared retry and failure handlers. Account startup runs initNetwork, then JoinBP (only when no
 * user ID is stored), then initLogin and LoginBP, whose success handler loads the whole client
 * state and the session. Facebook linking runs FacebookJoinNework, SetFacebookLogin and
 * JoinPlatform, then GetPlatformFriendsInfo or platformLoadAccount.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using BPCore.Data;
using BPCore.Logic;
using BPProtocol;
using UnityEngine;

/// <summary>
/// A singleton MonoBehaviour holding all request helpers. The private flags below are shared
/// between requests: m_isSendingStageEnter blocks a second stage enter, and m_waitForServer blocks
/// a second reward claim while one is still pending.
/// </summary>
public class BPNetworkManager : PelbeLor.Library.TMonoSingleton<BPNetworkManager>
{
    /// <summary>
    /// When set, SendStageEnter and SendStageClear skip the server and call their success callback
    /// at once.
    /// </summary>
    public bool IsDeveleopment;
    /// <summary>
    /// Becomes true the first time JoinPlatform fetches friend info with a null or empty friend
    /// list. Later joins without a list then go straight to joinSuccess.
    /// </summary>
    private bool isGetFriendData;
    /// <summary>
    /// True when initNetwork had to create a new account. Together with LastClearedStage == 0, this
    /// lets JoinPlatform load the platform's existing account without asking the user.
    /// </summary>
    private bool isFirstLogin;
    /// <summary>
    /// Set by LoginBP's success handler when the server reports a guest account while the SNS layer
    /// is still logged in. In that case the SNS session is logged out and client data is deleted.
    /// </summary>
    public bool IsGuestFacebookLogin;
    /// <summary>
    /// Blocks SendStageEnter while an enter is in flight. It is cleared on the enter's result, at
    /// every LoginBP call, and in ShowOnFailedErrorType for any error, so a failed request cannot
    /// leave it set.
    /// </summary>
    private bool m_isSendingStageEnter;
    /// <summary>
    /// A single guard shared by mission and achievement reward claims. While either request is
    /// pending, both TryGetMissionReward and TryGetAchievementReward return without sending.
    /// </summary>
    private bool m_waitForServer;

    /// <summary>
    /// Becomes true in initNetwork when in no-server mode, and in initLogin's success handlers.
    /// Initialize resets it to false.
    /// </summary>
    public bool IsLoggedIn { get; set; }
    /// <summary>
    /// When true, initNetwork marks the user as logged in, and JoinBP and LoginBP call their
    /// success callbacks without sending anything.
    /// </summary>
    public bool IsNoneServer { get; set; }
    /// <summary>
    /// The retry limit used by ShowRetryReqeustMessage. A tryCount of 0, 1 or 2 shows the retry
    /// popup. A tryCount of 3 or more shows the final error, which leads back to login.
    /// </summary>
    private readonly int m_ktryNetworkMax = 3;

    /// <summary>
    /// Creates NetworkManager and connects this class's handlers to it. It must run before any
    /// request method, because they all go through NetworkManager.Instance.
    /// </summary>
    public override void Initialize()
    {
        NetworkManager.Create();
        // NetworkManager calls this handler with the attempt count when a request needs a retry
        // decision.
        NetworkManager.Instance.SetRetryActions(ShowRetryReqeustMessage);
        NetworkManager.Instance.SetShowNetworkErrorAction(ShowOnFailedErrorType);
        // When the server rejects the session key, a single OK popup is shown that returns to the
        // login scene. The same popup is built in the SessionKeyInvalid case of
        // ShowOnFailedErrorType.
        NetworkManager.Instance.SessionKeyInvalidRecieved = (errorType) =>
            {
                string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
                string description = LogicDataManager.Instance.StringBagStorage.GetString("error.message.sessionkeyinvalid");
                string buttonMessage = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");

                ((UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp)).SetMassegePopUp(BPMessageType.kOk, title, description,
                    buttonMessage, "Cancel", "No", true, () =>
                {
                    SceneManager.Instance.ChangeScene(SceneType.kLogin);
                }, null, null, MessageXButtonType.kOk, true);
            };

        // A fresh PlatformInfo with no payload. LoginBP sends a null Payload as a guest login
        // until SetFacebookLogin fills it.
        ClientDataManager.Instance.PlatformInfo = new PlatformInfo();
        IsLoggedIn = false;
    }

    /// <summary>
    /// The central failure handler, called by NetworkManager with the error type and the request's
    /// own failure callback. Gameplay and validation errors go back to that callback. Session
    /// errors and unlisted errors show a popup that leads to the login or main scene.
    /// CharacterChangeFail is resent after a delay.
    /// </summary>
    public void ShowOnFailedErrorType(RequestErrorType errorType, Action<RequestErrorType> OnFailed)
    {
        // Cleared for every error, so a failed stage enter cannot block the next SendStageEnter.
        m_isSendingStageEnter = false;

        switch (errorType)
        {                
            case RequestErrorType.FreeGachaAlreadyCompleted: //200001 이미 무료 뽑기 했음
            case RequestErrorType.FreeGachaLimitCountExceeded: //200002 무료 가챠 최대 횟수를 초과
            case RequestErrorType.FreeGachaNotCompleted: //200003 아직 무료 가챠를 할 수 없음
            case RequestErrorType.FreeGachaStockInvalid: //200004 무료 뽑기를 위한 stockId가 invalid 
            case RequestErrorType.GachaStockInvalid: //200005 유료 가챠를 위한 stockId가 invalid
            case RequestErrorType.GachaFailed: //200006 현금이 부족함
            case RequestErrorType.GachaNotInEventTime: //200009 이벤트 기간 아님
            case RequestErrorType.NotInCombineTime: //300001 이벤트 시간이 아님
            case RequestErrorType.CombinePeriodExpired: //300002 이벤트 focus 기간이 아님
            case RequestErrorType.NotEnoughPlayableChar: //300003 오늘의 캐릭터 수가 모자람
            case RequestErrorType.InvalidCombineResult: //300004 invalid 한 합성 결과
            case RequestErrorType.InvalidMaterialMasterID: //300005 cache 데이터가 서버와 다름
            case RequestErrorType.InvalidCombineID: //300006 테이블에 캐릭터 combineID 가 없음
            case RequestErrorType.NotInApplicableTime://1002 시간이 적용되지 않음
            case RequestErrorType.InvalidStageClearSet: //100001 stage clear를 리퀘스트했는데 먼저 stage enter를 보내지 않음, 사실 error 발생 조건은 여러가지나 여기서는 stage clear / enter의 vaildation 관련 error로 간주하자.
            case RequestErrorType.SameUIDPlatformInfo: //101001
                // These errors are outcomes the caller handles itself. So only the overlay is
                // hidden, and the request's failure callback receives the error type.
                UIManager.Instance.OnLoadingActive(false);
                OnFailed(errorType);
                break;
            // Reached through the general failure path rather than SessionKeyInvalidRecieved. It
            // shows the same OK popup back to login, after hiding the overlay.
            case RequestErrorType.SessionKeyInvalid: //1006 session invalid
                {
                    UIManager.Instance.OnLoadingActive(false);
                    
                    string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
                    string description = LogicDataManager.Instance.StringBagStorage.GetString("error.message.sessionkeyinvalid");
                    string buttonMessage = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");

                    ((UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp)).SetMassegePopUp(BPMessageType.kOk, title, description,
                        buttonMessage, "Cancel", "No", true, () =>
                        {
                            SceneManager.Instance.ChangeScene(SceneType.kLogin);
                        }, null, null, MessageXButtonType.kOk, true);
                }
                break;
            // Character change failures are not shown to the user. Resend waits about one second
            // and then sends NetworkManager's last request again.
            case RequestErrorType.CharacterChangeFail: //400003 캐릭터 바꾸기에 실패
                StartCoroutine(Resend());
                break;
            // Unlike the other popups, OK here returns to the main scene instead of login. The
            // text reuses the ranking-ended string.
            case RequestErrorType.NotJoinScrum:
                {
                    string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
                    string description = LogicDataManager.Instance.StringBagStorage.GetString("ranking.ui.description.end");
                    string buttonMessage = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");

                    ((UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp)).SetMassegePopUp(BPMessageType.kOk, title, description,
                        buttonMessage, "Cancel", "No", true, () =>
                        {
                            SceneManager.Instance.ChangeScene(SceneType.kMain);
                        }, null, null, MessageXButtonType.kOk);
                }
                break;
            // Any other error offers two buttons. OK returns to login. The second button, labelled
            // with the CS option string, first opens a support mail through SendCS(false) and then
            // also returns to login.
            default: //기본
                {
                    UIManager.Instance.OnLoadingActive(false);

                    string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
                    string description = LogicDataManager.Instance.StringBagStorage.GetString("error.message.network2");
                    string buttonMessage = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");
                    string buttonCancle = LogicDataManager.Instance.StringBagStorage.GetString("main.ui.option.cs.title");

                    ((UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp)).SetMassegePopUp(BPMessageType.kOkAndCancel, title, description,
                          buttonMessage, buttonCancle, "No", true, () =>
                          {
                              SceneManager.Instance.ChangeScene(SceneType.kLogin);
                          }, () =>
                          {
                              SendCS(false);
                              SceneManager.Instance.ChangeScene(SceneType.kLogin);
                          });
                }
                break;
        }
    }

    /// <summary>
    /// Waits waitTime seconds (1 by default) by adding Time.deltaTime once per frame, then asks
    /// NetworkManager to send the last request again. Example: at 60 frames per second, about 60
    /// frames pass before the resend.
    /// </summary>
    private IEnumerator Resend(float waitTime = 1f)
    {
        float time = 0f;
        while (time < waitTime)
        {
            yield return null;
            time += Time.deltaTime;
        }

        NetworkManager.Instance.SendLastReqeustAction();
    }


    /// <summary>
    /// Called by NetworkManager with the current attempt count. Below m_ktryNetworkMax, it shows an
    /// error popup whose button resends the last request. At the limit, it shows a final popup that
    /// returns to login.
    /// </summary>
    public void ShowRetryReqeustMessage(int tryCount)
    {
        if (tryCount < m_ktryNetworkMax)
        {
            // randing 페이드 처리
            if (SceneManager.Instance.CurrentScene == SceneType.kWeelkyRank)
            {
                SceneTransitionFadeInOut trans = FindObjectOfType<SceneTransitionFadeInOut>();
                if(trans != null)
                {
                    trans.gameObject.SetActive(false);
                }
                
            }
            UIManager.Instance.OpenErrorMessage(LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice"),
            LogicDataManager.Instance.StringBagStorage.GetString("error.message.network1"),
            LogicDataManager.Instance.StringBagStorage.GetString("error.message.network1.button"), () =>
            {
                // The retry button resends NetworkManager's stored last request instead of
                // rebuilding it, so the original callbacks stay attached.
                NetworkManager.Instance.SendLastReqeustAction();
            });
        }
        else
        {
            // At the retry limit only an OK button is offered, and it sends the player back to the
            // login scene.
            string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
            string description = LogicDataManager.Instance.StringBagStorage.GetString("error.message.network2");
            string buttonMessage = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");

            ((UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp)).SetMassegePopUp(BPMessageType.kOk, title, description,
                buttonMessage, "Cancel", "No", true, () =>
                {
                    SceneManager.Instance.ChangeScene(SceneType.kLogin);
                }, null, null, MessageXButtonType.kOk);
        }
    }


    /// <summary>
    /// Nothing is released here. The NetworkManager created in Initialize is not touched.
    /// </summary>
    public override void Destroy()
    {
    }


    /// <summary>
    /// Starts account setup. With no stored user ID, it creates an account whose ID is a fresh GUID
    /// plus the first 5 characters of the device identifier, and whose password is another GUID. It
    /// saves them only after JoinBP succeeds, then logs in. With a stored ID, it logs in directly.
    /// </summary>
    public void initNetwork()
    {
        // In no-server mode, login is marked done up front. JoinBP and LoginBP will also succeed
        // without sending.
        if (IsNoneServer)
            IsLoggedIn = true;

        if (UserManager.Instance.UserProperty.userID == null || UserManager.Instance.UserProperty.userID == string.Empty)
        {
            // Example: the default GUID string is 36 characters, and 5 device-ID characters are
            // appended, giving a 41-character ID.
            var id = string.Format("{0}{1}", Guid.NewGuid().ToString(), SystemInfo.deviceUniqueIdentifier.Substring(0, 5));
            var passwd = Guid.NewGuid().ToString();
            isFirstLogin = true;

            JoinBP(id, passwd, () =>
            {
                // Credentials are stored only after the server accepts them, so a failed join
                // leaves nothing saved for that ID.
                UserManager.Instance.SaveUserInfo(id, passwd);
                initLogin();
            },
            (requestTypeStr, message) =>
            {
                UIManager.Instance.OpenErrorMessage(requestTypeStr, message, string.Empty, () =>
                {
                    // The retry runs initNetwork from the top. Since nothing was saved, a new ID
                    // and password are generated for the next join.
                    initNetwork();
                });
            });
        }
        else
        {
            isFirstLogin = false;
            initLogin();
        }
    }

    /// <summary>
    /// Logs in with recovery credentials when UserManager reports them, otherwise with the stored
    /// user ID and password. IsLoggedIn becomes true only on success. On failure, the error popup's
    /// button calls initLogin again.
    /// </summary>
    private void initLogin()
    {
        if (UserManager.Instance.IsRecoverID())
        {
            LoginBP(UserManager.Instance.RecoverID, UserManager.Instance.RecoverPW, () =>
            {
                IsLoggedIn = true;
                // UserManager.OverwriteIDandPW is called only after the recovery credentials have
                // been accepted by the server.
                UserManager.Instance.OverwriteIDandPW();
            },
            (requestTypeStr, message) =>
            {
                // The recovery ID and password are deleted before the retry popup opens, so a
                // failed recovery login does not use them again through this call.
                UserManager.Instance.DeleteRecoverIDandPW();
                UIManager.Instance.OpenErrorMessage(requestTypeStr, message, string.Empty, () =>
                {
                    initLogin();
                });
            });
        }
        else
        {
            LoginBP(UserManager.Instance.UserProperty.userID, UserManager.Instance.UserProperty.userPW, () =>
            {
                IsLoggedIn = true;
            },
            (requestTypeStr, message) =>
            {
                UIManager.Instance.OpenErrorMessage(requestTypeStr, message, string.Empty, () =>
                {
                    initLogin();
                });
            });
        }
    }

    /// <summary>
    /// Sends a user-join request with the given ID and password, plus the device, region, version,
    /// tracking link and platform. The message is filled before the no-server check, but in that
    /// mode it is never sent and joinSuccess runs directly.
    /// </summary>
    public void JoinBP(string id, string pw, Action joinSuccess, Action<string, string> joinFail = null)
    {
        UserJoinRequestMessage joinRequestMessage = new UserJoinRequestMessage()
        {
            Id = id,
            Password = pw
        };

        // These values are read from SystemInfo and ApplicationMain at call time, not cached.
        joinRequestMessage.DeviceID = SystemInfo.deviceUniqueIdentifier;
        joinRequestMessage.Region = ApplicationMain.CountryCode;
        joinRequestMessage.Version = ApplicationMain.ClientVersion;
        joinRequestMessage.TrackingLink = ApplicationMain.Referrer;
        joinRequestMessage.Platform = ApplicationMain.Platform;

        if (IsNoneServer == true)
        {
            joinSuccess();
            return;
        }

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<UserJoinRequestMessage, UserJoinResultMessage>(joinRequestMessage,
            (joinResultMessage) =>
            {
                UIManager.Instance.OnLoadingActive(false);
                joinSuccess();
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
                // The failure callback receives two strings: the request type name and the error
                // name. initNetwork shows this pair in its error popup.
                joinFail(joinRequestMessage.MessageType.ToString(), errorType.ToString());
            });
    }

    /// <summary>
    /// Sends the login request and, on success, rebuilds the client state from the result. This
    /// covers the session, stage progress, lives, items, currency, characters, collection, daily
    /// rewards, missions, achievements, ads, chests and gift box. loginSuccess runs last, after the
    /// overlay is hidden. In no-server mode nothing is sent and loginSuccess runs at once.
    /// </summary>
    public void LoginBP(string id, string pw, Action loginSuccess, Action<string, string> loginFail)
    {
        if (IsNoneServer == true)
        {
            loginSuccess();
            return;
        }

        UserLoginRequestMessage loginRequestMessage = new UserLoginRequestMessage();
        loginRequestMessage.ID = id;
        loginRequestMessage.Password = pw;
        loginRequestMessage.DeviceID = SystemInfo.deviceUniqueIdentifier;
        loginRequestMessage.Region = ApplicationMain.CountryCode;
        loginRequestMessage.Version = ApplicationMain.ClientVersion;
        // Pending item-use records from UserManager are sent with the login. ClearItemUseInfo is
        // called only after the login succeeds.
        loginRequestMessage.ItemUse = UserManager.Instance.GetItemUseList();
        loginRequestMessage.Platform = ApplicationMain.Platform;

        // Reset at each login attempt, so a stage-enter flag left over from an earlier session
        // cannot block stage entry.
        m_isSendingStageEnter = false;

        // Without an active SNS login, or without a stored payload, the request goes out as a
        // guest. A payload left from an SNS session that has since logged out is dropped.
        if (!SPASSNSManager.Instance.IsLogin || ClientDataManager.Instance.PlatformInfo.Payload == null)
        {
            ClientDataManager.Instance.PlatformInfo.PlatformType = PlatformType.Guest;
            ClientDataManager.Instance.PlatformInfo.Payload = null;
        }
        // The shared PlatformInfo object is attached after the guest fallback above has been
        // applied.
        loginRequestMessage.PlatformInfo = ClientDataManager.Instance.PlatformInfo;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<UserLoginRequestMessage, UserLoginResultMessage>(loginRequestMessage,
            (loginResultMessage) =>
            {
                // LoginReset runs before any result field is copied in.
                ClientDataManager.Instance.LoginReset();

                // The server still treats the account as a guest while the SNS layer is logged in.
                // So the SNS session is logged out, client data is deleted and
                // IsGuestFacebookLogin is set. Otherwise the flag is cleared.
                if (loginResultMessage.Platform == PlatformType.Guest && SPASSNSManager.Instance.IsLogin)
                {
                    SPASSNSManager.Instance.LogOut();
                    ClientDataManager.Instance.DeleteClientData();
                    IsGuestFacebookLogin = true;
                }
                else
                {
                    IsGuestFacebookLogin = false;
                }

                AuthenticationSessionInfo authInfo = new AuthenticationSessionInfo()
                {
                    UID = loginResultMessage.UID,
                    SessionKey = loginResultMessage.SessionKey
                };

                // The UID and session key from this result are handed to NetworkManager for the
                // requests that follow.
                NetworkManager.Instance.SetSessionData(authInfo);
                UserManager.Instance.ClearItemUseInfo();

                ClientDataManager.Instance.LastSessionKey = loginResultMessage.SessionKey;

                // A null list in the result is replaced with an empty one, here and below. This
                // covers stage clears, items, IAP counts, attendance and ad requests, so later
                // code can enumerate them directly.
                if (loginResultMessage.StageClearInfos != null)
                {
                    ClientDataManager.Instance.StageClearInfos = loginResultMessage.StageClearInfos;
                }
                else
                {
                    ClientDataManager.Instance.StageClearInfos = new List<StageClearInfo>();
                }

                // The next playable stage is one past the last cleared one. Example:
                // LastClearStage 12 gives MaxPlayAbleStage 13 and CurrentPlayingStage 13.
                ClientDataManager.Instance.InitLastClearedEventStage();
                ClientDataManager.Instance.LastClearedStage = loginResultMessage.LastClearStage;
                ClientDataManager.Instance.MaxPlayAbleStage = loginResultMessage.LastClearStage + 1;
                ClientDataManager.Instance.CurrentPlayingStage = loginResultMessage.LastClearStage + 1;
                ClientDataManager.Instance.LifeSendInfo = loginResultMessage.LifeSendInfo;
                ClientDataManager.Instance.DecoInfoList = loginResultMessage.DecoList;
                ClientDataManager.Instance.UnlimitedLife = loginResultMessage.UnlimitedLife;
                ClientDataManager.Instance.ShareLastCheck = loginResultMessage.ShareLastCheck;
                ClientDataManager.Instance.ShareCount = loginResultMessage.ShareCount;
                ClientDataManager.Instance.JoinDate = loginResultMessage.JoinDate;

                // The server base time is set here, before any ServerBaseUtcNow read below, such
                // as the LastSendTime of a new LifeSendInfo.
                TimeUtility.SetServerBaseTime(loginResultMessage.ServerTime);

                // Deco Info
                if (ClientDataManager.Instance.DecoInfoList == null)
                {
                    ClientDataManager.Instance.DecoInfoList = new List<DecoInfo>();
                }
                else
                {
                    // Removes duplicate DecoIDs and keeps the first entry seen. Example: DecoIDs
                    // [5, 7, 5] become [5, 7]. Each Find scans the new list, so the cost grows
                    // with the square of the list size.
                    List<DecoInfo> decoInfoList = new List<DecoInfo>();
                    foreach (var decoInfo in ClientDataManager.Instance.DecoInfoList)
                    {
                        if (decoInfoList.Find(x => x.DecoID == decoInfo.DecoID) == null)
                        {
                            decoInfoList.Add(decoInfo);
                        }
                    }

                    ClientDataManager.Instance.DecoInfoList = decoInfoList;
                }

                // A missing LifeSendInfo is replaced by an empty one. It is stamped with the
                // current server time, zero sends and an empty friend list.
                if (ClientDataManager.Instance.LifeSendInfo == null)
                {
                    ClientDataManager.Instance.LifeSendInfo = new LifeSendInfo();
                    ClientDataManager.Instance.LifeSendInfo.LastSendTime = TimeUtility.ServerBaseUtcNow;
                    ClientDataManager.Instance.LifeSendInfo.SendCount = 0;
                    ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos = new List<LifeSendFriendInfo>();
                }
                else
                {
                    ClientDataManager.Instance.UpdateLifeSendInfo();
                }

                // Progress past the last stage is clamped to TotalStages for all three values.
                // Example: TotalStages 200 and LastClearStage 201 set all three to 200.
                // LastClearStage 200 is not clamped and leaves MaxPlayAbleStage at 201.
                if (ClientDataManager.Instance.LastClearedStage > StageManager.Instance.TotalStages)
                {
                    ClientDataManager.Instance.LastClearedStage = StageManager.Instance.TotalStages;
                    ClientDataManager.Instance.MaxPlayAbleStage = StageManager.Instance.TotalStages;
                    ClientDataManager.Instance.CurrentPlayingStage = StageManager.Instance.TotalStages;
                }

                ClientDataManager.Instance.LifeInfo = loginResultMessage.LifeInfo;

                // The friend cache is taken from the result only while SNS is logged in. Otherwise
                // FriendsCacheInfo is not assigned here.
                if (SPASSNSManager.Instance.IsLogin)
                {
                    ClientDataManager.Instance.FriendsCacheInfo = loginResultMessage.FriendsCacheInfo;
                }

                ClientDataManager.Instance.StarScore = loginResultMessage.StarScore;

                if (loginResultMessage.ItemInfos != null)
                {
                    ClientDataManager.Instance.ItemInfos = loginResultMessage.ItemInfos;
                }
                else
                {
                    ClientDataManager.Instance.ItemInfos = new List<ItemInfo>();
                }

                // The UID is also sent as a OneSignal tag, set as the Crashlytics user identifier,
                // and saved through UserManager.
                ClientDataManager.Instance.UserUID = loginResultMessage.UID;
                OneSignal.SendTag("user_id", ClientDataManager.Instance.UserUID);
                Fabric.Crashlytics.Crashlytics.SetUserIdentifier(ClientDataManager.Instance.UserUID);

                UserManager.Instance.SaveUserUID(ClientDataManager.Instance.UserUID);
                ClientDataManager.Instance.LastDailyRewardClaimTime = loginResultMessage.LastDailyRewardClaimTime;

                ClientDataManager.Instance.Cash = loginResultMessage.Cash;
                ClientDataManager.Instance.Gold = loginResultMessage.Gold;
                ClientDataManager.Instance.IAPCountInfos = loginResultMessage.IAPCountInfo;

                if (ClientDataManager.Instance.IAPCountInfos == null)
                {
                    ClientDataManager.Instance.IAPCountInfos = new List<IAPCountInfo>();
                }

                // Each owned character is added with its data ID and UID before
                // SetCurrentCharacter runs below.
                if (loginResultMessage.CharacterInfos != null)
                {
                    foreach (BPProtocol.CharacterInfo characterInfo in loginResultMessage.CharacterInfos)
                    {
                        ClientDataManager.Instance.AddNewCharacter(characterInfo.DataID, characterInfo.UID);
                    }
                }

                ClientDataManager.Instance.SetCurrentCharacter(loginResultMessage.CurrentCharacter);

                if (loginResultMessage.CharacterCollectionInfo != null)
                {
                    ClientDataManager.Instance.StoreCollection(loginResultMessage.CharacterCollectionInfo.CharacterList, loginResultMessage.CharacterCollectionInfo.CompletedCollectionList);
                }

                ClientDataManager.Instance.Nickname = loginResultMessage.Nickname;
                ClientDataManager.Instance.NicknameChangeCount = loginResultMessage.NicknameChnageCount;
                ClientDataManager.Instance.ProfilePrivate = loginResultMessage.ProfilePrivate;

                ClientDataManager.Instance.DailyRewardExpireTime = loginResultMessage.DailyRewardExpireTime;
                ClientDataManager.Instance.DailyRewardInfo = loginResultMessage.DailyRewardList;
                ClientDataManager.Instance.MissionExpireTime = loginResultMessage.MissionExpireTime;
                ClientDataManager.Instance.AttendanceList = loginResultMessage.AttendanceList;

                if(loginResultMessage.AttendanceList == null)
                    ClientDataManager.Instance.AttendanceList = new List<AttendanceInfo>();

                // Missions and achievements are created from the result lists, one per entry. A
                // null list creates none.
                if(loginResultMessage.MissionList != null)
                {
                    foreach (MissionInfo missionInfo in loginResultMessage.MissionList)
                    {
                        MissionManager.Instance.CreateMission(missionInfo.MissionID, missionInfo.Count, missionInfo.IsClear);
                    }
                }

                if (loginResultMessage.AchievementList != null)
                {
                    foreach (AchievementInfo achievementInfo in loginResultMessage.AchievementList)
                    {
                        AchievementManager.Instance.CreateAchievement(achievementInfo.AchievementID, achievementInfo.Count, achievementInfo.IsClear);
                    }
                }

                ClientDataManager.Instance.ADRequestInfoList = loginResultMessage.ADRequestInfoList;

                if (ClientDataManager.Instance.ADRequestInfoList == null)
                {
                    ClientDataManager.Instance.ADRequestInfoList = new List<ADRequestInfo>();
                }

                // PreCashChest starts equal to CashChest. SendStageClear later moves the old value
                // into PreCashChest before storing the new one, so the pair holds the values
                // before and after one clear.
                ClientDataManager.Instance.CashChest = loginResultMessage.CashChest;
                ClientDataManager.Instance.PreCashChest = loginResultMessage.CashChest;
                ClientDataManager.Instance.GiftBox = loginResultMessage.GiftBox;

                // The overlay is hidden and loginSuccess is called only after all state above has
                // been set.
                UIManager.Instance.OnLoadingActive(false);
                loginSuccess();
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);

                // On this error, recovery logins and normal logins take different paths.
                if (errorType == RequestErrorType.NotInApplicableTime) //게스트 이승부유저에서 페이스북아이디로 로그인 시도한경우.
                {
                    // With recovery credentials, the localized text goes to loginFail. initLogin's
                    // failure handler then deletes those credentials and offers a retry.
                    if (UserManager.Instance.IsRecoverID()) //임시 아이디.
                    {
                        loginFail(LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice"), LogicDataManager.Instance.StringBagStorage.GetString("error.message.account.recover"));
                    }
                    else
                    {
                        // Otherwise a popup offers two choices. OK mails support through SendCS.
                        // The reset button deletes client data and user data, then restarts at the
                        // login scene.
                        string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
                        string description = LogicDataManager.Instance.StringBagStorage.GetString("error.message.account");
                        string OK_Button = LogicDataManager.Instance.StringBagStorage.GetString("main.ui.option.cs.title");
                        string Cancel_button = LogicDataManager.Instance.StringBagStorage.GetString("error.message.account.reset");

                        ((UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp)).SetMassegePopUp(BPMessageType.kOkAndCancel, title,
                            description, OK_Button, Cancel_button, "No", true, () =>
                            {
                                SendCS(false);
                            }, () =>
                            {
                                ClientDataManager.Instance.DeleteClientData();
                                UserManager.Instance.ResetUserData();
                                SceneManager.Instance.ChangeScene(SceneType.kLogin);
                            }, null, MessageXButtonType.kOk);
                    }
                }
                else
                {
                    // Every other error passes the request type name and error name to loginFail.
                    loginFail(loginRequestMessage.MessageType.ToString(), errorType.ToString());
                }
            });
    }

    /// <summary>
    /// Opens a mailto URL prefilled with a subject, and with a body built from the localized
    /// template. The body is filled with the account type, UID, client version, OS, device model
    /// and device ID. isNetworkError only changes the subject tag.
    /// </summary>
    public void SendCS(bool isNetworkError = false)
    {
        string userType = string.Empty;

        // Any platform type other than Facebook is reported as Guest.
        if (ClientDataManager.Instance.PlatformInfo.PlatformType == PlatformType.Facebook)
        {
            userType = "Facebook";
        }
        else
        {
            userType = "Guest";
        }

        string addressTo = "service@helpdesk.example";
        string mailTitle = "[HelloKittyFriends]";
        // The subject gets a bracketed tag. Normally it is the localized error title. When
        // isNetworkError is true, it is a fixed network-unstable tag.
        mailTitle += isNetworkError == false ? "[" + LogicDataManager.Instance.StringBagStorage.GetString("main.ui.option.cs.mailtitle.error") + "]" : "[Network Unstable]";

        string mailMassege = LogicDataManager.Instance.StringBagStorage.GetString("main.ui.option.cs.mailmessage");
        // The localized template fills placeholders {0} to {5} in this order. string.Format throws
        // if the template uses an index above 5.
        string extendMassege = string.Format(mailMassege, userType,  UserManager.Instance.UserProperty.userUID , ApplicationMain.ClientVersion,
            SystemInfo.operatingSystem, SystemInfo.deviceModel, SystemInfo.deviceUniqueIdentifier);

        Application.OpenURL("mailto:" + addressTo + "?subject=" + escapeURL(mailTitle) +
        "&body=" + escapeURL(extendMassege));
    }

    private string escapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }


    /// <summary>
    /// Stores the Facebook ID and access token as an encoded payload in the shared PlatformInfo and
    /// sets its type to Facebook. JoinPlatform, platformLoadAccount, GetPlatformFriendsInfo,
    /// SendPlatformLife and the next LoginBP all send this same object.
    /// </summary>
    public void SetFacebookLogin(string fbID, string accessToken)
    {
        FacebookInfo fInfo = new FacebookInfo();

        fInfo.FBID = fbID;
        fInfo.AccessToken = accessToken;

        ClientDataManager.Instance.PlatformInfo.PlatformType = PlatformType.Facebook;
        ClientDataManager.Instance.PlatformInfo.Payload = fInfo.Encode();
    }

    /// <summary>
    /// Links the current account to the platform stored in PlatformInfo. Setting isOverwirte asks
    /// the server to replace an existing link. On success, friend info may be fetched before
    /// joinSuccess. On SameUIDPlatformInfo, the platform's account is loaded or the user is asked
    /// to choose. InvalidStageClearSet is reported as success.
    /// </summary>
    public void JoinPlatform( bool isOverwirte, Action joinSuccess, 
        Action<string, string> joinFail, List<string> friendsList = null, bool isLogin = false )
    {
        PlatformJoinRequestMessage platformJoinRequestMessage = new PlatformJoinRequestMessage();
        platformJoinRequestMessage.PlatformInfo = ClientDataManager.Instance.PlatformInfo;
        platformJoinRequestMessage.IsOverwrite = isOverwirte;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage(platformJoinRequestMessage,
            () =>
            {
                UIManager.Instance.OnLoadingActive(false);
                
                // There are three success paths. A non-empty friend list fetches those friends.
                // Otherwise, the first call without a list still runs a fetch, once, tracked by
                // isGetFriendData. Later calls go straight to joinSuccess.
                if (friendsList != null && friendsList.Count > 0)
                {
                    GetPlatformFriendsInfo(friendsList, () =>
                    {
                        joinSuccess();
                    });
                }
                else if(!isGetFriendData)
                {
                    // Set before the fetch starts, so a later JoinPlatform without a list skips
                    // the fetch even if this one has not finished.
                    isGetFriendData = true;
                    UIManager.Instance.OnLoadingActive(true);
                    GetPlatformFriendsInfo( friendsList, () =>
                    {
                        UIManager.Instance.OnLoadingActive(false);
                        joinSuccess();
                    } );
                }
                else
                {
                    joinSuccess();
                }
            },

            (errorType) =>
            {
                UIManager.Instance.OnLoadingActive(false);

                // The platform ID is already linked to another account.
                if (errorType == RequestErrorType.SameUIDPlatformInfo)
                {
                    // A newly created account that has cleared no stages switches to the
                    // platform's account without showing the choice popup.
                    if (isFirstLogin && ClientDataManager.Instance.LastClearedStage == 0)
                    {
                        platformLoadAccount(() =>
                        {
                            joinSuccess();
                        }, joinFail);
                    }
                    else
                    {
                        UIMessagePopUp messagePopup = (UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp);

                        if (messagePopup != null)
                        {
                            // The first button retries the join with overwrite set, keeping the
                            // same callbacks and friend list. The second button loads the
                            // platform's existing account. The final callback passed starts
                            // CancelJoinPlatform, which logs the SNS session out.
                            messagePopup.SetMassegePopUp(BPMessageType.kOkAndCancel
                                                        , LogicDataManager.Instance.StringBagStorage.GetString("message.1.title")
                                                        , LogicDataManager.Instance.StringBagStorage.GetString("message.1.description")
                                                        , LogicDataManager.Instance.StringBagStorage.GetString("message.1.button.1")
                                                        , LogicDataManager.Instance.StringBagStorage.GetString("message.1.button.2")
                                                        , string.Empty, true, () =>
                                                        {
                                                            JoinPlatform(true , joinSuccess, joinFail, friendsList);
                                                        }, () =>
                                                        {
                                                            platformLoadAccount(() =>
                                                            {
                                                                joinSuccess();
                                                            }, joinFail);
                                                        }, null, MessageXButtonType.kOk,false, () => 
                                                        {
                                                            StartCoroutine(CancelJoinPlatform());
                                                        });
                        }
                    }
                }
                else if(errorType == RequestErrorType.InvalidStageClearSet)
                {
                    // InvalidStageClearSet after a platform join is reported to the caller as
                    // success.
                    joinSuccess();
                }
                else
                {
                    // Any other error hides the overlay, and joinFail gets the request type name
                    // and error name.
                    RequestErrorProcess(errorType);
                    joinFail(platformJoinRequestMessage.MessageType.ToString(), errorType.ToString());
                }
            });
    }

    /// <summary>
    /// Logs out of SNS, then keeps the loading overlay up until IsLogin turns false or 5 seconds of
    /// frame time pass. Example: if the logout shows on the third frame, the loop breaks there.
    /// Otherwise it ends once the summed deltaTime reaches 5.
    /// </summary>
    private IEnumerator CancelJoinPlatform()
    {
        SPASSNSManager.Instance.LogOut();

        UIManager.Instance.OnLoadingActive(true);

        float time = 0f;
        while (time < 5f)
        {
            yield return null;

            // Checked after the yield, so the logout gets at least one frame to take effect.
            if (SPASSNSManager.Instance.IsLogin == false)
                break;

            time += Time.deltaTime;
        }

        UIManager.Instance.OnLoadingActive(false);
    }

    /// <summary>
    /// Asks the server for the account tied to the current PlatformInfo. It stores the returned ID
    /// and password through UserManager.SaveUserInfo before calling successLoad, so they are in
    /// place for the next login.
    /// </summary>
    public void platformLoadAccount(Action successLoad, Action<string, string> failLoad)
    {
        PlatformLoadAccountRequestMessage platformLoadAccountRequestMessage = new PlatformLoadAccountRequestMessage();
        platformLoadAccountRequestMessage.PlatformInfo = ClientDataManager.Instance.PlatformInfo;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<PlatformLoadAccountRequestMessage, PlatformLoadAccountResultMessage>(platformLoadAccountRequestMessage,
            (platformLoadAccountResulttMessage) =>
            {
                UserManager.Instance.SaveUserInfo(platformLoadAccountResulttMessage.ID, platformLoadAccountResulttMessage.Password);
                UIManager.Instance.OnLoadingActive(false);
                successLoad();
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
                failLoad(platformLoadAccountRequestMessage.MessageType.ToString(), errorType.ToString());
            });
    }

    /// <summary>
    /// Runs the full Facebook link flow. On success, it deletes client data and reloads the login
    /// scene, so the game logs in again with the new state. Errors only show a popup.
    /// </summary>
    public void FacebookJoin()
    {
        FacebookJoinNework(() =>
        {
            ClientDataManager.Instance.DeleteClientData();
            SceneManager.Instance.ChangeScene(SceneType.kLogin);
        },
        (resultType, resultMessage) =>
        {
            UIManager.Instance.OpenErrorMessage(resultType, resultMessage, string.Empty, null);
        });
    }

    /// <summary>
    /// Logs out any current SNS session and logs in again. It then loads the friend list and sends
    /// the platform join with every friend key except MyUserId. successFunction is called when
    /// JoinPlatform succeeds. If the SNS login callback does not arrive, the second callback only
    /// hides the overlay, and failFunction is not called on that path.
    /// </summary>
    public void FacebookJoinNework(Action successFunction, Action<string, string> failFunction)
    {
        UIManager.Instance.OnLoadingActive(true);

        if (SPASSNSManager.Instance.IsLogin)
        {
            SPASSNSManager.Instance.LogOut();
        }

        SPASSNSManager.Instance.Login(() =>
        {
            SPASSNSManager.Instance.GetUserFriendsInfo(() =>
            {
                List<string> platformFriendsUserIdList = new List<string>();

                foreach (var data in SPASSNSManager.Instance.FriendsInfoDict)
                {
                    if (!SPASSNSManager.Instance.MyUserId.Equals(data.Key))
                    {
                        platformFriendsUserIdList.Add(data.Key);
                    }
                }

                // PlatformInfo must carry the Facebook payload before JoinPlatform reads it on the
                // next line.
                SetFacebookLogin(SPASSNSManager.Instance.MyUserId, SPASSNSManager.Instance.AccessToken);
                JoinPlatform(false, () =>
                {
                    successFunction();
                }, failFunction, platformFriendsUserIdList);
            }, false);
        }, () =>
        {
            UIManager.Instance.OnLoadingActive(false);
        });
    }

    /// <summary>
    /// Requests info only for the friends in friendsList that ClientDataManager reports as
    /// updatable. When none are, it calls GetInfoSuccess at once without a request. Errors also
    /// call GetInfoSuccess, so callers go on with the friend info they already have.
    /// </summary>
    public void GetPlatformFriendsInfo(List<string> friendsList, Action GetInfoSuccess)
    {
        List<string> intersectFriendsList = ClientDataManager.Instance.GetUpdatableFriendList(friendsList);

        if (intersectFriendsList == null || intersectFriendsList.Count == 0)
        {
            GetInfoSuccess();
            UIManager.Instance.OnLoadingActive(false);
            return;
        }

        PlatformFriendInfoRequestMessage platformFriendInfoRequestMessage = new PlatformFriendInfoRequestMessage();
        platformFriendInfoRequestMessage.PlatformInfo = ClientDataManager.Instance.PlatformInfo;
        platformFriendInfoRequestMessage.FriendList = intersectFriendsList;

        UIManager.Instance.OnLoadingActive(true);

        // Sent with RequestMessageAsync. The results are stored through SetFreindsInfo before the
        // callback runs.
        NetworkManager.Instance.RequestMessageAsync<PlatformFriendInfoRequestMessage, PlatformFriendInfoResultMessage>(platformFriendInfoRequestMessage,
            (platformFriendInfoResultMessage) =>
            {
                UIManager.Instance.OnLoadingActive(false);
                ClientDataManager.Instance.SetFreindsInfo(platformFriendInfoResultMessage.FriendInfos);
                GetInfoSuccess();
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
                GetInfoSuccess();
            });
    }

    /// <summary>
    /// Tells the server a stage is starting. A call made while an enter is pending is ignored.
    /// Event play types carry an EventID: the ranking season for the current server time, the
    /// current event map for GrandOpen, or the weekend season. On success, the listed items are
    /// used locally, and normal stages update their bonus star rate before stageEnterSuccess.
    /// </summary>
    public void SendStageEnter(int stageNum, PlayType playType = PlayType.Normal, List<ItemInfo> itemList = null, Action stageEnterSuccess = null, Action<string, string> stageEnterFail=null,bool isAD = false )
    {

        if (IsDeveleopment)
        {
            stageEnterSuccess();
            return;
        }

        // Returns silently, without calling either callback, when an enter is already in flight.
        if (m_isSendingStageEnter)
        {
            return;
        }

        m_isSendingStageEnter = true;

        StageEnterRequestMessage stageEnterRequestMessage = new StageEnterRequestMessage();
        stageEnterRequestMessage.Stage = stageNum;
        stageEnterRequestMessage.PlayType = playType;
        stageEnterRequestMessage.ItemUse = itemList;
        stageEnterRequestMessage.IsAD = isAD;

        if (playType == PlayType.Ranking)
        {
            stageEnterRequestMessage.EventID = LogicDataManager.Instance.RankingMapDataStorage.GetSeasonID(TimeUtility.ServerBaseUtcNow);
        }
        else if(playType == PlayType.GrandOpen)
        {
            stageEnterRequestMessage.EventID = EventStageManager.Instance.CurrentEventMapData.eventID;
        }
        else if (playType == PlayType.Weekend)
        {
            stageEnterRequestMessage.EventID = WeekendStageManager.Instance.GetSeasonID();
        }

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<StageEnterRequestMessage, StageEnterResultMessage>(stageEnterRequestMessage,
            (stageEnterResultMessage) =>
            {
                if(itemList != null)
                {
                    for (int i = 0; i < itemList.Count; ++i)
                    {
                        // Each entry in itemList is used once locally, with its ItemID cast to
                        // IngameItemType.
                        ClientDataManager.Instance.UseUserItem((IngameItemType)(itemList[i].ItemID));
                    }
                }

                ClientDataManager.Instance.ClearUsedItemInfo();

                // The server takes a heart for the enter, unless lives are unlimited.
                if (!ClientDataManager.Instance.IsUnlimitedLife())
                    ClientDataManager.Instance.AddLife(-1);

                // Only Normal stages with a StageMapManager present update the bonus star rate.
                // They pass true here for entering, while SendStageClear passes false.
                if (playType == PlayType.Normal && StageMapManager.Instance != null)
                    StageMapManager.Instance.UpdateCurrentBonusStageStarRate(stageNum, true);
                
                UIManager.Instance.OnLoadingActive(false);
                stageEnterSuccess();

                // The flag is cleared only after stageEnterSuccess returns, so a SendStageEnter
                // called from inside that callback is ignored.
                m_isSendingStageEnter = false;
            },
            (errorType) =>
            {
                // Cleared before the failure callback, so stageEnterFail may start a new enter.
                m_isSendingStageEnter = false;
                RequestErrorProcess(errorType);
                stageEnterFail(stageEnterRequestMessage.MessageType.ToString(), errorType.ToString());
            });
    }

    /// <summary>
    /// Reports a finished stage with its score, success flag, used items and a play log. On
    /// success, used-item records are cleared. Only when isClear is true are rewards applied by
    /// play type: Hard and Weekend store the reward tier and grant rewards; GrandOpen grants
    /// rewards and passes them to EventStageManager; Normal grants rewards only for stage 1 and
    /// updates the bonus star rate, cash chest and gift box.
    /// </summary>
    public void SendStageClear(int stageNum, int Score, int inMove, int remainMove, int skillUseCount, bool isClear, List<ItemInfo> usedItemList, 
        PlayType playType = PlayType.Normal, Action stageClearRequestSuccess = null, Action<string, string>  stageClearRequestFail = null)
    {
        if (IsDeveleopment)
        {
            stageClearRequestSuccess();
            return;
        }

        StageClearRequestMessage stageClearRequestMessage = new StageClearRequestMessage();
        stageClearRequestMessage.Stage = stageNum;
        stageClearRequestMessage.PlayType = playType;
        stageClearRequestMessage.Score = Score;
        stageClearRequestMessage.IsSuccess = isClear;
        stageClearRequestMessage.ItemUse = usedItemList;
        // ReportProgressToServer is called while the message is built, before sending, whatever
        // the server later answers.
        stageClearRequestMessage.PlayLog = MissionManager.Instance.ReportProgressToServer(inMove,remainMove,skillUseCount);

        UIManager.Instance.OnLoadingActive(true);

        if (playType == PlayType.GrandOpen)
        {
            stageClearRequestMessage.EventID = EventStageManager.Instance.CurrentEventMapData.eventID;
        }
        else if (playType == PlayType.Ranking)
        {
            stageClearRequestMessage.EventID = LogicDataManager.Instance.RankingMapDataStorage.GetSeasonID(TimeUtility.ServerBaseUtcNow);
        }
        else if (playType == PlayType.Weekend)
        {
            stageClearRequestMessage.EventID = WeekendStageManager.Instance.GetSeasonID();
        }

        NetworkManager.Instance.RequestMessage<StageClearRequestMessage, StageClearResultMessage>(stageClearRequestMessage,
            (stageClearResultMessage) =>
            {
                ClientDataManager.Instance.ClearUsedItemInfo();
                UIManager.Instance.OnLoadingActive(false);

                UserManager.Instance.ClearItemUseInfo();

                if (isClear)
                {
                    if (playType == PlayType.Hard || playType == PlayType.Weekend)
                    {
                        List<StageClearRewardInfo> rewardInfos = stageClearResultMessage.RewardInfos;
                        // Finds the stored entry with the same play type and stage number, and
                        // writes the reward tier from the result into it.
                        StageClearInfo stageInfo = ClientDataManager.Instance.StageClearInfos.Find(x => x.PlayType == playType && x.Stage == stageNum);
                        stageInfo.ReceivedRewardTier = stageClearResultMessage.ReceivedRewardTier;
                        
                        if (rewardInfos != null)
                        {
                            foreach (StageClearRewardInfo info in rewardInfos)
                            {
                                ClientDataManager.Instance.GiveReward(info.RewardResult);
                            }
                        }
                    }
                    else if(playType == PlayType.GrandOpen)
                    {
                        List<StageClearRewardInfo> rewardInfos = stageClearResultMessage.RewardInfos;

                        if (rewardInfos != null)
                        {
                            foreach (StageClearRewardInfo info in rewardInfos)
                            {
                                ClientDataManager.Instance.GiveReward(info.RewardResult);
                            }

                            EventStageManager.Instance.SetStageClearReward(rewardInfos);
                        }
                    }

                    // Normal is checked separately from the chain above, so the Normal steps run
                    // only for that play type.
                    if(playType == PlayType.Normal)
                    {
                        if (stageClearRequestMessage.Stage == 1)
                        {
                            List<StageClearRewardInfo> rewardInfos = stageClearResultMessage.RewardInfos;

                            if (rewardInfos != null)
                            {
                                foreach (StageClearRewardInfo info in rewardInfos)
                                {
                                    ClientDataManager.Instance.GiveReward(info.RewardResult);
                                }
                            }
                        }

                        if (StageMapManager.Instance != null)
                        {
                            StageMapManager.Instance.UpdateCurrentBonusStageStarRate(stageNum, false);
                        }

                        // The cash chest value shifts: the old one becomes PreCashChest before the
                        // new one is stored. Example: 40 before and 55 in the result leave
                        // PreCashChest 40 and CashChest 55.
                        ClientDataManager.Instance.PreCashChest = ClientDataManager.Instance.CashChest;
                        ClientDataManager.Instance.CashChest = stageClearResultMessage.CashChest;

                        ClientDataManager.Instance.GiftBoxReward = stageClearResultMessage.GiftBoxReward;
                        // A gift box reward in the result marks the current gift box as expired at
                        // the current server time. A gift box in the result then replaces it.
                        if (ClientDataManager.Instance.GiftBoxReward != null)
                        {
                            ClientDataManager.Instance.GiftBox.ExpiredTime = TimeUtility.ServerBaseUtcNow;
                        }
                        if(stageClearResultMessage.GiftBox != null)
                        {
                            ClientDataManager.Instance.GiftBox = stageClearResultMessage.GiftBox;
                        }
                    }
                }

                stageClearRequestSuccess();
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
                stageClearRequestFail(stageClearRequestMessage.MessageType.ToString(), errorType.ToString());
            });
    }

    /// <summary>
    /// Fetches the global scores for a stage without showing the loading overlay. It passes the
    /// score list and the user's own ranking to the callback. rankingRequestMessageFail is optional
    /// and only called when it is set.
    /// </summary>
    public void GetGlobalStageRanking(int stageNum, Action<List<ScoreInfo>, long> rankingRequestMessageSuccess
                                    , Action<string, string> rankingRequestMessageFail = null )
    {
        RankingGlobalRequestMessage rankingGlobalRequestMessage = new RankingGlobalRequestMessage();
        rankingGlobalRequestMessage.Stage = stageNum;

        NetworkManager.Instance.RequestMessageAsync<RankingGlobalRequestMessage, RankingGlobalResultMessage>(rankingGlobalRequestMessage,
            (rankingGlobalResultMessage) =>
            {
                rankingRequestMessageSuccess(rankingGlobalResultMessage.ScoreInfos , rankingGlobalResultMessage.userRanking);
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);

                if (rankingRequestMessageFail != null)
                {
                    rankingRequestMessageFail(rankingGlobalRequestMessage.MessageType.ToString(), errorType.ToString());
                }
            });
    }

    /// <summary>
    /// Sends the UIDs of all cached friends. A null or empty friend list succeeds at once with an
    /// empty score list and no request. On error only the overlay is hidden, and neither callback
    /// runs.
    /// </summary>
    public void GetFriendsStageRanking(int stageNum, Action<int, List<ScoreInfo>> rankingRequestMessageSuccess
                                        , Action<string,string> rankingRequestMessageFail = null)
    {
        List<FriendInfo> friendsInfoList = ClientDataManager.Instance.GetFriendsInfoList();

        if (friendsInfoList != null)
        {
            if( friendsInfoList.Count == 0)
            {
                rankingRequestMessageSuccess(stageNum, new List<ScoreInfo>());
                return;
            }

            List<string> friendList = new List<string>();
            RankingFriendsRequestMessage rankingFriendsRequestMessage = new RankingFriendsRequestMessage();
            rankingFriendsRequestMessage.Stage = stageNum;

            for (int i = 0; i < friendsInfoList.Count; i++ )
            {
                friendList.Add(friendsInfoList[i].UID);
            }

            rankingFriendsRequestMessage.FriendList = friendList;

            NetworkManager.Instance.RequestMessageAsync<RankingFriendsRequestMessage, RankingFriendsResultMessage>(rankingFriendsRequestMessage,
            (rankingFriendsResultMessage) =>
            {
                // A null ScoreInfos in the result is replaced with an empty list before the
                // callback, matching the no-friends paths.
                if (rankingFriendsResultMessage.ScoreInfos == null)
                {
                    rankingFriendsResultMessage.ScoreInfos = new List<ScoreInfo>();
                }
                
                rankingRequestMessageSuccess(stageNum, rankingFriendsResultMessage.ScoreInfos);
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
            });
        }
        else
        {
            rankingRequestMessageSuccess(stageNum, new List<ScoreInfo>());
        }
    }

    /// <summary>
    /// Buys one gacha character. On success: an ad view is counted when isAD is set; a character
    /// not owned before is recorded as new; the character is added; and the price is paid locally.
    /// The price is one coupon item when isCoupon is set, otherwise the discount or normal price,
    /// and nothing is charged for an ad draw. Errors show a popup with the error name.
    /// </summary>
    public void TryGachaCharacter(GachaStockData gData, bool isCoupon, bool isDiscount, bool isAD = false)
    {
        CharacterGachaBuyRequest gachaCharacterRequest = new CharacterGachaBuyRequest();

        gachaCharacterRequest.GachaType = (CharacterGachaType)gData.gachaType;
        gachaCharacterRequest.StockId = gData.stockId;
        gachaCharacterRequest.IsCoupon = isCoupon;
        gachaCharacterRequest.isDiscount = isDiscount;
        gachaCharacterRequest.IsAD = isAD;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<CharacterGachaBuyRequest, CharacterGachaBuyResult>(gachaCharacterRequest,
            (characterGachaBuyResult) =>
            {
                if(isAD)
                {
                    ClientDataManager.Instance.AddAdRequestInfo(ADType.CharGacha);
                }

                UIManager.Instance.OnLoadingActive(false);

                // Checked before AddNewCharacter below adds the result to the owned list.
                bool uniqueChar = !ClientDataManager.Instance.IsCharacterAlreadyGained(characterGachaBuyResult.result.DataID);

                if (uniqueChar)
                {
                    ClientDataManager.Instance.AddNewGachaCharacterList(characterGachaBuyResult.result.DataID);
                }

                Character resultCharacter = ClientDataManager.Instance.AddNewCharacter(characterGachaBuyResult.result.DataID, 
                    characterGachaBuyResult.result.UID);

                if(isCoupon) //쿠폰을 사용
                {
                    ClientDataManager.Instance.UseUserItem((IngameItemType)gData.couponID);
                }
                else if(!isAD)
                {
                    if(isDiscount)
                    {
                        ClientDataManager.Instance.DecreaseCurrency((CurrencyType)gData.priceType, gData.priceDiscountValue);
                    }
                    else
                    {
                        ClientDataManager.Instance.DecreaseCurrency((CurrencyType)gData.priceType, gData.priceValue);
                    }
                }

                UIGachaPopup gachaPopup = (UIGachaPopup)UIManager.Instance.GetUI(UIType.kGachaPopup);
                UICharacterGachaPopup gachaCharPopup = (UICharacterGachaPopup)UIManager.Instance.GetUI(UIType.kCharacterGachaPopup);

                // Only the first active gacha popup receives the result. If neither is active,
                // nothing is shown.
                if(gachaPopup != null && gachaPopup.gameObject.activeSelf == true)
                {
                    gachaPopup.GachaSuccessResult(gData, resultCharacter, uniqueChar);
                }
                else if(gachaCharPopup != null && gachaCharPopup.gameObject.activeSelf == true)
                {
                    gachaCharPopup.GachaSuccessResult(gData, resultCharacter, uniqueChar);
                }
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
                UIManager.Instance.OpenErrorMessage("Error", errorType.ToString(), string.Empty, null);
            });
    }

    /// <summary>
    /// Combines material characters into a new one. The combine rule is chosen by the first
    /// material's grade, and the gacha stock comes from that rule's gachaType at the current server
    /// time. It returns without a request when no rule matches the grade, or when
    /// GetSelectedCharacterUID fails. On success, the new character is added, gData's price is
    /// deducted, and the currency and combine UIs are refreshed.
    /// </summary>
    public void Combine(List<CharacterData> combineCharacterList, GachaStockData gData)
    {
        CharacterCombineData combineData;
        // Only combineCharacterList[0].grade selects the combine rule.
        if (!LogicDataManager.Instance.CharacterCombineDataStorage.CharacterCombineDataDict.TryGetValue(combineCharacterList[0].grade, out combineData))
        {
            return;
        }

        GachaStockData combineGachaData = LogicDataManager.Instance.GachaStockDataStorage.GetGachaDataFromPool(combineData.gachaType, TimeUtility.ServerBaseUtcNow);

        List<string> selectedCharacterUID;

        if (!ClientDataManager.Instance.GetSelectedCharacterUID(combineCharacterList, out selectedCharacterUID))
        {
            return;
        }

        UIManager.Instance.OnLoadingActive(true);

        CharacterCombineRequest characterCombineReqeust = new CharacterCombineRequest();
        characterCombineReqeust.CombineType = (CharacterCombineType)combineData.combineID;
        characterCombineReqeust.StockId = combineGachaData.stockId;
        characterCombineReqeust.MaterialCharacters = selectedCharacterUID;

        NetworkManager.Instance.RequestMessage<CharacterCombineRequest, CharacterCombineResult>(characterCombineReqeust,
            (characterCombineResult) =>
            {
                UIManager.Instance.OnLoadingActive(false);

                ClientDataManager.Instance.AddNewCharacter(characterCombineResult.result.DataID, characterCombineResult.result.UID);

                // The deducted price comes from the caller's gData, not from combineGachaData,
                // whose stockId was sent.
                ClientDataManager.Instance.DecreaseCurrency((CurrencyType)gData.priceType, gData.priceValue);
                ((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).UpdateCurrency();
                ((UICharacterCombine)UIManager.Instance.GetUI(UIType.kCharacterCombine)).CombineResult(selectedCharacterUID, characterCombineResult.result.DataID);

                SoundManager.Instance.PlayFX(SoundType.UICharacterCombineResult);
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
                UIManager.Instance.OpenErrorMessage("Error", errorType.ToString(), string.Empty, null);
            });
    }

    /// <summary>
    /// Sends the change for the owned character with data ID id, and returns that character right
    /// away, before the server answers. The current character is switched only on success. A
    /// CharacterChangeFail error is resent after about one second by ShowOnFailedErrorType.
    /// </summary>
    public Character ChangeCharacter(int prevID,int id)
    {
        Character character = ClientDataManager.Instance.FindCharacter(id);
        CharacterChangeRequest characterChangeRequest = new CharacterChangeRequest();

        characterChangeRequest.UID = character.m_uid;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage(characterChangeRequest,
            () =>
            {
                UIManager.Instance.OnLoadingActive(false);

                ClientDataManager.Instance.SetCurrentCharacter(character);

                SoundManager.Instance.PlayFX(SoundType.UICharacterSelected);
                UICharacterSelect characterSelect = (UICharacterSelect)UIManager.Instance.GetUI(UIType.kCharacterSelect);

                if (characterSelect != null)
                    characterSelect.UpdateCurrentCharacter();

            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
            });

        // Returned before the response arrives, so the caller gets the target character even when
        // the change does not go through.
        return character;
    }

    #region Daily Reward

    /// <summary>
    /// Requests a daily reward refresh and passes the raw result to the callback. The callback runs
    /// before the overlay is hidden.
    /// </summary>
    public void RefreshDailyReward(Action<DailyRewardRefreshResult> DailyRewardRefreshSuccess
                                    ,Action<string, string> DailyRewardRefreshFail)
    {
        DailyRewardRefreshRequest dailyRewardRefreshRequest = new DailyRewardRefreshRequest();

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<DailyRewardRefreshRequest, DailyRewardRefreshResult>(dailyRewardRefreshRequest,
            (dailyRewardRefreshResult) =>
            {
                DailyRewardRefreshSuccess(dailyRewardRefreshResult);
                UIManager.Instance.OnLoadingActive(false);
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
                DailyRewardRefreshFail(dailyRewardRefreshRequest.MessageType.ToString(), errorType.ToString());
            });
    }

    /// <summary>
    /// Claims the daily reward. When isFreeSpin is false, the request is marked as cash, and on
    /// success the configured refresh price type and amount from GameConstantsData are deducted.
    /// The claim time is set to the current server time only for claims that are not ads.
    /// </summary>
    public void GetDailyReward(bool isFreeSpin, Action<RewardInfo, RewardResultInfo> DailyRewardRequestMessageSuccess
                                , Action<string, string> DailyRewardRequestMessageFail = null, bool isAD = false)
    {
        DailyRewardClaimRequest dailyRewardClaimRequest = new DailyRewardClaimRequest();
        // The flag sent to the server is the inverse of isFreeSpin.
        dailyRewardClaimRequest.isCash = !isFreeSpin;
        dailyRewardClaimRequest.isAD = isAD;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<DailyRewardClaimRequest, DailyRewardClaimResult>(dailyRewardClaimRequest,
            (dailyRewardClaimResult) =>
            {
                UIManager.Instance.OnLoadingActive(false);
                
                if(!isAD)
                {
                    ClientDataManager.Instance.LastDailyRewardClaimTime = TimeUtility.ServerBaseUtcNow;
                }

                if (isFreeSpin == false)
                {
                    ClientDataManager.Instance.DecreaseCurrency((CurrencyType)LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPriceType,
                    LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPrice);
                }

                DailyRewardRequestMessageSuccess(dailyRewardClaimResult.ResultRewardInfo, dailyRewardClaimResult.RewardResult);
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
                DailyRewardRequestMessageFail(dailyRewardClaimRequest.MessageType.ToString(), errorType.ToString());
            });
    }
    #endregion

    #region post
    /// <summary>
    /// Loads the mailbox list into ClientDataManager.PostInfos. On success, successAction runs only
    /// when the main-state UI exists, after mail items are created in it. On error, successAction
    /// still runs.
    /// </summary>
    public void GetPostData(Action successAction)
    {
        PostDataRequestMessage postDataRequestMessage = new PostDataRequestMessage();

        NetworkManager.Instance.RequestMessageAsync<PostDataRequestMessage, PostDataResultMessage>(postDataRequestMessage,
            (postDataResultMessage) =>
            {
                ClientDataManager.Instance.PostInfos = postDataResultMessage.PostList;
                UIMainState uiMainState = (UIMainState)UIManager.Instance.GetUI(UIType.kMainState);

                if (uiMainState != null)
                {
                    uiMainState.CreateMailItem(ClientDataManager.Instance.PostInfos);
                    successAction();
                }
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
                successAction();
            });
    }

    /// <summary>
    /// Claims the listed posts and passes the reward result to the callback. An empty list returns
    /// without a request or a callback. On error, only the overlay is hidden, and
    /// PostReceiveRequestMessageFail is not called.
    /// </summary>
    public void SendPostReceive(List<string> postList, Action<RewardResultInfo> PostReceiveSuccess, Action<string, string> PostReceiveRequestMessageFail = null)
    {
        if (postList.Count == 0)
            return;

        PostReceiveRequestMessage postReceiveRequestMessage = new PostReceiveRequestMessage();
        postReceiveRequestMessage.PostList = postList;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessageAsync<PostReceiveRequestMessage, PostReceiveResultMessage>(postReceiveRequestMessage,
            (postReceiveResultMessage) =>
            {
                UIManager.Instance.OnLoadingActive(false);
                PostReceiveSuccess(postReceiveResultMessage.RewardResult);
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
            });
    }
    #endregion

    /// <summary>
    /// Sends lives to platform friends. On success, it stamps LastSendTime with the server time.
    /// For each friend UID not yet in the list, it adds a LifeSendFriendInfo with SendCount 1;
    /// existing entries stay unchanged. Example: list [A] and friendList [A, B] give [A, B], with B
    /// at count 1 and A untouched.
    /// </summary>
    public void SendPlatformLife(List<string> friendList, Action sendLifeSuccess)
    {
        PlatformSendLifeRequestMessage platformSendLifeRequesMessage = new PlatformSendLifeRequestMessage();
        platformSendLifeRequesMessage.FriendList = friendList;
        platformSendLifeRequesMessage.PlatformInfo = ClientDataManager.Instance.PlatformInfo;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<PlatformSendLifeRequestMessage, PlatformSendLifeResultMessage>(platformSendLifeRequesMessage,
            (resultMessage) =>
            {
                UIManager.Instance.OnLoadingActive(false);

                ClientDataManager.Instance.LifeSendInfo.LastSendTime = TimeUtility.ServerBaseUtcNow;

                if (ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos == null)
                {
                    ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos = new List<LifeSendFriendInfo>();
                }

                for (int i = 0; i < friendList.Count; i++)
                {
                    LifeSendFriendInfo lifeSendFriendInfo = ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Find(x => x.UID == friendList[i]);

                    if (lifeSendFriendInfo == null)
                    {
                        lifeSendFriendInfo = new LifeSendFriendInfo();
                        lifeSendFriendInfo.UID = friendList[i];
                        lifeSendFriendInfo.SendCount = 1;

                        ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Add(lifeSendFriendInfo);
                    }
                }
                sendLifeSuccess();
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
            });
    }

    #region Store

    /// <summary>
    /// Buys a store stock. The reward result is granted locally before storeStockBuySuccess runs,
    /// and the overlay is hidden after it.
    /// </summary>
    public void TryStoreStockBuy(int stockId, Action storeStockBuySuccess, Action<string, string> storeStockBuyFail = null )
    {
        StoreStockBuyRequestMessage storeStockBuyRequestMessage = new StoreStockBuyRequestMessage();
        storeStockBuyRequestMessage.StockId = stockId;
        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessageAsync<StoreStockBuyRequestMessage, StoreStockBuyResultMessage>(storeStockBuyRequestMessage,
            (storeStockBuyResultMessage) =>
            {
                ClientDataManager.Instance.GiveReward(storeStockBuyResultMessage.RewardResult);

                storeStockBuySuccess();
                UIManager.Instance.OnLoadingActive(false);
            },
            (errorType) =>
            {
                RequestErrorProcess(errorType);
                storeStockBuyFail(storeStockBuyRequestMessage.MessageType.ToString(), errorType.ToString());
            });
    }
    #endregion

    /// <summary>
    /// The shared error step for request failures. It only hides the loading overlay.
    /// </summary>
    public void RequestErrorProcess(RequestErrorType errorType)
    {
        UIManager.Instance.OnLoadingActive(false);
    }

    /// <summary>
    /// Requests a continue for the stage, using the same EventID rules by play type as
    /// SendStageEnter and SendStageClear. On success it calls onSuccess.
    /// </summary>
    public void SendStageContinue(PlayType playType, int stageNum, Action onSuccess)
    {
        StageContinueRequestMessage stageContinueRequestMessage = new StageContinueRequestMessage();
        stageContinueRequestMessage.PlayType = playType;
        stageContinueRequestMessage.Stage = stageNum;

        if (playType == PlayType.GrandOpen)
        {
            stageContinueRequestMessage.EventID = EventStageManager.Instance.CurrentEventMapData.eventID;
        }
        else if (playType == PlayType.Ranking)
        {
            stageContinueRequestMessage.EventID = LogicDataManager.Instance.RankingMapDataStorage.GetSeasonID(TimeUtility.ServerBaseUtcNow);
        }
        else if (playType == PlayType.Weekend)
        {
            stageContinueRequestMessage.EventID = WeekendStageManager.Instance.GetSeasonID();
        }

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage(stageContinueRequestMessage,
        () =>
        {
            onSuccess();
        },
        (errorType) =>
        {
            RequestErrorProcess(errorType);
        });
    }

    #region Buy Decoration Item
    /// <summary>
    /// Buys a decoration. On success, it deducts the unlock price type and value when isUnlocked is
    /// set, otherwise the original ones. Then it adds a DecoInfo for the ID with Index -1 and calls
    /// buyDecoSueccess.
    /// </summary>
    public void BuyDecorationItem(DecorationData dData, bool isUnlocked, Action buyDecoSueccess, Action<string, string> buyDecoFail)
    {
        DecoBuyRequest decoBuyReqeust = new DecoBuyRequest();
        decoBuyReqeust.DecoID = dData.DecoID;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessageAsync<DecoBuyRequest, DecoBuyResult>(decoBuyReqeust,
        (decoBuyResult) =>
        {
            UIManager.Instance.OnLoadingActive(false);
            ClientDataManager.Instance.DecreaseCurrency((CurrencyType)(isUnlocked? dData.CurrencyTypeUnlock : dData.CurrencyTypeOriginal),
                isUnlocked ? dData.CurrencyValueUnlock : dData.CurrencyValueOriginal);

            DecoInfo buyDecoInfo = new DecoInfo();
            buyDecoInfo.DecoID = dData.DecoID;
            buyDecoInfo.Index = -1;

            ClientDataManager.Instance.AddDecoInfo(buyDecoInfo);
            buyDecoSueccess();
        },
        (errorType) =>
        {
            RequestErrorProcess(errorType);
            buyDecoFail(decoBuyReqeust.MessageType.ToString(), errorType.ToString());
        });
    }

    /// <summary>
    /// Sends the decoration list without the loading overlay. The success handler changes no local
    /// state.
    /// </summary>
    public void EquipDecorationItem(List<DecoInfo> dList)
    {
        DecoEquipRequest decoEquipReqeust = new DecoEquipRequest();
        decoEquipReqeust.decoList = dList;

        NetworkManager.Instance.RequestMessageAsync<DecoEquipRequest, DecoEquipResult>(decoEquipReqeust,
        (decoEquipResult) =>
        {
        },
        (errorType) =>
        {
            RequestErrorProcess(errorType);
        });
    }
    #endregion

    #region Mission/Achievement
    /// <summary>
    /// Claims a mission reward unless a mission or achievement claim is pending. On success, the
    /// mission is cleared and the list refreshed only when the main-state UI exists. The reward is
    /// granted either way, and the guard is released on both success and failure.
    /// </summary>
    public void TryGetMissionReward(int missionID)
    {
        if (m_waitForServer)
            return;

        MissionRewardRequest missionRewardRequest = new MissionRewardRequest();
        missionRewardRequest.MissionID = missionID;

        UIManager.Instance.OnLoadingActive(true);
        // The guard and the overlay are set only after the early-return check, so an ignored call
        // changes nothing.
        m_waitForServer = true;

        NetworkManager.Instance.RequestMessageAsync<MissionRewardRequest, MissionRewardResult>(missionRewardRequest,
        (missionRewardResult) =>
        {
            UIMainState uiMainState = (UIMainState)UIManager.Instance.GetUI(UIType.kMainState);

            if (uiMainState != null)
            {
                MissionManager.Instance.ClearMission(missionID);
                uiMainState.UpdateMissionItems();
            }

            ClientDataManager.Instance.GiveReward(missionRewardResult.RewardResult);

            UIManager.Instance.OnLoadingActive(false);

            m_waitForServer = false;
        },
        (errorType) =>
        {
            RequestErrorProcess(errorType);
            m_waitForServer = false;
        });
    }

    /// <summary>
    /// Replaces all missions with the server's daily list. ResetAll runs first, then one
    /// CreateMission per entry, then the new expiry time is stored before onSuccess.
    /// </summary>
    public void TryGetNewDailyMission(Action onSuccess)
    {
        MissionInfoRequest missionInfoRequest = new MissionInfoRequest();

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessageAsync<MissionInfoRequest, MissionInfoResult>(missionInfoRequest,
        (missionInfoResult) =>
        {
            MissionManager.Instance.ResetAll();

            foreach(MissionInfo info in missionInfoResult.MissionInfoList)
            {
                MissionManager.Instance.CreateMission(info.MissionID, info.Count, info.IsClear);
            }

            ClientDataManager.Instance.MissionExpireTime = missionInfoResult.MissionExpireTime;

            UIManager.Instance.OnLoadingActive(false);

            onSuccess();
        },
        (errorType) =>
        {
            RequestErrorProcess(errorType);
        });
    }

    /// <summary>
    /// Follows the same guard and flow as TryGetMissionReward. In addition, the next achievement
    /// from the result is created, and the item list is re-sorted before the UI refresh.
    /// </summary>
    public void TryGetAchievementReward(int achievementID)
    {
        if (m_waitForServer)
            return;

        AchievementRewardRequest achievementRewardRequest = new AchievementRewardRequest();
        achievementRewardRequest.AchievementID = achievementID;

        UIManager.Instance.OnLoadingActive(true);
        m_waitForServer = true;

        NetworkManager.Instance.RequestMessageAsync<AchievementRewardRequest, AchievementRewardResult>(achievementRewardRequest,
        (achievementRewardResult) =>
        {
            UIMainState uiMainState = (UIMainState)UIManager.Instance.GetUI(UIType.kMainState);

            if (uiMainState != null)
            {
                AchievementManager.Instance.ClearAchievement(achievementID);

                if (achievementRewardResult.NextAchievement != null)
                {
                    AchievementManager.Instance.CreateAchievement(achievementRewardResult.NextAchievement.AchievementID, achievementRewardResult.NextAchievement.Count, achievementRewardResult.NextAchievement.IsClear);
                }

                // Sorts in ascending order of AchievementData.ID, so a newly created achievement
                // takes its place by ID. Example: IDs 3, 1, 2 end as 1, 2, 3.
                AchievementManager.Instance.AchievementItemDataList.Sort(delegate(UIAchievementItemData a, UIAchievementItemData b) { return a.AchievementData.ID.CompareTo(b.AchievementData.ID); });
                uiMainState.UpdateAchievementItems();
            }

            ClientDataManager.Instance.GiveReward(achievementRewardResult.RewardResult);

            UIManager.Instance.OnLoadingActive(false);

            m_waitForServer = false;
        },
        (errorType) =>
        {
            RequestErrorProcess(errorType);
            m_waitForServer = false;
        });
    }
    #endregion

    /// <summary>
    /// Claims a share reward for a stage, with a normal platform message and no target UIDs. On
    /// success, it grants the reward, stamps ShareLastCheck with the server time, and adds one to
    /// ShareCount.
    /// </summary>
    public void SendShareMessage(int stageNum, Action successShareAction)
    {
        ShareRewardRequest shareRewardRequest = new ShareRewardRequest();
        shareRewardRequest.PlatformMessageType = PlatformMessageType.Normal;
        shareRewardRequest.PlatformUidList = null;
        shareRewardRequest.Stage = stageNum;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<ShareRewardRequest, ShareRewardResult>(shareRewardRequest,
        (shareRewardResult) =>
        {
            ClientDataManager.Instance.GiveReward(shareRewardResult.RewardResult);
            ClientDataManager.Instance.ShareLastCheck = TimeUtility.ServerBaseUtcNow;
            ClientDataManager.Instance.ShareCount++;
            
            UIManager.Instance.OnLoadingActive(false);

            successShareAction();
        },
        (errorType) =>
        {
            RequestErrorProcess(errorType);
        });
    }

    #region Attendance

    /// <summary>
    /// Claims an attendance reward and advances the local day on a 7-day cycle. On failure,
    /// actionFail runs before the shared error step.
    /// </summary>
    public void SendAttendanceGetRewardMessage(AttendanceInfo attendanceInfo, Action actionSuccess, Action actionFail)
    {
        AttendanceRewardRequest attendanceRewardRequest = new AttendanceRewardRequest();
        attendanceRewardRequest.AttendanceID = attendanceInfo.AttendanceID;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<AttendanceRewardRequest, AttendanceRewardResult>(attendanceRewardRequest,
        (attendanceRewardResult) =>
        {
            // Day 7 wraps to 1, and any other day adds one. Example: 6 becomes 7, and 7 becomes 1.
            if (attendanceInfo.Day == 7)
            {
                attendanceInfo.Day = 1;
            }
            else
            {
                attendanceInfo.Day++;
            }

            attendanceInfo.RewardLastcheck = TimeUtility.ServerBaseUtcNow;

            ClientDataManager.Instance.GiveReward(attendanceRewardResult.RewardResult);

            // When the reward includes characters, only the first one is shown in the event reward
            // popup and recorded as a new gacha character. Both happen only if that popup exists.
            // The main-state buttons are refreshed either way.
            if(attendanceRewardResult.RewardResult.CharacterInfos != null && attendanceRewardResult.RewardResult.CharacterInfos.Count > 0)
            {
                UIEventRewardPopup eventRewardPopup = (UIEventRewardPopup)UIManager.Instance.GetUI(UIType.kEventRewardPopup);

                if (eventRewardPopup != null)
                {
                    eventRewardPopup.SetInfoRewardCharacter(attendanceRewardResult.RewardResult.CharacterInfos[0].DataID);
                    // Moved to the last sibling, so it is drawn above the other UI under the same
                    // parent when it opens.
                    eventRewardPopup.transform.SetAsLastSibling();
                    eventRewardPopup.Open();

                    ClientDataManager.Instance.AddNewGachaCharacterList(attendanceRewardResult.RewardResult.CharacterInfos[0].DataID);
                }

                UIMainState uiMainState = (UIMainState)UIManager.Instance.GetUI(UIType.kMainState);

                if (uiMainState != null)
                {
                    uiMainState.RefreshButtons();
                }
            }

            actionSuccess();
            UIManager.Instance.OnLoadingActive(false);
        },
        (errorType) =>
        {
            UIManager.Instance.OnLoadingActive(false);
            actionFail();
            RequestErrorProcess(errorType);
        });
    }

    #endregion

    /// <summary>
    /// Sends the nickname, profile image and privacy flag. On success, only the nickname is stored
    /// locally, and NicknameChangeCount is set to 1 rather than incremented.
    /// </summary>
    public void SendUserSetProfile(string nickName, string profileUrl, bool isPrivate, Action actionSuccess)
    {
        UserSetProfileRequestMessage userSetProfileRequestMessage = new UserSetProfileRequestMessage();
        userSetProfileRequestMessage.Nickname = nickName;
        userSetProfileRequestMessage.ProfileImage = profileUrl;
        userSetProfileRequestMessage.IsPrivate = isPrivate;

        UIManager.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage(userSetProfileRequestMessage,
            () =>
            {
                UIManager.Instance.OnLoadingActive(false);

                ClientDataManager.Instance.Nickname = nickName;
                ClientDataManager.Instance.NicknameChangeCount = 1;

                actionSuccess();
            },
            (errorType) =>
            {
                UIManager.Instance.OnLoadingActive(false);
                RequestErrorProcess(errorType);
            });
    }

    /// <summary>
    /// Fetches the ranking user list into WeeklyRankManager, without showing the overlay.
    /// </summary>
    public void GetRankingMapData(Action acttionSuccess)
    {
        RankingMapRequestMessage rankingMapRequestMessage = new RankingMapRequestMessage();

        NetworkManager.Instance.RequestMessage<RankingMapRequestMessage, RankingMapResultMessage>(rankingMapRequestMessage,
        (rankingMapResultMessage) =>
        {
            WeeklyRankManager.Instance.SetRankingUserInfoList(rankingMapResultMessage.RankingUserInfoList);
            acttionSuccess();
        },
        (errorType) =>
        {
            RequestErrorProcess(errorType);
        });
    }


    /// <summary>
    /// Sends an ADRequest for the given type and passes the result or the error type straight to
    /// the callbacks. It does not show the overlay or call RequestErrorProcess.
    /// </summary>
    public void SendRequestAD(ADType adType, Action<ADResult> onSuccess, Action<RequestErrorType> onFail)
    {
        ADRequest adRequest = new ADRequest();
        adRequest.adType = adType;

        NetworkManager.Instance.RequestMessage<ADRequest, ADResult>(adRequest,
        (result) =>
        {
            onSuccess(result);
        },
        (errorType) =>
        {
            onFail(errorType);
        });
    }
}
