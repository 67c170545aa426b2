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

	private static string text(Component ui, string path)
	{
		return ui.transform.Find(path).GetComponent<TMPro.TextMeshProUGUI>().text;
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
		Assert.Equal("Joon", info.transform.Find("FriendInfoPanel/FriendName").GetComponent<Text>().text);
		Assert.Equal("Lv.2", text(info, "FriendInfoPanel/LevelText"));
		Assert.Equal("0", text(info, "FriendInfoPanel/StarText"));
		BPCore.Logic.CharacterData character = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(joon.CharacterInfos[0].DataID);
		Assert.Equal(TestHost.Text(character.name), text(info, "FriendCharacterPanel/CharacterName"));
		Assert.Equal(1, info.transform.Find("FriendCharacterPanel/CharacterPivot").childCount);

		info.OnClickSendHeart();
		EngineHost.RunSeconds(1f);
		Assert.Equal(new[] { request("100000000000003", "sendheart") }, FB.Posted);
		Assert.Equal(joon.UID, ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Single().UID);
		Assert.False(info.gameObject.activeSelf);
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
}
