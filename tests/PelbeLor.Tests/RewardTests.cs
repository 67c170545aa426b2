/*
 * Drives the reward screens through the same click handlers the UI calls, then checks gold, cash,
 * lives and on-screen text. xUnit builds a new instance per test, so each test gets its own server
 * on a fresh save folder, and Dispose stops it afterwards. Each test first enters the main scene
 * or boots and logs in. It then opens a screen through UIMainState or UIManager.Instance.Open and
 * advances the engine with the EngineHost run helpers. Results are read from TestHost.ScreenText,
 * a dump of widget names, on/off state and quoted text.
 */
extern alias gameserver;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BPCore.Data;
using BPProtocol;
using UnityEngine;
using Xunit;
using GameServer = gameserver::PelbeLor.GameServer.GameServer;

/// <summary>
/// The daily wheel, the reward lists, the special reward popup, the rating popup and the gacha
/// odds, opened as the game opens them, against the stand-in server.
/// </summary>
public class RewardTests : IDisposable
{
	/// <summary>
	/// Runs once per test because xUnit builds one class instance per test, so no saved state
	/// reaches the next test.
	/// </summary>
	private readonly GameServer m_server = TestHost.StartServer(Path.Combine(TestHost.NewSaveFolder(), "server.json"));

	public void Dispose()
	{
		// xUnit calls this after each test, so the server started for the test is shut down before
		// the next one starts its own.
		m_server.Stop();
	}

	/// <summary>
	/// Every balance, slot list and timer the tests assert on is read through this singleton.
	/// </summary>
	private static ClientDataManager data
	{
		get { return ClientDataManager.Instance; }
	}

	private static UIDailyReward openWheel()
	{
		// The wheel can wait for a server reply before it appears, so the helper polls for up to
		// ten seconds and fails the test if the popup never shows.
		TestHost.Live<UIMainState>().OnClickDailyReward();
		Assert.True(EngineHost.RunUntil(() => TestHost.Live<UIDailyReward>() != null, 10f));
		return TestHost.Live<UIDailyReward>();
	}

	/// <summary>
	/// Spins and checks that the slot the wheel names was given on top of the price paid.
	/// </summary>
	private static void spin(Action tap, int price)
	{
		// Balances are taken before the tap so that only the change made by this one spin is
		// checked.
		int gold = data.Gold, cash = data.Cash, life = data.LifeInfo.Value;
		tap();
		// Eight seconds of engine time let the spin and its reply finish before the screen is
		// read.
		EngineHost.RunSeconds(8f);
		string screen = TestHost.ScreenText();
		// Finds the won slot by rebuilding the result message for every slot, filling in the
		// localized reward name and the amount, and matching it against the m_textReward line;
		// First throws and fails the test if no slot matches.
		RewardInfo won = data.DailyRewardInfo.First(r => screen.Contains("m_textReward: on \"" + string.Format(TestHost.Text("main.ui.dailyreward.resultmessage"),
			TestHost.Text(r.RewardType == RewardType.kGold ? "reward.gold" : r.RewardType == RewardType.kCash ? "reward.cash" : "reward.life"), r.Amount) + "\""));
		// Only the won reward type grows, and cash also drops by the price; for example, cash 50,
		// price 10 and a won 5 cash slot must end at 45.
		Assert.Equal(gold + (won.RewardType == RewardType.kGold ? won.Amount : 0), data.Gold);
		Assert.Equal(cash - price + (won.RewardType == RewardType.kCash ? won.Amount : 0), data.Cash);
		Assert.Equal(life + (won.RewardType == RewardType.kLife ? won.Amount : 0), data.LifeInfo.Value);
		Assert.Contains("m_textCash: on \"" + data.Cash + "\"", screen);
		// Dismisses the result so the caller can spin again.
		TestHost.Live<UIDailyReward>().OnClickOk();
	}

