/*
 * Downloads the server-side notice popup list and shows the popups that apply to the current
 * player, one at a time, highest priority first. LoadEventPopupData must finish before
 * displayNoticePopups can find anything; with no data, the display loop shows nothing and sets
 * IsNoEvent. A popup is eligible while server time is inside its start and end window, the
 * player's stage progress is high enough, its resource name is set, and its per-user hide-until
 * time in PlayerPrefs has passed. Weekend and attendance popups add rules of their own. Each shown
 * popup can store a hide-until time of the next server midnight through the callback handed to the
 * UI.
 */
using PelbeLor.Library;
using System;
using System.IO;
using System.Xml;
using BPCore.Logic;
using BPCore.Data;
using System.Collections;
using System.Collections.Generic;
using BPProtocol;
using UnityEngine;

/// <summary>
/// 서버에 세팅되어 있는 공지사항 팝업 매니저
/// </summary>
public class EventPopupManager : TMonoSingleton<EventPopupManager>
{
	public bool IsShowEvent;
	public bool IsNoEvent;

	private bool m_IsStopNoticePopup = false;

	public const string kFileNameIOS = "eventpopupdata_ios.xml";
	public const string kFileNameAOS = "eventpopupdata_aos.xml";
	public const string kFileNameTAPTAPAOS = "eventpopupdata_taptap.xml";
	const string m_kWeekendBannerKey = "WeekendBannerKey";

	public EventPopupDataWebStorage EventPopupDataWebStorage;

	public EventPopupManager()
	{
	}

	public override void Destroy()
	{
	}

	public override void Initialize()
	{
	}

	public IEnumerator LoadEventPopupData()
	{
		string url = NetworkConfig.EventPopUp;
		// The random query parameter gives each request a different URL. A failed request returns
		// without touching the existing storage.
		WWW www = new WWW(url + "?p=" + UnityEngine.Random.Range(1, 100000000));

		yield return www;

		if (www.error != null)
		{
			www.Dispose();
			yield break;
		}

        XmlReaderSettings settings = new XmlReaderSettings();
        // DTDs are allowed, but with a null resolver no external resources are fetched.
        settings.ProhibitDtd = false;
        settings.XmlResolver = null;
        
        EventPopupDataWebStorage = new EventPopupDataWebStorage(new PList(XmlReader.Create(new StringReader(www.text.Trim()), settings)));
		www.Dispose();
	}

	public IEnumerator displayNoticePopups()
	{
		IsShowEvent = true;

		UIEventPopup eventPopup = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kEventPopup) as UIEventPopup;

		// The list is built once, before any popup opens, so eligibility stays fixed for the whole
		// run.
		List<EventPopupData> showingPopupList = getShowingPopupDataList();

		IsNoEvent = showingPopupList.Count <= 0;

