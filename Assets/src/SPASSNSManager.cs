/*
 * Wraps the Facebook SDK as a singleton: it initializes FB, logs in with three read permissions,
 * reads the user's id and name from /me and then fetches the profile picture, and only after that
 * picture step sets m_isLoginDataLoaded. Friend queries wait on that flag, ask for friends or
 * invitable friends, and download each picture into one of two dictionaries. A shared counter
 * calls the query's stored callback once every listed user has been counted. Invite, share, feed
 * and app-request calls show the loading indicator through UIManager and hide it when the SDK
 * answers.
 */
using PelbeLor.Library;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

using FBILoginResult = Facebook.Unity.ILoginResult;
using FBIResult = Facebook.Unity.IResult;
using FBIGraphResult = Facebook.Unity.IGraphResult;

using UTC = System.DateTime;

public class SPASSNSManager : TMonoSingleton<SPASSNSManager> 
{
    /// <summary>
    /// Android builds use the Android link and share URIs; every other platform takes the iOS ones.
    /// </summary>
    private const string m_kInviteAppImageUri = "https://images.example/invite.jpg";
    private const string m_kAppAndroidLinkUri = "https://links.example/android";
    private const string m_kAppIosLinkUri = "https://links.example/ios";
    private const string m_kAppAndroidShareUri = "https://store.example/android/friends";
    private const string m_kAppIosSharekUri = "https://store.example/ios/friends";

    private string meQueryString = "/me";
    /// <summary>
    /// checkPermissions demands all three, so a login that grants fewer is treated as a failure.
    /// </summary>
    private List<string> m_appPermissions = new List<string>() { "public_profile", "email", "user_friends"};

    // image file name for ishare image. 
    private const string m_kIShareImageName = "myScreenCaptureImage";
    private string m_appRequestStr;

    /// <summary>
    /// Holds one callback per friend query; a new query replaces it, and the picture callbacks of
    /// the earlier query then call the new one.
    /// </summary>
    private Action m_updateQueryCallback;
    // Callbacks waiting for FB initialisation to complete.
    private Action m_initCallBack;
    private string lastResponse;

    /// <summary>
    /// Counts init retries made by Login. It is reset only once Login finds FB initialized, so
    /// after the limit is passed, a later Login that still finds FB uninitialized stops after its
    /// first init.
    /// </summary>
    private Int32 m_responseCount;
    private const int m_kResponseLimit = 3;

    /// <summary>
    /// Copied from the SDK's current token each time onLoggedIn runs.
    /// </summary>
    public string AccessToken;

    private string m_myUserId;
    private string m_myName;
    private Texture2D m_myPicture;

    /// <summary>
    /// Login and logout check
    /// </summary>
    public bool m_isLoginDataLoaded;
    
    #region Get Friends Info
    /// <summary>
    /// Loaded in Initialize and used wherever a picture is missing or smaller than 77 by 77 pixels.
    /// </summary>
    private Texture2D m_defalutTexture;

    /// <summary>
    /// Both dictionaries are keyed by Facebook user id and filled by updateUserInfos; the first
    /// holds friends, the second invitable friends.
    /// </summary>
    private Dictionary<string, FBUserInfos> m_userInfoDict = new Dictionary<string, FBUserInfos>();
    private Dictionary<string, FBUserInfos> m_inviteAbleFriendsInfoDict = new Dictionary<string, FBUserInfos>();

    #endregion

    System.DateTime m_startTime;

    /// <summary>
    /// Chooses which dictionary picture callbacks write to. It is set again by each
    /// queryFriendsInfo, so callbacks still running from an older query follow the newest value.
    /// </summary>
    private bool m_isInviteAbleFriends;

    /// <summary>
    /// Counts users whose entry is settled in the current picture pass; reaching the list size
    /// fires m_updateQueryCallback.
    /// </summary>
    private Int32 m_firendReusltCount;


    /// <summary>
    /// property
    /// </summary>

    #region Property

    public string MyUserId {
        get { return m_myUserId; } }

    public string MyName {
        get { return m_myName; } }

    public Texture2D MyPicture {
        get { return m_myPicture; } }

    public Dictionary<string, FBUserInfos> FriendsInfoDict {
        get { return m_userInfoDict; } }

