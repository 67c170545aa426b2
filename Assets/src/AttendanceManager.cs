using System;
using System.Collections;
using System.Collections.Generic;
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// Attendance: a reward a day, days 1 to 7 over and over. The new-user attendance runs for the
/// user's first week, the normal one always, an event one while the server keeps it.
/// </summary>
public class AttendanceManager : TMonoSingleton<AttendanceManager>
{
	public enum NotiType
	{
		kKittyReward,
		kNewUserCoupon,
	}

	private const int m_kNewUserDays = 7;

	private List<AttendanceData> m_currentAttendanceList = new List<AttendanceData>();

	public List<AttendanceData> CurrentAttendanceList { get { return m_currentAttendanceList; } }

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	/// <summary>
	/// The attendances open to the user now, from what the server keeps.
	/// </summary>
	public void UpdateAttendanceData()
	{
		m_currentAttendanceList.Clear();
		if (TimeUtility.ServerBaseUtcNow < ClientDataManager.Instance.JoinDate.AddDays(m_kNewUserDays))
		{
			m_currentAttendanceList.Add(new AttendanceData { type = AttendanceType.kNewUser, info = getInfo(ATTENDANCE_TYPE.AT_NEW_USER_WELFARE) });
		}
		m_currentAttendanceList.Add(new AttendanceData { type = AttendanceType.kNormal, info = getInfo(ATTENDANCE_TYPE.AT_NORMAL) });
		AttendanceInfo eventInfo = ClientDataManager.Instance.AttendanceList.Find(x => x.AttendanceID == (int)ATTENDANCE_TYPE.AT_EVENT);
		if (eventInfo != null)
		{
			m_currentAttendanceList.Add(new AttendanceData { type = AttendanceType.kEvent, info = eventInfo });
		}
	}

	/// <summary>
	/// The server's record of an attendance; a new one (day 1) when the user has none yet.
	/// </summary>
	private AttendanceInfo getInfo(ATTENDANCE_TYPE id)
	{
		AttendanceInfo info = ClientDataManager.Instance.AttendanceList.Find(x => x.AttendanceID == (int)id);
		if (info == null)
		{
			info = new AttendanceInfo { AttendanceID = (int)id, Day = 1 };
			ClientDataManager.Instance.AttendanceList.Add(info);
		}
		return info;
	}

	public AttendanceData GetTypeAttendanceData(AttendanceType type)
	{
		return m_currentAttendanceList.Find(x => x.type == type);
	}

	private DateTime lastResetTime()
	{
		int refreshHour = LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRefreshTime;
		return TimeUtility.CalculateLastHourResetTime(TimeUtility.ServerBaseUtcNow, refreshHour);
	}

	private bool canTakeReward(AttendanceData data)
	{
		return data.info.RewardLastcheck < lastResetTime();
	}

	/// <summary>
	/// Offers today's reward of the attendance, or tells that it has been taken.
	/// </summary>
	public void ShowAttendancePopup(AttendanceData data)
	{
		StringBagStorage strings = LogicDataManager.Instance.StringBagStorage;
		UIMessagePopUp popup = (UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp);
		if (!canTakeReward(data))
		{
			popup.SetMassegePopUp(BPMessageType.kOk, strings.GetString("attendance.title"), strings.GetString("attendance.already"), strings.GetString("common.ui.ok"));
			return;
		}
		popup.SetMassegePopUp(BPMessageType.kOk, strings.GetString("attendance.title"), string.Format(strings.GetString("attendance.description"), data.info.Day),
			strings.GetString("common.ui.ok"), null, null, true, () =>
			{
				BPNetworkManager.Instance.SendAttendanceGetRewardMessage(data.info, () => { }, () => { });
			});
	}

	/// <summary>
	/// Offers each attendance whose reward can be taken today, one after the other.
	/// </summary>
	public IEnumerator AutoDisplayAtttendPopup()
	{
		UpdateAttendanceData();
		foreach (AttendanceData data in new List<AttendanceData>(m_currentAttendanceList))
		{
			if (!canTakeReward(data))
			{
				continue;
			}
			ShowAttendancePopup(data);
			while (UIManager.Instance.IsPopupOpened())
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Seconds until the next reward of the normal (kKittyReward) or new-user (kNewUserCoupon)
	/// attendance can be taken; 0 when it can be taken now, -1 when the user has no such attendance.
	/// </summary>
	public double GetAttendaceRewardNotiTime(NotiType type)
	{
		UpdateAttendanceData();
		AttendanceData data = GetTypeAttendanceData(type == NotiType.kKittyReward ? AttendanceType.kNormal : AttendanceType.kNewUser);
		if (data == null)
		{
			return -1;
		}
		if (canTakeReward(data))
		{
			return 0;
		}
		return (lastResetTime().AddDays(1) - TimeUtility.ServerBaseUtcNow).TotalSeconds;
	}
}
