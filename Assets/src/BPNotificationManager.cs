/*
 * Schedules local notifications when the app is paused and cancels all of them when it resumes or
 * first initializes. Initialize registers OnApplicationPauseCallback with SystemManager and clears
 * leftover notifications. On pause, outside the logo and login scenes and only while
 * ClientDataManager.PushOn is true, it reads remaining times from ClientDataManager and
 * AttendanceManager. It schedules one notification for each time above zero, under a fixed ID,
 * with title and body from the string bag. On resume every pending notification is cancelled, so
 * each pause reschedules from the data current at that moment.
 */
using System;
using UnityEngine;
using PelbeLor.Library;

public class BPNotificationManager : PelbeLor.Library.TMonoSingleton<BPNotificationManager>
{
    public const int kLocalNotificationTime = 12;
	/// <summary>
	/// IDs 1004 to 1007 go as the first argument of LocalNotification.SendNotification, one ID per
	/// notification kind.
	/// </summary>
	const int HeartFullNotificationID = 1004;
	const int AttendanceSpecailRewardNotificationID = 1005;
	const int AttendanceCouponNotificationID = 1006;
	const int GiftBoxNotificationID = 1007;

	
    public override void Destroy()
    {
    }
    
    public override void Initialize()
    {
		// Pause events reach this class only after Initialize has run, because the callback is
		// registered here.
		TMonoSingleton<SystemManager>.Instance.SetOnApplicationPauseCallback(this.OnApplicationPauseCallback);
		try
		{
			// Clears notifications left from an earlier session; any exception is swallowed so
			// initialization still finishes.
			LocalNotification.CancelAllNotifications();
		}
		catch(Exception exception)
		{
			
		}
    }
	
    public void OnApplicationPauseCallback(bool pauseStatus)
    {
		// This return comes before both branches, so in these two scenes pausing schedules nothing
		// and resuming cancels nothing.
		if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kLogo ||
			TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kLogin)
		{
			return;
		}
		
		if (pauseStatus == true)
		{
			if (true == ClientDataManager.Instance.PushOn)
			{
				int lifeFullRemainTime = ClientDataManager.Instance.GetLifeMaxRemainTime();
				// A remaining time of zero or less skips this notification.
				if (lifeFullRemainTime > 0)
				{
					LocalNotification.SendNotification(HeartFullNotificationID, lifeFullRemainTime, 0, TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("message.push.heart.full"), string.Empty, "notify_icon_small");
				}

				// The cast truncates the returned value, so for example 59.9 becomes 59, and
				// anything under 1 becomes 0 and is skipped below.
				int attendanceRewardRemainTime = (int)TMonoSingleton<AttendanceManager>.Instance.GetAttendaceRewardNotiTime (AttendanceManager.NotiType.kKittyReward);
				if (attendanceRewardRemainTime > 0)
				{
					LocalNotification.SendNotification(AttendanceSpecailRewardNotificationID, attendanceRewardRemainTime, 0, TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("message.push.attendance01"), string.Empty, "notify_icon_small");
				}

				int attendanceCouponRemainTime = (int)TMonoSingleton<AttendanceManager>.Instance.GetAttendaceRewardNotiTime (AttendanceManager.NotiType.kNewUserCoupon);
				if (attendanceCouponRemainTime > 0)
				{
					LocalNotification.SendNotification(AttendanceCouponNotificationID, attendanceCouponRemainTime, 0, TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("message.push.attendance02"), string.Empty, "notify_icon_small");
				}

				int giftboxRemainTime = (int)ClientDataManager.Instance.GetGiftBoxNotiTime();
				if (giftboxRemainTime > 0)
				{
					LocalNotification.SendNotification(GiftBoxNotificationID, giftboxRemainTime, 0, TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("giftbox_push_description_lostkey"), string.Empty, "notify_icon_small");
				}
			}
		}
		else
		{
			try
			{
				// Resuming removes everything scheduled at pause; the next pause builds the set
				// again.
				LocalNotification.CancelAllNotifications();
			}
			catch(Exception exception)
			{
				
			}
		}
    }
}