    public Dictionary<string, FBUserInfos> InviteAbleFriendsInfoDict {
        get { return m_inviteAbleFriendsInfoDict; } }

    public bool IsLogin {
        get { return FB.IsLoggedIn; } }

    public bool IsFBInitialized {
        get { return FB.IsInitialized; } }

    public bool IsLoginDataLoaded {
        get { return m_isLoginDataLoaded; } }

    #endregion

    /// <summary>
    /// Initialize
    /// </summary>
    
    #region Initialize
    public override void Initialize() {
        m_defalutTexture = Resources.Load<Texture2D>("default_profile");
        m_isLoginDataLoaded = false;
        // Starts SDK init early with no callback, so a Login made later may find FB already
        // initialized.
        CallFBInit( null );
    }

    #endregion

    /// <summary>
    /// Deinitialize
    /// </summary>
    #region Deinitialize
    public override void Destroy() {
    }
    #endregion
    
    /// <summary>
    ///  CallFBInit
    /// </summary>
    /// <param name="callBack"></param>
    
    #region CallFBInit
    private void CallFBInit(Action callBack = null) {
        // Init is asynchronous, so the callback is kept until it completes; the completion of an
        // init already under way runs it too.
        m_initCallBack += callBack;
        // The second delegate receives the game-shown flag when the SDK hides or shows Unity; it
        // is left empty.
        FB.Init(delegate {
            // The chain is taken and cleared before it runs, so a callback that calls CallFBInit
            // again, as the Login retry does, adds to a fresh chain that the next init will run
            // instead of losing it.
            Action initCallBack = m_initCallBack;
            m_initCallBack = null;
            if (initCallBack != null) {
                initCallBack();
            }
        }, delegate(bool isGameShown) {
        });
    }
    #endregion

    /// <summary>
    /// Login
    /// </summary>
    /// <param name="resultCallBack"></param>
    /// <param name="FailCallBack"></param>
    /// 
    #region Login
    public void Login(Action resultCallBack = null, Action FailCallBack = null) {
        m_startTime = UTC.UtcNow;
        if (!FB.IsInitialized) {
            // The retry re-enters Login once init completes; it fails the IsInitialized check again
            // only if init did not succeed, until the limit is hit.
            CallFBInit(() => {
                m_responseCount++;
                if ( m_responseCount > m_kResponseLimit ) return;
                // Example: init keeps failing, so the count goes 1, 2, 3 with a retry each time,
                // and at 4 Login gives up without calling either callback.
                Login(resultCallBack, FailCallBack);
            });
            return;
        }

        m_responseCount = 0;
        CallFBLogin(resultCallBack, FailCallBack);
    }

    /// <summary>
    /// A fresh prompt runs only when not logged in or when isForce is set; otherwise the existing
    /// session goes straight to onLoggedIn.
    /// </summary>
    private void CallFBLogin(Action resultCallBack, Action FailCallBack = null, bool isForce = false) {

        if (!FB.IsLoggedIn || isForce) { 
            if(StageMapManager.Instance != null) StageMapManager.Instance.ResetFirstRuntime();
            FB.LogInWithReadPermissions(m_appPermissions, delegate (FBILoginResult result) {
                // A null result, an SDK error, a missing token or a partial grant all end in
                // FailCallBack.
                if ( result == null) { if (FailCallBack != null) FailCallBack(); }
                else if ( result.Error != null ) {
                    if (FailCallBack != null) FailCallBack();
                }
                else if ( result.AccessToken != null && checkPermissions(result.AccessToken.Permissions) ) {
                    onLoggedIn(resultCallBack, FailCallBack);
                } else {
                    if (FailCallBack != null) FailCallBack();
                }
            });
        }
        else { 
            // already logged in
            onLoggedIn(resultCallBack, FailCallBack);
        }
    }

    /// <summary>
    /// Example: the grant is public_profile and email, so the count goes 3, 2, 1 and the result is
    /// false. Extra granted permissions do not change the count.
    /// </summary>
    private bool checkPermissions(IEnumerable<string> permissions) {
        int ungrantedCount = m_appPermissions.Count;
        foreach (var perm in permissions) {
            if (m_appPermissions.Contains(perm))
                ungrantedCount--;
        }

        return ungrantedCount == 0;
    }
    #endregion

    /// <summary>
    /// LogOut
    /// </summary>
    #region LogOut

