// Stands in for the Google Mobile Ads plug-in (MobileAds, AdRequest, RewardBasedVideoAd):
// a rewarded video loads at once, and Show plays it through: opening, started, rewarded, closed.
using System;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static string AppId { get; private set; }
		public static void Initialize(string appId) { AppId = appId; }
		public static void SetiOSAppPauseOnBackground(bool pause) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd s_instance = new RewardBasedVideoAd();
		public static RewardBasedVideoAd Instance { get { return s_instance; } }

		bool m_loaded;
		public string AdUnitId { get; private set; }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			AdUnitId = adUnitId;
			m_loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return m_loaded; }

		public void Show()
		{
			if (!m_loaded) return;
			m_loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