	[Fact]
	public void TheWheelAsksTheServerForSlotsOnlyWhenTheyAreMissingOrExpired()
	{
		TestHost.EnterMainScene();
		// A freshly entered main scene has no slots yet, so the first open must ask the server.
		Assert.True(data.NeedDailyRewardRefresh());
		openWheel().Close();
		// Two frames let the close finish before the wheel is clicked again.
		EngineHost.RunFrames(2);

		// Fresh slots: the wheel opens at once, without a request.
		TestHost.Live<UIMainState>().OnClickDailyReward();
		// No frames run between the click and this check, so with unexpired slots the wheel has to
		// open at once from the cached list.
		Assert.NotNull(TestHost.Live<UIDailyReward>());
		TestHost.Live<UIDailyReward>().Close();
		EngineHost.RunFrames(2);

		// Moving the expiry one second into the past makes the cached slots count as stale.
		data.DailyRewardExpireTime = TimeUtility.ServerBaseUtcNow.AddSeconds(-1);
		TestHost.Live<UIMainState>().OnClickDailyReward();
		// With stale slots the click waits for the server, so right after it no wheel exists yet.
		Assert.Null(TestHost.Live<UIDailyReward>());
		openWheel();
		// The refresh answer sets an expiry in the future.
		Assert.True(data.DailyRewardExpireTime > TimeUtility.ServerBaseUtcNow);
	}

	[Fact]
	public void TheWheelShowsEightSlotsTheFreeSpinGivesItsSlotThenASpinCostsCashTooLittleOpensTheShopAndAnAdSpinIsAnAdClaim()
	{
		TestHost.EnterMainScene();
		UIDailyReward wheel = openWheel();
		Assert.Equal(8, data.DailyRewardInfo.Count);
		string screen = TestHost.ScreenText();
		// Index 7 is the eighth and last slot.
		Assert.Contains("m_dailyRewardItems[7]: on", screen);
		Assert.Contains("m_textButtonStart: on \"" + TestHost.Text("main.ui.dailyreward.freespin") + "\"", screen);
		// The first spin is free, so the price passed is 0.
		spin(wheel.OnClickStart, 0);
		Assert.False(data.IsDailyRewardFree());
		int price = LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPrice;
		Assert.Contains("m_textButtonStart: on \"" + price + "\"", TestHost.ScreenText());
		// Once the free spin is used, each spin costs DailyRewardRefreshPrice in cash.
		spin(wheel.OnClickStart, price);

		// One cash short of the price, so the spin is refused.
		data.Cash = price - 1;
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured so that the log shows which screen was asked for and which
		// requests were sent; it is restored once the eight seconds have run.
		Console.SetOut(log);
		wheel.OnClickStart();
		EngineHost.RunSeconds(8f);
		Console.SetOut(console);
		// The shop has no screen here, so this log line is the proof that the shop was asked for.
		Assert.Contains("no screen for kShopPopup", log.ToString());
		Assert.DoesNotContain("kDailyRewardClaimRequest", log.ToString());
		Assert.Equal(price - 1, data.Cash);

		// Kept so the test can show that an ad spin leaves the last claim time alone.
		DateTime claimed = data.LastDailyRewardClaimTime;
		Assert.True(data.CanRequestAD(ADType.kDailyReward));
		// An ad spin costs nothing.
		spin(wheel.OnClickAD, 0);
		Assert.Equal(claimed, data.LastDailyRewardClaimTime);
		// The Ads list in the server's state file is no longer empty, so the claim reached the
		// server as an ad claim.
		Assert.DoesNotContain("\"Ads\": []", File.ReadAllText(m_server.StateFile));
	}

