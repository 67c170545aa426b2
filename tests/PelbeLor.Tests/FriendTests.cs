extern alias gameserver;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BPProtocol;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer = gameserver::PelbeLor.GameServer.GameServer;
using ServerState = gameserver::PelbeLor.GameServer.GameState;

/// <summary>
/// Friends through the Facebook stand-in (StreamingAssets/Facebook.txt: Ara, Joon and Sora, whom
/// the server seeds with main stages 1, 1-2 and 1-3 cleared at 1000, 2000 and 3000 points).
/// </summary>
public class FriendTests : IDisposable
{
	private const string m_kMyFacebookId = "100000000000001";

	private readonly string m_stateFile = Path.Combine(TestHost.NewSaveFolder(), "server.json");
	private readonly GameServer m_server;

	public FriendTests()
	{
		m_server = TestHost.StartServer(m_stateFile);
		FB.Posted.Clear();
	}

	public void Dispose()
	{
		// The sign-in and ClientDataManager outlive a boot in this process, as on a device.
		ClientDataManager.Instance.DeleteClientData();
		FB.LogOut();
		m_server.Stop();
	}

	/// <summary>
	/// Boots the device and taps the login screen's Facebook button.
	/// </summary>
	private static void signIn(string saveFolder)
	{
		TestHost.BootAndLogin(saveFolder);
		EngineHost.Step();
		ClientDataManager.Instance.DeleteClientData();
		TestHost.Live<UILogin>().OnClickFaceBookLogin();
		EngineHost.RunSeconds(2f);
	}

	private static List<FriendInfo> friends()
	{
		return ClientDataManager.Instance.GetFriendsInfoList().OrderBy(x => x.LastClearStage).ToList();
	}

	private string linkedUid()
	{
		return ServerState.Load(m_stateFile).FindByFacebookId(m_kMyFacebookId).UID;
	}

	[Fact]
	public void TheFacebookButtonLinksTheAccountLoadsTheFriendsAndLogsInAgain()
	{
		signIn(TestHost.NewSaveFolder());

		Assert.Equal(ClientDataManager.Instance.UserUID, linkedUid());
		Assert.Equal(new[] { 1, 2, 3 }, friends().Select(x => x.LastClearStage));
		Assert.True(BPNetworkManager.Instance.IsLoggedIn);
		string screen = TestHost.ScreenText();
		Assert.Contains("m_buttonLogin: on", screen);
		Assert.Contains("m_buttonFBLogin: off", screen);
	}

	/// <summary>
	/// The shown rows of the heart popup's lists (clones of a list's element) by the name they show.
	/// </summary>
	private static UIHeartItem row(UIHeart heart, string name)
	{
		return heart.GetComponentsInChildren<UIHeartItem>().First(x => x.name.EndsWith("(Clone)") && x.GetComponentInChildren<Text>().text == name);
	}

	/// <summary>
	/// The Facebook stand-in's record of an app request with the message of common.facebook.KEY.
	/// </summary>
	private static string request(string ids, string key)
	{
		return "request " + ids + " " + string.Format(TestHost.Text("common.facebook." + key), "Stand-in User");
	}

	[Fact]
	public void HeartsGoToOneFriendOrToAllNotSentTodayAndAsksGoThroughFacebookOnly()
	{
		string saveFolder = TestHost.NewSaveFolder();
		signIn(saveFolder);
		// As the world map's first-run check opens it.
		UIHeart heart = (UIHeart)UIManager.Instance.Open(UIType.kHeart);
		heart.SetInfo(false);
		row(heart, "Ara").OnClickSendHeart();
		EngineHost.RunSeconds(1f);
		heart.OnClickSelectAll();
		heart.OnClickOk();
		EngineHost.RunSeconds(1f);
		Assert.Equal(new[] { request("100000000000002", "sendheart"), request("100000000000003,100000000000004", "sendheart") }, FB.Posted);

		// The request tab asks through Facebook only; the invite tab lists the friends who do not play.
		heart.SetInfo(true);
		heart.OnClickSelectAll();
		heart.OnClickOk();
		heart.OnChangeRequstAllToggle(true);
		EngineHost.RunSeconds(1f);
		row(heart, "Hana").OnClickRequestHeart();
		Assert.Equal(new[] { request("100000000000002,100000000000003,100000000000004", "reqeustheart"), request("100000000000005", "reqeustheart") }, FB.Posted.Skip(2));

		// The server keeps them sent for the day.
		TestHost.BootAndLogin(saveFolder);
		Assert.Equal(3, ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Count);
	}

	[Fact]
	public void TheInviteTabsTicksSelectAllAndOkAskTheInvitableFriends()
	{
		signIn(TestHost.NewSaveFolder());
		UIHeart heart = (UIHeart)UIManager.Instance.Open(UIType.kHeart);
		heart.SetInfo(true);
		heart.OnChangeRequstAllToggle(true);
		EngineHost.RunSeconds(1f);
		row(heart, "Hana").OnChangeToggle(true);
		heart.OnClickOk();
		heart.OnClickSelectAll();
		Assert.True(row(heart, "Yuri").HeartToggle.isOn);
		heart.OnClickOk();
		Assert.Equal(new[] { request("100000000000005", "reqeustheart"), request("100000000000005,100000000000006", "reqeustheart") }, FB.Posted);
	}