		//UI 오픈, 닫기
		for (int index = 0; index < showingPopupList.Count; index++)
		{
			TMonoSingleton<UIManager>.Instance.Open(UIType.kEventPopup);
			eventPopup.SetPopupData(showingPopupList[index], setPopupNewAvailableTime);

			// Waits frame by frame until the user closes the popup before opening the next one.
			while (TMonoSingleton<UIManager>.Instance.IsPopupOpened() == true)
			{
				yield return null;
			}

			// SeStopNoticePopup ends the sequence after the current popup closes. The flag is
			// cleared so the next run starts fresh.
			if (m_IsStopNoticePopup == true)
			{
				m_IsStopNoticePopup = false;
				yield break;
			}
        }
    }

    /// <summary>
    /// 현재 띄워보여야할 창들을 가지고옴
    /// </summary>
    List<EventPopupData> getShowingPopupDataList()
	{
		List<EventPopupData> showingPopupDataList = new List<EventPopupData>();
		if (EventPopupDataWebStorage == null)
		{
			return showingPopupDataList;
		}

		Dictionary<int, EventPopupData> dataDict = EventPopupDataWebStorage.EventPopupDataDict;
		foreach (EventPopupData data in dataDict.Values)
		{
			if ((TimeUtility.ServerBaseUtcNow >= data.start_time)
				&& (TimeUtility.ServerBaseUtcNow < data.end_time)
				&& (isEventPopupAvailabled(data) == true))
			{
				showingPopupDataList.Add(data);
			}
		}

		// Sorts by priority, highest first.
		showingPopupDataList.Sort((EventPopupData x1, EventPopupData x2) => { return x2.priority.CompareTo(x1.priority); });

		return showingPopupDataList;
	}

	void setPopupNewAvailableTime(EventPopupData data)
	{
		DateTime nextMidnight = TimeUtility.ServerBaseUtcNow;
		// Adds the hours left in the day: at 15:30 it adds 8.5 hours, landing on 00:00 of the next
		// day.
		nextMidnight = nextMidnight.AddHours(24 - nextMidnight.TimeOfDay.TotalHours);

		// The key pairs the popup resource with the user, so hiding one popup for one user leaves
		// the others alone. getEventPopupAvailableTime reads the same key.
		string key = string.Format("hudeventpopup_{0}_{1}", data.resource, ClientDataManager.Instance.UserUID);
		PlayerPrefs.SetString(key, TimeUtility.GetUnixTimestamp(nextMidnight).ToString());
	}

	/// <summary>
	/// 얘를 여는 데이터(이벤트)가 유효한지 여부
	/// </summary>
	bool isEventPopupAvailabled(EventPopupData data)
	{
		// Hidden while the next playable stage is below the popup's level: with 9 stages cleared,
		// a level 10 popup shows but a level 11 popup does not.
		if (ClientDataManager.Instance.LastClearedStage + 1 < data.level)
		{
			return false;
		}

		if (string.IsNullOrEmpty(data.resource) == true)
		{
			return false;
		}

		if (data.type == EventPopupType.Weekend)
		{
			int weekendPopupUpdateSeasonID = PlayerPrefs.GetInt(m_kWeekendBannerKey, 0);
			WeekendMapData weekendMapData = TMonoSingleton<WeekendStageManager>.Instance.WeekendMapData;

			// 오픈된 맵이 없다면..
			if (weekendMapData == null)
			{
				return false;
			}

			// 이미 이전에 나왔었다면.
			if (weekendPopupUpdateSeasonID >= weekendMapData.SeasonID)
			{
				return false;
			}
			else
			{
				// The season ID is recorded here, during the check, so each weekend season's popup
				// passes this test at most once per device.
				PlayerPrefs.SetInt(m_kWeekendBannerKey, weekendMapData.SeasonID);
				PlayerPrefs.Save();
			}
		}
		else if (data.type == EventPopupType.Attendance)
		{
            // Any attendance entry other than new-user welfare hides the popup.
            var info = ClientDataManager.Instance.AttendanceList.Find(x => x.AttendanceID != (int)ATTENDANCE_TYPE.AT_NEW_USER_WELFARE);
			if (info != null)
				return false;

            info =
				ClientDataManager.Instance.AttendanceList.Find(
					(AttendanceInfo x) => x.AttendanceID == (int)ATTENDANCE_TYPE.AT_NEW_USER_WELFARE);

			// Past the first welfare day the popup is hidden.
			if (info != null && info.Day > 1)
				return false;

			// A player with no welfare entry is hidden when the event began after the player's
			// join date.
			if (info == null && data.start_time > ClientDataManager.Instance.JoinDate)
				return false;
		}

		return (TimeUtility.ServerBaseUtcNow > getEventPopupAvailableTime(data));
	}

	DateTime getEventPopupAvailableTime(EventPopupData data)
	{
		string key = string.Format("hudeventpopup_{0}_{1}", data.resource, ClientDataManager.Instance.UserUID);
		string availableTimeString = PlayerPrefs.GetString(key, string.Empty);

		long availableTime;
		if (string.IsNullOrEmpty(availableTimeString) == false && long.TryParse(availableTimeString, out availableTime) == true)
		{
			return TimeUtility.GetTimeFromTimestamp(availableTime);
		}

		// When no time is stored, or it cannot be parsed, this returns two days ago, which makes
		// the popup available at once.
		return TimeUtility.ServerBaseUtcNow.AddDays(-2);
	}

	public void SeStopNoticePopup()
	{
		m_IsStopNoticePopup = true;
	}

}