	[Fact]
	public void TheBonusStagesTiersShowBesideTheStagePopupAndTheReceivedListHasARowPerReward()
	{
		TestHost.EnterMainScene();
		// Bonus stage 1 cleared with two stars' score; its stage popup opens the tiers beside it.
		data.StageClearInfos.Add(new StageClearInfo { PlayType = PlayType.kBonus, Stage = 1, Score = BonusStageManager.Instance.GetStageSpec(1).Star2Score });
		StageManager.Instance.SetCurrentStageNum(PlayType.kBonus, 1);
		((UIReward)UIManager.Instance.Open(UIType.kReward, 0f)).setRewardInfo(StageManager.Instance.CurrentStageNum, StageManager.Instance.CurrentStageType);
		// Carriage returns are removed so the expected text, written with \n, matches on any
		// platform.
		string screen = TestHost.ScreenText().Replace("\r", "");
		// The first tier, worth 100, is reached and shows its complete overlay.
		Assert.Contains("m_rewardItems[0]: on\n    m_icon: on\n    m_text: on \"100\"\n    m_completeOverlay: on", screen);
		Assert.Contains("m_text: on \"5\"\n    m_completeOverlay: on", screen);
		// A tier beyond two stars keeps its text and overlay off.
		Assert.Contains("m_text: off \"1\"\n    m_completeOverlay: off", screen);

		List<RewardInfo> received = new List<RewardInfo> { new RewardInfo { RewardType = RewardType.kGold, Amount = 100 }, new RewardInfo { RewardType = RewardType.kCash, Amount = 5 } };
		UIGetRewardPopup popup = (UIGetRewardPopup)UIManager.Instance.Open(UIType.kGetRewardPopup);
		popup.SetGetRewardInfo(received);
		Transform rows = popup.transform.Find("MarginLayoutTran/ItemLayoutTran");
		// Two rewards give two rows, and each row holds a UIGetRewardItem.
		Assert.Equal(2, rows.childCount);
		Assert.All(Enumerable.Range(0, 2), i => Assert.NotNull(rows.GetChild(i).GetComponent<UIGetRewardItem>()));
	}

	[Fact]
	public void TheCashChestOpensAndClosesThePresentBoxCountsDownAndOpensAndTheUnpaidPackageGivesNothing()
	{
		TestHost.EnterMainScene();
		// false opens the closed-chest state, with the cash progress shown as 10/100.
		TestHost.Live<UIMainState>().OnClickCachChest(false);
		string screen = TestHost.ScreenText();
		Assert.Contains("m_closeCashChest: on", screen);
		Assert.Contains("m_textCash: on \"10/100\"", screen);
		TestHost.Live<UISpecialRewardPopup>().OnClickClose();

		TestHost.Live<UIMainState>().OnClickCachChest(true);
		Assert.Contains("m_openCashChest: on", TestHost.ScreenText());
		Assert.True(UserManager.Instance.IsOpenFullCashChestPopup());
		int cash = data.Cash;
		// No purchase is completed here, so the buy must leave cash and the chest at their old
		// values and raise no message popup.
		TestHost.Live<UISpecialRewardPopup>().OnClickBuyCashChest();
		EngineHost.RunSeconds(1f);
		Assert.Equal(cash, data.Cash);
		Assert.Equal(10, data.CashChest);
		Assert.Null(TestHost.Live<UIMessagePopUp>());
		TestHost.Live<UISpecialRewardPopup>().OnClickClose();

		// A box found on stage 5 whose key lies on stage 8, as a stage clear hands it over.
		data.GiftBox = new GiftBoxInfo { GiftBoxStage = 5, KeyStage = 8, ExpiredTime = TimeUtility.ServerBaseUtcNow.AddHours(2) };
		TestHost.Live<UIMainState>().OnClickGiftBox();
		EngineHost.RunSeconds(2f);
		// After two seconds of engine time the countdown reads 01:59 and some seconds; the seconds
		// are not matched.
		Assert.Contains("m_textRemainTime: on \"01:59:", TestHost.ScreenText());
		TestHost.Live<UISpecialRewardPopup>().OnClickClose();

		int gold = data.Gold;
		data.GiftBoxReward = new RewardResultInfo { Gold = 300, Life = 1 };
		((UISpecialRewardPopup)UIManager.Instance.Open(UIType.kSpecialRewardPopup)).SetInfo(UISpecialRewardPopup.popupType.kOpenPresentBox);
		screen = TestHost.ScreenText();
		Assert.Contains("m_textItemValues[0]: on \"300\"", screen);
		Assert.Contains("m_textItemValues[1]: on \"1\"", screen);
		// The third value slot stays off.
		Assert.Contains("m_textItemValues[2]: off", screen);
		Assert.Equal(gold + 300, data.Gold);
		Assert.Null(data.GiftBoxReward);
	}

