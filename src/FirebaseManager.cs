/*
 * Keeps one persistent Firebase helper that logs messaging token and message arrivals and sends
 * analytics events. Awake makes the first instance the shared one and destroys later copies. The
 * messaging handlers are attached in OnEnable and detached in OnDisable, so they run only while
 * the component is enabled. Start checks Firebase dependencies asynchronously; if they are not
 * available, it clears the shared instance and destroys the object, so callers of Instance then
 * get null.
 */
using UnityEngine;
using Firebase.Messaging;
using Firebase.Analytics;
using Firebase;

public class FirebaseManager : MonoBehaviour
{
    private static FirebaseManager instance;

    public static FirebaseManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else if (Instance != this) {
            Destroy(gameObject);
        }
    }

    void OnDisable()
    {
        Firebase.Messaging.FirebaseMessaging.TokenReceived -= OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived -= OnMessageReceived;
    }
    void OnEnable()
    {
        Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
    }

    void Start()
    {
        // The continuation runs when the check finishes, and the Available branch does nothing
        // more.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
            } else {
                UnityEngine.Debug.LogError(string.Format(
                "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Firebase Unity SDK is not safe to use here.

                UnityEngine.Debug.LogError("Destroying FirebaseManager");
                FirebaseManager.instance = null;
                Destroy(this.gameObject);
            }
        });
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        UnityEngine.Debug.Log("Received Registration Token: " + token.Token);
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        UnityEngine.Debug.Log("Received a new message from: " + e.Message.From);
    }

    public void LogCompleteLevelEvent(int level, int tries, int guantes, int monedas)
    {
        // The level is zero-padded to three digits, so level 7 logs the event "LevelComplete_007".
        FirebaseAnalytics.LogEvent("LevelComplete_" + level.ToString("D3"),
            new Parameter("NumIntentos", tries),
            new Parameter("NumGuantes", guantes),
            new Parameter("NumMonedas", monedas)
        );
    }

    public void LogPurchaseEvent(string id)
    {
        // The level number sent is the player's first locked level, cast to int.
        FirebaseAnalytics.LogEvent("Purchase",
            new Parameter("ID", id),
            new Parameter("NumNivel", (int)GameManager.Instance.player.GetFirstLockedLevel())
        );
    }

    public void LogAllRewardedsSeen()
    {
        FirebaseAnalytics.LogEvent("VideosDailyComplete",
            new Parameter("NumNivel", (int)GameManager.Instance.player.GetFirstLockedLevel())
        );
    }
}
