// Stands in for the Google Mobile Ads plug-in (MobileAds, AdRequest, RewardBasedVideoAd):
// a rewarded video takes LoadSeconds of simulated time to load, and Show plays it through:
// opening, started, rewarded, closed. Loads and shows are logged.
using System;
using UnityEngine;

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

		public const float LoadSeconds = 2f;

		bool m_loaded, m_loading, m_hooked;
		float m_readyTime;
		public string AdUnitId { get; private set; }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		/// <summary>The ad arrives LoadSeconds later (a frame checks); a load already under way goes on
		/// (within LoadSeconds also after the host restarted the clock).</summary>
		public void LoadAd(AdRequest request, string adUnitId)
		{
			AdUnitId = adUnitId;
			if (m_loaded) return;
			m_readyTime = m_loading ? Mathf.Min(m_readyTime, Time.unscaledTime + LoadSeconds) : Time.unscaledTime + LoadSeconds;
			m_loading = true;
			if (!m_hooked) { m_hooked = true; Engine.s_frameHooks.Add(Update); }
		}

		void Update()
		{
			if (!m_loading || Time.unscaledTime < m_readyTime) return;
			m_loading = false;
			m_loaded = true;
			Debug.Log("[AdMob] rewarded video loaded");
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return m_loaded; }

		public void Show()
		{
			if (!m_loaded) return;
			m_loaded = false;
			Debug.Log("[AdMob] rewarded video shown to the end");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