	[Fact]
	public void TheYellowLineThatTheOpenedPresentBoxHidesShowsAgainInTheNextState()
	{
		TestHost.EnterMainScene();
		data.GiftBoxReward = new RewardResultInfo { Gold = 300 };
		((UISpecialRewardPopup)UIManager.Instance.Open(UIType.kSpecialRewardPopup)).SetInfo(UISpecialRewardPopup.popupType.kOpenPresentBox);
		// The present box state hides the yellow line.
		Assert.Contains("m_textYellowDescription: off", TestHost.ScreenText());
		TestHost.Live<UISpecialRewardPopup>().OnClickClose();
		TestHost.Live<UIMainState>().OnClickCachChest(false);
		// The chest state must turn the yellow line back on with its own text.
		Assert.Contains("m_textYellowDescription: on \"" + TestHost.Text("jewelbox_ui_description_collectjewel") + "\"", TestHost.ScreenText());
	}

	[Fact]
	public void TheSpecialOfferIsDueOnceADayWhileALimitedPackageCanBeBought()
	{
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		// The first read on a new install is true, and the second read on the same day is false.
		Assert.True(SpecialOfferManager.Instance.IsShowSpecialOffer);
		Assert.False(SpecialOfferManager.Instance.IsShowSpecialOffer);

		// Deleting the stored day makes the offer due again, yet after BuyIAPCount(3) it stays
		// hidden.
		PlayerPrefs.DeleteKey("SpecialOfferDay");
		data.BuyIAPCount(3);
		Assert.False(SpecialOfferManager.Instance.IsShowSpecialOffer);
	}

	/// <summary>
	/// A start of the app on a day the rating was not asked: what the start reads of the rating.
	/// </summary>
	private static void startAnotherDay()
	{
		// Zeroing the stored day and then running the private LoadRatingDay through reflection
		// repeats what a new app start reads; GetMethod returns null if the method is not found,
		// and Invoke then throws.
		PlayerPrefs.SetInt("LastRatingDay", 0);
		typeof(ClientDataManager).GetMethod("LoadRatingDay", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(data, null);
	}

	[Fact]
	public void TheRatingPopupAsksOnceADayUntilRatedAndRatingOpensTheStorePage()
	{
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		startAnotherDay();
		Assert.True(UIManager.Instance.CheckRatingPopup());
		Assert.NotNull(TestHost.Live<UIRatingPopup>());
		// A second check on the same day does not ask again.
		Assert.False(UIManager.Instance.CheckRatingPopup());
		TestHost.Live<UIRatingPopup>().OnClickCancel();
		// Two frames let the cancelled popup close.
		EngineHost.RunFrames(2);
		Assert.Null(TestHost.Live<UIRatingPopup>());

		startAnotherDay();
		Assert.True(UIManager.Instance.CheckRatingPopup());
		TestHost.Live<UIRatingPopup>().OnClickOk();
		// OK opens StoreURL.
		Assert.Equal(UIManager.Instance.StoreURL, Application.LastOpenedURL);
		startAnotherDay();
		// Once the player has rated, a new day no longer asks.
		Assert.False(UIManager.Instance.CheckRatingPopup());
	}

	[Fact]
	public void ACombineListingACharacterTheUserHasNoneOfFindsNoMaterial()
	{
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		List<string> selected;
		// Character 1002 is passed as the only entry, and a new user owns none of it, so no
		// material is selected.
		Assert.False(data.GetSelectedCharacterUID(new List<BPCore.Logic.CharacterData> { LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict[1002] }, out selected));
	}

	[Fact]
	public void TheGachaOddsPanelShowsTheOddsOfTheStockOnSale()
	{
		TestHost.EnterMainScene();
		TestHost.Live<UIMainState>().OnClickCharacterGacha();
		TestHost.Live<UICharacterGachaPopup>().OnClickProb();
		string screen = TestHost.ScreenText();
		// The S, A and C grade odds must show as percentages.
		Assert.Contains("m_textSGrade: on \"20%\"", screen);
		Assert.Contains("m_textAGrade: on \"40%\"", screen);
		Assert.Contains("m_textCGrade: on \"20%\"", screen);
	}
}