	[Fact]
	public void AnInviteWithoutACallbackHidesTheLoadingWhenDone()
	{
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		SPASSNSManager.Instance.InviteFriend();
		Assert.Equal("invite https://links.example/ios", FB.Posted.Single());
		Assert.Null(GameObject.Find("UIRoot/Loading"));
	}

	[Fact]
	public void AFriendSentAHeartGetsNoOtherUntilTheDailyRefresh()
	{
		signIn(TestHost.NewSaveFolder());
		FriendInfo friend = friends()[0];
		bool isSent = false;
		BPNetworkManager.Instance.SendPlatformLife(new List<string> { friend.UID }, () => isSent = true);
		Assert.True(EngineHost.RunUntil(() => isSent, 5f));
		Assert.False(new UIHeartData(friend, false).IsSendAble);
		Assert.True(new UIHeartData(friends()[1], false).IsSendAble);

		ClientDataManager.Instance.LifeSendInfo.LastSendTime = BPCore.Data.TimeUtility.ServerBaseUtcNow.AddDays(-1);
		ClientDataManager.Instance.UpdateLifeSendInfo();
		Assert.True(new UIHeartData(friend, false).IsSendAble);
	}

	[Fact]
	public void FriendInfoShowsTheFriendsCharacterStageAndStarsAndSendsAHeart()
	{
		signIn(TestHost.NewSaveFolder());
		FriendInfo joon = friends()[1];
		// As a friend's medal rank row opens it.
		UIFriendInfo info = UIManager.Instance.GetUI<UIFriendInfo>(UIType.kFriendInfo);
		info.SetFriendInfo(joon);
		UIManager.Instance.Open(UIType.kFriendInfo);
		string character = TestHost.Text(LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(joon.CharacterInfos[0].DataID).name);
		string screen = TestHost.ScreenText();
		// Stages 1 and 2 at 2000 points: 2 and 1 stars, as the server rates them from the stage files.
		foreach (string shown in new[] { "m_userNameText: on \"Joon\"", "m_userLevelText: on \"Lv.2\"", "m_starText: on \"3\"", "m_userCharacterName: on \"" + character + "\"" })
		{
			Assert.Contains(shown, screen);
		}
		Assert.Equal(1, info.transform.Find("FriendCharacterPanel/CharacterPivot").childCount);

		info.OnClickSendHeart();
		EngineHost.RunSeconds(1f);
		Assert.Equal(new[] { request("100000000000003", "sendheart") }, FB.Posted);
		Assert.Equal(joon.UID, ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Single().UID);
		Assert.False(info.gameObject.activeSelf);
	}

	/// <summary>
	/// Clears a main stage as the game flow does, after an earlier play showed the stage's ranking
	/// (the result popup's UIRank, which asks for the friends' scores): enter, clear, the new best
	/// score and the friend checks, then the result popup's Next opens the ranking up.
	/// </summary>
	private static UIRankingUp clear(int stage, int score)
	{
		ClientDataManager data = ClientDataManager.Instance;
		data.SetStageScoreList(stage);
		StageManager.Instance.SetCurrentStageNum(PlayType.Normal, stage);
		bool isCleared = false;
		BPNetworkManager.Instance.SendStageEnter(stage, PlayType.Normal, new List<ItemInfo>(), () =>
			BPNetworkManager.Instance.SendStageClear(stage, score, 10, 5, 0, true, new List<ItemInfo>(), PlayType.Normal, () => isCleared = true));
		Assert.True(EngineHost.RunUntil(() => isCleared, 5f));
		data.SetStageClearInfo(PlayType.Normal, stage, score, 1);
		data.UpdateClearedMyScore(stage);
		data.CheckBeatLevel(data.LastClearedStage);
		data.MaxPlayAbleStage = stage + 1;
		data.LastClearedStage = stage;
		return (UIRankingUp)UIManager.Instance.Open(UIType.kRankingUp);
	}

