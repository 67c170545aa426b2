/*
 * Exercises the game's platform services (rewarded ads, local reminders, push and analytics setup,
 * achievements and the resource cache) plus two UI library components and animator state
 * behaviours. Most tests boot only as far as the login scene, where no server answers. Results are
 * read from static members on the platform classes, such as RewardBasedVideoAd.Instance,
 * LocalNotification.Pending, OneSignal.Tags, FirebaseAnalytics.LoggedEvents and
 * Social.ReportedProgress. EngineHost.SetPaused stands for the app leaving and returning to the
 * foreground. The static payout counter and the ad event handlers outlive a test, so tests reset
 * the counter and remove their handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BPCore.Data;
using BPProtocol;
using GoogleMobileAds.Api;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The platform services the game reaches through stand-ins, and the library parts.
/// </summary>
public class ServicesTests
{
	/// <summary>
	/// Boots up to the login scene, where the login managers are made (no server answers here).
	/// </summary>
	private static void bootToLogin()
	{
		TestHost.Start(PlayerHost.BootScene);
		// Fails the test if the login scene is not current within ten seconds.
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.CurrentScene == SceneType.kLogin, 10f));
	}

	/// <summary>
	/// A static field, shared by every test, that counts how many times the ad callback paid out;
	/// it is reset before each use.
	/// </summary>
	private static int m_paid;

	private static void showAd()
	{
		// Each payout from the ad callback adds one.
		ADManager.Instance.ShowRewardBasedVideoAd("Test", () => m_paid++);
	}

	[Fact]
	public void ARewardedVideoPaysAfterItClosesAndTheNextTellsItIsNotReady()
	{
		bootToLogin();
		// Ads stay off until adEnable is given a country list.
		Assert.False(ClientDataManager.Instance.IsAdEnable());
		ClientDataManager.Instance.adEnable = "KR,JP";
		// Waits one load period for the first video to become ready.
		Assert.True(EngineHost.RunUntil(() => ClientDataManager.Instance.IsAdEnable(), RewardBasedVideoAd.LoadSeconds));

		m_paid = 0;
		int paidWhenRewarded = -1;
		// Records the payout count at the moment the reward event fires, to prove the event comes
		// before the payout callback.
		EventHandler<Reward> onRewarded = (sender, reward) => paidWhenRewarded = m_paid;
		RewardBasedVideoAd.Instance.OnAdRewarded += onRewarded;
		showAd();
		// The handler is removed right away because the ad instance is static and would keep it
		// for later tests.
		RewardBasedVideoAd.Instance.OnAdRewarded -= onRewarded;
		Assert.Equal(0, paidWhenRewarded);
		// The reward event saw 0, and the payout of 1 came after the ad closed.
		Assert.Equal(1, m_paid);

		// The next ad is still loading.
		Assert.False(ClientDataManager.Instance.IsAdEnable());
		// Showing an ad that is not ready pays nothing and shows the adnotready toast instead.
		showAd();
		Assert.Equal(1, m_paid);
		StringWriter screen = new StringWriter();
		PlayerHost.Screen(screen);
		Assert.Contains("toast: " + LogicDataManager.Instance.StringBagStorage.GetString("error.message.adnotready"), screen.ToString());

		// One second past LoadSeconds is enough for the next ad to finish loading.
		EngineHost.RunSeconds(RewardBasedVideoAd.LoadSeconds + 1);
		Assert.True(ClientDataManager.Instance.IsAdEnable());
		ApplicationMain.CountryCode = "US";
		// With country code US, which is not in the KR,JP list, IsAdEnable(true) reports false.
		Assert.False(ClientDataManager.Instance.IsAdEnable(true));
		// Clears the country list set by this test.
		ClientDataManager.Instance.adEnable = null;
	}

	[Fact]
	public void AnAdsRewardWaitsUntilTheGameIsBackInFront()
	{
		bootToLogin();
		m_paid = 0;
		// Pausing when the ad opens mimics the game going to the background while the video plays.
		EventHandler<EventArgs> onOpening = (sender, args) => EngineHost.SetPaused(true);
		RewardBasedVideoAd.Instance.OnAdOpening += onOpening;
		showAd();
		RewardBasedVideoAd.Instance.OnAdOpening -= onOpening;
		// No payout while the game is paused.
		Assert.Equal(0, m_paid);

		EngineHost.SetPaused(false);
		// Resuming is what releases the payout.
		Assert.Equal(1, m_paid);
	}

	/// <summary>
	/// On the main scene with push on: lives, attendances and gift box as given.
	/// </summary>
	private static void setUpReminders(int lives, DateTime rewardTaken, DateTime joined, TimeSpan giftBoxLeft)
	{
		bootToLogin();
		// Marks the main scene as current without loading it, so pausing schedules the main-scene
		// reminders.
		SceneManager.Instance.SetCurrentScene(SceneType.kMain);
		ClientDataManager data = ClientDataManager.Instance;
		DateTime now = TimeUtility.ServerBaseUtcNow;
		data.SetPush(true);
		// Lives start refreshing from now, so a missing life is due a fixed time after this.
		data.LifeInfo = new RefreshableInfo { Value = lives, LastRefreshTime = now };
		data.JoinDate = joined;
		data.AttendanceList = new List<AttendanceInfo>
		{
			new AttendanceInfo { AttendanceID = (int)ATTENDANCE_TYPE.AT_NORMAL, RewardLastcheck = rewardTaken },
			new AttendanceInfo { AttendanceID = (int)ATTENDANCE_TYPE.AT_NEW_USER_WELFARE, RewardLastcheck = rewardTaken },
		};
		// The gift box expires giftBoxLeft after now.
		data.GiftBox = new GiftBoxInfo { ExpiredTime = now + giftBoxLeft };
	}

	[Fact]
	public void PausingSchedulesTheRemindersAndResumingCancelsThem()
	{
		setUpReminders(3, TimeUtility.ServerBaseUtcNow, TimeUtility.ServerBaseUtcNow, TimeSpan.FromHours(2));
		DateTime now = TimeUtility.ServerBaseUtcNow;
		// Seconds from now to the next day's hour-0 reset: the last hour-0 reset plus one day,
		// minus now.
		int untilReset = (int)(TimeUtility.CalculateLastHourResetTime(now, 0).AddDays(1) - now).TotalSeconds;

		EngineHost.SetPaused(true);
		// Two lives to go, 30 minutes each; the gift box half an hour before it expires.
		Assert.Equal(new long[] { 1004, 3600, 1005, untilReset, 1006, untilReset, 1007, 5400 },
			LocalNotification.Pending.SelectMany(n => new[] { n.Id, n.DelaySeconds }));
		// The first reminder, 1004, is the lives reminder.
		Assert.Equal("Your hearts are full. Come and play!", LocalNotification.Pending[0].Message);

		EngineHost.SetPaused(false);
		// Resuming cancels every pending reminder.
		Assert.Empty(LocalNotification.Pending);
	}

	[Fact]
	public void NoReminderIsScheduledForWhatIsNotDue()
	{
		// Lives full, today's attendance not taken by an old user, the gift box's last half hour.
		setUpReminders(5, DateTime.MinValue, DateTime.MinValue, TimeSpan.FromMinutes(20));
		EngineHost.SetPaused(true);
		// None is pending, because 20 minutes is already inside the last half hour of the gift
		// box.
		Assert.Empty(LocalNotification.Pending);
	}

	[Fact]
	public void TheBootStartsPushAndAnalyticsAndKeepsTheReferrer()
	{
		// The recorded tags and events are cleared first so that only this boot's records are
		// checked.
		OneSignal.Tags.Clear();
		lock (Firebase.Analytics.FirebaseAnalytics.LoggedEvents) Firebase.Analytics.FirebaseAnalytics.LoggedEvents.Clear();
		bootToLogin();
		Assert.Equal("1.0.0", OneSignal.Tags["client_version"]);
		Assert.Equal(OneSignal.OSInFocusDisplayOption.Notification, OneSignal.inFocusDisplayType);
		// The event list is read under its lock, and the login event must appear within one
		// second.
		Assert.True(EngineHost.RunUntil(() => { lock (Firebase.Analytics.FirebaseAnalytics.LoggedEvents) return Firebase.Analytics.FirebaseAnalytics.LoggedEvents.Contains("login"); }, 1f));
		// The install referrer is saved in PlayerPrefs under ReferrerKey.
		Assert.Equal("utm_source=organic", PlayerPrefs.GetString(SpasInstallTracker.ReferrerKey));
	}

	[Fact]
	public void AchievementsFollowTheServerAndTellTheirCompletion()
	{
		bootToLogin();
		AchievementManager achievements = AchievementManager.Instance;
		achievements.CreateAchievement(1, 9, false);
		// Progress 10 completes achievement 1, posts a notice and reports 100 percent for its
		// platform id.
		achievements.UpdateProgress(1, 10, false);
		Assert.Equal("Achievement complete!: " + achievements.AchievementItemDataDict[1].GetDescriptionString(), NoticeManager.Instance.CurrentNotice);
		Assert.Equal(100d, Social.ReportedProgress["achievement_clear_10_stages"]);

		// The reward taken: the next tier comes.
		achievements.ClearAchievement(1);
		achievements.CreateAchievement(2, 10, false);
		Assert.True(achievements.AchievementItemDataDict[1].IsAlreadyCleared);
		Assert.Equal(new[] { 1, 2 }, achievements.AchievementItemDataList.Select(x => x.AchievementData.ID));
	}

	[Fact]
	public void ASceneChangeDropsTheCachedResourcesTheNextSceneDidNotLoad()
	{
		bootToLogin();
		ResourceManager resources = ResourceManager.Instance;
		GameObject map = resources.Load<GameObject>("Prefabs/StageMap/StageMap");
		// A second Load of the same path returns the cached object.
		Assert.Same(map, resources.Load<GameObject>("Prefabs/StageMap/StageMap"));
		ResourceRequest request = resources.LoadAsync("Prefabs/UI/UIWorldMapItem");
		// A second LoadAsync of the same path returns the request already running.
		Assert.Same(request, resources.LoadAsync("Prefabs/UI/UIWorldMapItem"));
		// One engine step completes the async load.
		EngineHost.Step();
		Assert.True(resources.IsLoaded("Prefabs/UI/UIWorldMapItem"));

		// The main scene loads another; back to the login scene, what it loaded stays.
		SceneManager.Instance.SetCurrentScene(SceneType.kMain);
		resources.Load<GameObject>("Prefabs/StageMap/PresentKey");
		// Returning to the login scene keeps what that scene loaded synchronously, drops what the
		// main scene added and also drops the async-loaded item.
		SceneManager.Instance.ChangeScene(SceneType.kLogin);
		Assert.True(resources.IsLoaded("Prefabs/StageMap/StageMap"));
		Assert.False(resources.IsLoaded("Prefabs/StageMap/PresentKey"));
		Assert.False(resources.IsLoaded("Prefabs/UI/UIWorldMapItem"));
	}

	[Fact]
	public void ASpriteNumberLaysItsDigitsOutFromTheAlignedEdge()
	{
		TestHost.Start(PlayerHost.BootScene);
		GameObject panel = new GameObject("Number");
		((RectTransform)panel.transform).sizeDelta = new Vector2(100, 20);
		for (int i = 0; i < 4; ++i)
		{
			new GameObject("Digit" + i, typeof(Image)).transform.SetParent(panel.transform, false);
		}
		UISpriteNumber number = panel.AddComponent<UISpriteNumber>();
		// Three digit slots use the first three children, and the fourth child holds the minus
		// sign.
		number.m_digitCount = 3;
		// Digit d is 10 + d wide at the panel's height; the minus 10.
		number.m_numberSprites = Enumerable.Range(0, 10).Select(d => Sprite.Create(new Texture2D(10 + d, 20), new Rect(0, 0, 10 + d, 20), new Vector2(1, 0), 100)).ToList();
		number.m_minusSprite = Sprite.Create(new Texture2D(10, 20), new Rect(0, 0, 10, 20), new Vector2(1, 0), 100);
		Func<float[]> layout = () => Enumerable.Range(0, 4).Select(i => panel.transform.GetChild(i))
			.Select(t => t.gameObject.activeSelf ? ((RectTransform)t).anchoredPosition.x : float.NaN).ToArray();

		number.m_alignment = UISpriteNumber.Alignment.Right;
		number.SetNumber(-345);
		// Right alignment puts the 5 at 0, then steps by the neighbour's width: 0 minus 15 gives
		// -15 for the 4, minus 14 gives -29 for the 3, and minus 13 gives -42 for the minus; child
		// 0 shows digit 3.
		Assert.Equal(new[] { -29f, -15f, 0f, -42f }, layout());
		Assert.Same(number.m_numberSprites[3], panel.transform.GetChild(0).GetComponent<Image>().sprite);

		number.m_alignment = UISpriteNumber.Alignment.Center;
		number.SetNumber(345);
		// Positive numbers hide the minus child, shown here as NaN; the 4 and 5 sit 14 and 15 past
		// their left neighbours.
		Assert.Equal(new[] { -7f, 7f, 22f, float.NaN }, layout());

		number.m_alignment = UISpriteNumber.Alignment.Left;
		number.SetNumber(-45);
		// Left alignment starts the minus at 0, then the 4 at 10 (the minus width) and the 5 at 24
		// (10 plus 14); the unused third digit is hidden.
		Assert.Equal(new[] { 10f, 24f, float.NaN, 0f }, layout());
	}

	[Fact]
	public void StateBehavioursActWhenTheirStateIsEntered()
	{
		TestHost.Start(PlayerHost.BootScene);
		Animator animator = new GameObject("Popup").AddComponent<Animator>();
		animator.AddStateMachineBehaviour<PopUpDsiableState>("Closed");
		RandomValueGeneratorForStateMachine random = animator.AddStateMachineBehaviour<RandomValueGeneratorForStateMachine>("Idle");
		random.TargetState = "Idle";
		random.TargetParameter = "IdleType";
		random.m_maxRandomValueNotIncluded = 3;
		// -1 lies outside the generated range, so the next assertion proves that entering Idle
		// wrote the value.
		animator.SetInteger(Animator.StringToHash("IdleType"), -1);

		animator.Play("Idle");
		// The upper bound is excluded, so a value of 3 gives 0 to 2.
		Assert.InRange(animator.GetInteger(Animator.StringToHash("IdleType")), 0, 2);
		Assert.True(animator.gameObject.activeSelf);
		animator.Play("Closed");
		// Entering Closed deactivates the popup's GameObject.
		Assert.False(animator.gameObject.activeSelf);
	}
}
