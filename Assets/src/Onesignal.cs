using UnityEngine;
using OneSignalPush.MiniJSON;

public class Onesignal : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
		// The app ID string must be replaced with a real OneSignal app ID before push
		// notifications work.
		OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
			.HandleNotificationOpened (HandleNotificationOpened)
			.EndInit();

		/// Set this to Notification to get Notification data even if the app is already open
		OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    // Gets called when the player opens the notification.
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }

    /// <summary>
    /// Call this function to show the 'permission to receive notifications' dialog.
    /// You should do this at a point in your game, where you are ready to start receiving notifications.
    /// </summary>
    public static void PromptForPushNotifications() {
        // Shows the system permission dialog; the response callback is empty, so the answer is
        // ignored here.
        OneSignal.PromptForPushNotificationsWithUserResponse(OneSignal_promptForPushNotificationsReponse);
    }

    // Gets fired after the users either accepts or declines to allow the notifications dialog shown by PromptForPushNotifications.
    private static void OneSignal_promptForPushNotificationsReponse(bool accepted) {
    }
}