    public void LogOut(bool resetClientData = false) {
        // Does nothing when already logged out. The user id and both friend dictionaries are kept;
        // only the name and picture are cleared, and the picture is fetched again on the next
        // login.
        if (FB.IsLoggedIn) {
            FB.LogOut();
            m_myName = string.Empty;
            m_myPicture = null;
            if ( resetClientData ) {
                UserManager.Instance.ResetUserData();
                ClientDataManager.Instance.DeleteClientData();
            }
        }
    }

#endregion

    /// <summary> 
    /// LoggedIn
    /// 
    /// </summary>
    /// <param name="resultCallBack"> onLoggedIn 실행후 불려질 콜백 </param>
    /// 
    #region LoggedIn
    private void onLoggedIn(Action resultCallBack, Action failCallBack) {

        // Request API Info
        AccessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
        FB.API(meQueryString, HttpMethod.GET, delegate (FBIGraphResult result){
            // A null Graph result runs the success callback, not the failure one.
            if (result == null) { if (resultCallBack != null) resultCallBack(); }
            else if (result.Error != null) {
                // Every error fails; only OAuth errors, such as a revoked token, also log out. A
                // network error may carry no error data.
                object errorDict = null;
                object errorType = null;
                if (result.ResultDictionary != null && result.ResultDictionary.TryGetValue("error", out errorDict) && errorDict is Dictionary<string, object>)
                    ((Dictionary<string, object>)errorDict).TryGetValue("type", out errorType);
                if ("OAuthException".Equals(errorType)) {
                    // LogOut(false) leaves user data alone, and only the client data is deleted
                    // right after.
                    LogOut(false);
					ClientDataManager.Instance.DeleteClientData();
                }
                if (failCallBack != null) failCallBack();
            }
            else {
                // Both casts require the response to hold id and name as strings.
                m_myUserId = (string)result.ResultDictionary["id"];
                m_myName = (string)result.ResultDictionary["name"];

                // Load Picture
                loadMyPicture();
                // The success callback runs before the picture arrives, so m_isLoginDataLoaded may
                // still be false at this point.
                if (resultCallBack != null) resultCallBack();
            }
        });
    }

    #endregion

    /// <summary>
    /// InviteFriend
    /// </summary>
    /// <param name="callback"></param>

    #region InviteFriend

    public void InviteFriend(FacebookDelegate<IAppInviteResult> callback = null ) {
        UIManager.Instance.OnLoadingActive(true);
        // When the caller passes its own callback, the default one that hides the loading
        // indicator is not used, so the caller must hide it itself.
        FB.Mobile.AppInvite(new Uri(Application.platform == RuntimePlatform.Android ? m_kAppAndroidLinkUri : m_kAppIosLinkUri), new Uri(m_kInviteAppImageUri), callback ?? delegate { UIManager.Instance.OnLoadingActive(false); });
    }
    #endregion

