/*
 * Starts Firebase. The object survives scene loads and checks Firebase dependencies
 * asynchronously. On success it marks Firebase ready, caches the default app and logs a login
 * analytics event.
 */
using Firebase;
using Firebase.Analytics;
using UnityEngine;

public class SPASFirebase : MonoBehaviour
{
    static bool isReady = false;
    static FirebaseApp firebaseInstance = null;

    const string kADTreasureBoxDisableRegion = "ad_treasurechest_disable_region";
    const string kADTreasureBoxInappDays = "ad_treasurechest_inapp_days";

    private void Awake()
    {
        DontDestroyOnLoad(this);

        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            DependencyStatus dependencyStatus = task.Result;

            // Any status other than Available logs an error and leaves Firebase marked not ready.
            if (dependencyStatus == DependencyStatus.Available)
            {
                Initialize();
            }
            else
            {
                Debug.LogError(
                    string.Format("Could not resolve all Firebase dependencies: {0}",
                    dependencyStatus));

                isReady = false;
            }
        });
    }

    void Initialize()
    {
        isReady = true;
        firebaseInstance = FirebaseApp.DefaultInstance;

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
    }
}