	[Fact]
	public void PassingAFriendsScoreShowsBothPlayersSharingGivesTheRewardAndContinueGoesToTheMainScene()
	{
		signIn(TestHost.NewSaveFolder());
		UIRankingUp rankingUp = clear(1, 1500);
		int gold = ClientDataManager.Instance.Gold;
		string screen = TestHost.ScreenText();
		foreach (string shown in new[] { "m_rankingUpPanelGo: on", "m_textMyRank: on \"3\"", "m_textMyScore: on \"1,500\"", "m_textFriendName: on \"Ara\"",
			"m_textFriendRank: on \"4\"", "m_textFriendScore: on \"1,000\"", "m_shareRewardPanel: on", "m_textshareRewardValue: on \"+100\"" })
		{
			Assert.Contains(shown, screen);
		}

		rankingUp.OnClickShare();
		EngineHost.RunSeconds(1f);
		Assert.StartsWith("feed 100000000000002 ", FB.Posted.Single());
		Assert.Equal(gold + 100, ClientDataManager.Instance.Gold);
		Assert.Contains("m_disableShareButton: on", TestHost.ScreenText());

		rankingUp.Close();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kMain, 5f));
	}

	[Fact]
	public void TheNextFriendBelowIsPassedAFriendsLastStageIsBeatenAndTheShareRewardComesOnceADay()
	{
		signIn(TestHost.NewSaveFolder());
		clear(1, 1500).OnClickShare();
		EngineHost.RunSeconds(1f);
		int gold = ClientDataManager.Instance.Gold;

		// Stage 2: Sora 3000, me 2500, Joon 2000; Ara's last stage was 1, as mine.
		UIRankingUp rankingUp = clear(2, 2500);
		Assert.Contains("m_textFriendName: on \"Joon\"", TestHost.ScreenText());
		Assert.Contains("m_shareRewardPanel: off", TestHost.ScreenText());
		rankingUp.OnClickShare();
		EngineHost.RunSeconds(1f);
		Assert.Equal(2, FB.Posted.Count);
		Assert.Equal(gold, ClientDataManager.Instance.Gold);

		rankingUp.Close();
		Assert.Contains("m_BeatLevelPanelGo: on", TestHost.ScreenText());
		Assert.Contains("m_textBeatLevelFriendName: on \"Ara\"", TestHost.ScreenText());

		// The next day the share counts again.
		ClientDataManager.Instance.ShareLastCheck = BPCore.Data.TimeUtility.ServerBaseUtcNow.AddDays(-1);
		ClientDataManager.Instance.UpdateShareCount();
		Assert.Equal(0, ClientDataManager.Instance.ShareCount);
	}

	[Fact]
	public void TheBeatLevelPanelSetsUpWithoutAFriendAndItsShareNamesTheBeatenFriend()
	{
		signIn(TestHost.NewSaveFolder());
		UIRankingUp rankingUp = UIManager.Instance.GetUI<UIRankingUp>(UIType.kRankingUp);
		rankingUp.SetBeatLevelInfo(2, null);
		Assert.Contains(rankingUp.GetComponentsInChildren<Text>(true), t => t.text == TestHost.Text("ui.me"));

		// Stage 2 below Joon and Sora, but past Ara, whose last stage was 1 as mine; Continue leaves the first rank-up.
		clear(1, 1500);
		clear(2, 1500).Close();
		rankingUp.OnClickShare();
		Assert.Equal("feed 100000000000002 " + TestHost.Text("common.game.title") + " " + string.Format(TestHost.Text("common.facebook.beatlevel"), 2, "Ara"), FB.Posted.Last());
	}

	[Fact]
	public void TheMainScreensFacebookButtonLinksAndLogsInAgainWithTheFriendsThenInvites()
	{
		TestHost.EnterMainScene();
		TestHost.Live<UIMainState>().OnClickFacebookButton();
		Assert.True(EngineHost.RunUntil(() => TestHost.Live<UILogin>() != null && ClientDataManager.Instance.ClientCashingData.FriendsInfoDict.Count == 3, 10f));
		Assert.Equal(ClientDataManager.Instance.UserUID, linkedUid());

		TestHost.Live<UILogin>().OnClickLogin();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kMain, 10f));
		TestHost.Live<UIMainState>().OnClickFacebookButton();
		Assert.Equal("invite https://links.example/ios", FB.Posted.Single());
	}

	[Fact]
	public void AnIdLinkedElsewhereLoadsThatAccountOnANewDeviceOrIsTakenOverAndTheOldAccountIsSignedOut()
	{
		string first = TestHost.NewSaveFolder();
		signIn(first);
		string firstUid = linkedUid();

		// A device's first run with no progress loads the linked account without asking.
		signIn(TestHost.NewSaveFolder());
		Assert.Equal(firstUid, ClientDataManager.Instance.UserUID);

		// A later run asks; Overwrite takes the id over.
		string other = TestHost.NewSaveFolder();
		TestHost.BootAndLogin(other);
		signIn(other);
		Assert.Contains("m_textOk: on \"" + TestHost.Text("message.1.button.1") + "\"", TestHost.ScreenText());
		TestHost.Live<UIMessagePopUp>().OnClickOk();
		EngineHost.RunSeconds(2f);
		Assert.NotEqual(firstUid, linkedUid());
		Assert.Equal(linkedUid(), ClientDataManager.Instance.UserUID);

		// The first account, no longer linked, signs the device out at its next login.
		TestHost.BootAndLogin(first);
		Assert.False(SPASSNSManager.Instance.IsLogin);
		Assert.True(BPNetworkManager.Instance.IsGuestFacebookLogin);
	}

	[Fact]
	public void TheSavedDataPopupsXSignsOutAndLeavesTheLinkWhereItWas()
	{
		signIn(TestHost.NewSaveFolder());
		string firstUid = linkedUid();
		string other = TestHost.NewSaveFolder();
		TestHost.BootAndLogin(other);
		signIn(other);
		TestHost.Live<UIMessagePopUp>().OnClickX();
		EngineHost.RunSeconds(2f);
		Assert.False(SPASSNSManager.Instance.IsLogin);
		Assert.Equal(firstUid, linkedUid());
	}
}