    /// <summary>
    /// ShareLink 담벼락 작성 
    /// </summary>
    /// <param name="shareTitle"> 문구</param>
    /// <param name="shareMessage"></param>
    #region Share
    public void ShareLink(string shareTitle, string shareMessage) {
        // On other platforms the call does nothing; WebGL shares the iOS URI.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WebGLPlayer) {
            FB.ShareLink(new Uri(Application.platform == RuntimePlatform.Android ? m_kAppAndroidShareUri : m_kAppIosSharekUri), shareTitle, shareMessage, new Uri(m_kInviteAppImageUri), ShareCallback);
        }
    }

    public void FeedShare(string shareTitle, string shareMessage, BPProtocol.FriendInfo fInfo, Action ShareSuccess = null)
    {
        UIManager.Instance.OnLoadingActive(true);
        // A null friend posts to the user's own feed; the title fills both the link name and
        // caption, and the message is the description.
        FB.FeedShare
            (
                fInfo == null? null : fInfo.PlatformUID,
                new Uri(Application.platform == RuntimePlatform.Android ? m_kAppAndroidShareUri : m_kAppIosSharekUri),
                shareTitle,
                shareTitle,
                shareMessage,
                new Uri(m_kInviteAppImageUri),
                null,
                delegate(IShareResult result)
                {
                    // The indicator is hidden on every outcome; ShareSuccess runs only when the
                    // share was neither cancelled nor failed.
                    if( result.Cancelled == true || !String.IsNullOrEmpty(result.Error) )
                    {
                        UIManager.Instance.OnLoadingActive(false);
                    }
                    else 
                    {
                        UIManager.Instance.OnLoadingActive(false);
                        if (ShareSuccess != null)
                        {
                            ShareSuccess();
                        }
                    }
                }
            );
    }

    /// <summary>
    /// Results of ShareLink are discarded.
    /// </summary>
    private void ShareCallback(IShareResult result) {
    }
    #endregion

    /// <summary>
    /// friends info
    /// </summary>
    /// <param name="resultCallBack"></param>

    #region GetUserFriendsInfo
    public void GetUserFriendsInfo( Action resultCallBack = null, bool isIviteFriend = false ) {
        StartCoroutine(getUserFriendsInfo(resultCallBack, isIviteFriend));
    }

    /// <summary>
    /// Runs as a coroutine so the wait for login data does not block a frame; if the user is not
    /// logged in once data is ready, the callback is never called.
    /// </summary>
    private IEnumerator getUserFriendsInfo(Action resultCallBack = null, bool isIviteFriend = false) {

        while (!m_isLoginDataLoaded) {
            yield return null;
        }

        if (IsLogin) { 
            queryFriendsInfo(resultCallBack, isIviteFriend);
        }
    }

    private void queryFriendsInfo(Action resultCallBack, bool isInviteAble = false) {
        m_isInviteAbleFriends = isInviteAble;
        // Only the first page is read, up to 100 friends or 50 invitable friends, with pictures
        // asked at 77 by 77 to match the minimum size check.
        var query = isInviteAble == false ? "/me/friends?limit=100&fields=id,name,picture.width(77).height(77)" : "/me/invitable_friends?limit=50&fields=id,name,picture.width(77).height(77)";
        m_updateQueryCallback = resultCallBack;
        FB.API(query, HttpMethod.GET, friendsInfoResult);
    }

    #endregion

    /// <summary>
    /// Load Picture
    /// 
    /// </summary>

    #region Load Texture Picture

    private void loadMyPicture() {
        if (m_myPicture == null) {    
            // LoadPictureAPI first resolves the image URL through the Graph API, then downloads it
            // with a one-second limit.
            LoadPictureAPI(GetPictureURL(MyUserId, 77, 77), (pictureTexture) => {
                if (pictureTexture != null)
                {
                    if (pictureTexture.width < 77 || pictureTexture.height < 77)
                        m_myPicture = m_defalutTexture;
                    else
                        m_myPicture = pictureTexture;
                }
                else
                    m_myPicture = m_defalutTexture;

                m_isLoginDataLoaded = true;
            });
        }
        else {
            m_isLoginDataLoaded = true;
        }
    }

    #endregion

    /// <summary>
    /// Query FriendsInfo
    /// </summary>
    /// <param name="result"></param>

    #region FriendsInfoResult

    private void friendsInfoResult(IResult result) {
        // On error or an empty list the callback still runs, with the dictionaries unchanged.
        if (result.Error != null) {
            if (m_updateQueryCallback != null)
                m_updateQueryCallback();
            return;
        }

        var userList = DeserializeFriendsInfo(result.RawResult);

        if (userList.Count == 0)
        {
            if (m_updateQueryCallback != null)
                m_updateQueryCallback();

            return;
        }

        StartCoroutine(LoadPictureAllUser(userList));
    }

    #endregion

    #region LoadPicture Type
    private delegate void LoadPictureCallback(Texture texture);
    // Api Load
    IEnumerator LoadPictureAllUser(List<object> userList) {

        var userInfoDict = m_isInviteAbleFriends == false ? m_userInfoDict : m_inviteAbleFriendsInfoDict;
        m_firendReusltCount = 0;
        UTC startTime = UTC.UtcNow;
        foreach (var userInfo in userList)
        {
            // Each entry must carry picture.data.url; a missing key throws here and ends the pass.
            var user = (Dictionary<string, object>)userInfo;
            var userId = (string)user["id"];
            var pictureDIct = (Dictionary<string, object>)user["picture"];
            var pictureDataDIct = (Dictionary<string, object>)pictureDIct["data"];
            var pictureURL = (string)pictureDataDIct["url"];

            if (!userInfoDict.ContainsKey(userId))
            {
                if (m_isInviteAbleFriends == false)
                {
                    if (UTC.UtcNow > startTime.AddSeconds(10))
                    {
                        updateUserInfos(user, null, m_isInviteAbleFriends);

                        m_firendReusltCount++;
                        StartCoroutine(LoadPictureBackground(userId, pictureURL, user));
                        if (m_firendReusltCount == userList.Count && m_updateQueryCallback != null)
                            m_updateQueryCallback();
                    }
                    else
                    {

                        yield return StartCoroutine(LoadPictureEnumerator(userList, userInfoDict, userId, pictureURL, user));
                    }
                }
                else
                {
                    StartCoroutine(LoadPictureEnumerator(userList, userInfoDict, userId, pictureURL, user));
                }
            }
            else
            {
                // Users already in the dictionary keep their old entry and count as settled at
                // once.
                m_firendReusltCount++;
                if (m_firendReusltCount == userList.Count && m_updateQueryCallback != null)
                    m_updateQueryCallback();
            }
        }
    }

    IEnumerator LoadPictureEnumerator(List<object> userList, Dictionary<string, FBUserInfos> userInfoDict, string userId, string pictureURL, Dictionary<string, object> user)
    {

        // A download that timed out stores the default texture now and retries in the background,
        // and the later result replaces the entry.
        yield return StartCoroutine(LoadPictureEnumerator(pictureURL, (pictureTexture) =>
        {
            updateUserInfos(user, pictureTexture, m_isInviteAbleFriends);

            if (pictureTexture == null)
            {
                StartCoroutine(LoadPictureBackground(userId, pictureURL, user));
            }


            m_firendReusltCount++;
            if (m_firendReusltCount == userList.Count && m_updateQueryCallback != null)
                m_updateQueryCallback();

        }));
    }

    IEnumerator LoadPictureBackground(string userId, string pictureURL, Dictionary<string, object> user) {

        yield return StartCoroutine(LoadPictureBackgroundEnumerator(pictureURL, (pictureTexture) => {
            updateUserInfos(user, pictureTexture, m_isInviteAbleFriends);
        }));

    }

    /// <summary>
    /// Always builds a new entry and overwrites any earlier one for the same id; an empty name
    /// becomes "Friend".
    /// </summary>
    private void updateUserInfos(object infoObj, Texture2D texture ,bool isInviteFriend = false) {
        var user = (Dictionary<string, object>)infoObj;
        var userFbID = (string)user["id"];
        var userInfo = new FBUserInfos();

        userInfo.UserFbID = userFbID;
        userInfo.UserName = (string)user["name"];

        if (string.IsNullOrEmpty(userInfo.UserName))
        {
            userInfo.UserName = "Friend";
        }

        if(texture == null || texture.width < 77 || texture.height < 77)
            userInfo.texture = m_defalutTexture;
        else
            userInfo.texture = texture;

        var userInfoDict = isInviteFriend == false ? m_userInfoDict : m_inviteAbleFriendsInfoDict;
        if (userInfoDict.ContainsKey(userFbID))
        {
            userInfoDict[userFbID] = userInfo;
        }
        else
        {
            userInfoDict.Add(userFbID, userInfo);
        }
    }

    /// <summary>
    /// Waits as long as the download takes, with no time limit, and passes whatever texture it
    /// yields.
    /// </summary>
    IEnumerator LoadPictureBackgroundEnumerator(string url, Action<Texture2D> callback) {
        WWW www = new WWW(url);
        yield return www;
        callback(www.texture);
        www.Dispose();
    }
    
    IEnumerator LoadPictureEnumerator(string  url, Action<Texture2D> callback){
        WWW www = new WWW(url);

        // The limit counts Time.deltaTime, which is scaled, so it stretches with Time.timeScale.
        float limitTime = 1.0f;
        float time = 0.0f;
        bool isFailed = false;
        while (!www.isDone)
        {
            time += Time.deltaTime;
            if (time >= limitTime)
            {
                isFailed = true;
                break;
            }
            yield return null;
        }

        if (isFailed)
        {
            // A timed-out request is disposed first and the callback receives null.
            www.Dispose();
            callback (null);
        }
        else
        {
            callback(www.texture);
            www.Dispose();
        }
    }
    
    /// <summary>
    /// When returnImageFunc is given, it receives the resolved URL, or null on error, and no
    /// download starts.
    /// </summary>
    void LoadPictureAPI(string url, Action<Texture2D> callback, Action<string> returnImageFunc = null) {
        FB.API(url, HttpMethod.GET, delegate (FBIGraphResult result) {

            if (result.Error != null) {
                if (returnImageFunc != null)
                    returnImageFunc(null);
                else
                    callback(null);
                return;
            }

            string imageUrl = DeserializePictureURLString(result.RawResult);
            if (returnImageFunc != null) {
                returnImageFunc(imageUrl);
            }
            else { 
                StartCoroutine(LoadPictureEnumerator(imageUrl, callback));
            }
        });
    }

    #endregion

    #region Util

    // handleResult
    // @param result, recive result this is apply to last response family
    protected void handleResult(FBIResult result) {
        // An error takes precedence over a raw result; the outcome is kept only as text in
        // lastResponse.
        if (result == null) {
            lastResponse = "Null Response\n";
            return;
        }

        if (!String.IsNullOrEmpty(result.Error)) {
            lastResponse = "Error Response:\n" + result.Error;

        } else if (!String.IsNullOrEmpty(result.RawResult)) {
            lastResponse = "Success Response:\n" + result.RawResult;

        } else {
            lastResponse = "Empty Response\n";
        }
    }


    /// <summary>
    /// Example: ("123", 77, 77) gives
    /// "/123/picture?g&amp;width=77&amp;height=77&amp;redirect=false". The query always ends with
    /// redirect=false, so it is never empty and the branch below always runs.
    /// </summary>
    public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null) {
        string url = string.Format(
            "/{0}/picture",
            facebookID);

        string query = width != null ? "&width=" + width.ToString() : string.Empty;
        query += height != null ? "&height=" + height.ToString() : string.Empty;
        query += type != null ? "&type=" + type : string.Empty;
        query += "&redirect=false";
        if (query != string.Empty) {
            url += "?g" + query;
        }

        return url;
    }

    public static List<System.Object> DeserializeFriendsInfo(string response)
    {
        var dict = Facebook.MiniJSON.Json.Deserialize (response) as Dictionary<string, object>;
        var data = new object ();
        var friendsList = new List<object> ();
        // A response with no data key yields an empty list rather than null.
        if (dict.TryGetValue ("data", out data)) {
            friendsList = (List<object>)data;
        }
        return friendsList;
    }

    public static string DeserializePictureURLString(string response)
    {
        return DeserializePictureURLObject (Facebook.MiniJSON.Json.Deserialize (response));
    }

    /// <summary>
    /// The object must be a dictionary holding data; only a missing url gives null.
    /// </summary>
    public static string DeserializePictureURLObject(object pictureObj) {
        var dict = (Dictionary<string, object>)pictureObj;
        var dataDict = (Dictionary<string, object>)dict["data"];
        
        object url = null;
        if (dataDict.TryGetValue("url", out url)) {
            return (string)url;
        }
        return null;
    }

    public void AppReqeust(string message, List<string> userIds, string title, Action callBackFunc) {
        UIManager.Instance.OnLoadingActive(true);
        // The message is sent both as the request text and as its data payload.
        FB.AppRequest(message, userIds, null, null, null, message, title, delegate (IAppRequestResult result) {
            if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
                UIManager.Instance.OnLoadingActive(false);
            } else {
                // callBackFunc is called without a null check and must be given; the indicator is
                // hidden after it returns.
                callBackFunc();
                UIManager.Instance.OnLoadingActive(false);
            }
        });
    }

    /// <summary>
    /// Only friends are looked up, not invitable friends; a null or unknown id falls back to
    /// SpriteManager's default texture rather than m_defalutTexture.
    /// </summary>
    public UnityEngine.Texture2D GetFriendTexture(string fbID)
    {
        FBUserInfos info;
        if (fbID != null && FriendsInfoDict.TryGetValue(fbID, out info))
        {
            return info.texture;
        }

        return SpriteManager.Instance.DefaultUserTexture;
    }

    public void ClearFirendsList()
    {
        // m_isLoginDataLoaded and the user's own id, name and picture are not touched.
        m_userInfoDict.Clear();
        m_inviteAbleFriendsInfoDict.Clear();
    }

    #endregion
}
