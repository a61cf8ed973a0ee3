/*
 * Schedules local notifications when the app loses focus and clears them when focus returns or on
 * Awake, so they only appear while the player is away. One is for offline coins once the upgrade
 * flag is 1, and one is for when the ball count is full again.
 */
using TeltaNex;
using UnityEngine;

public class LocalNotificationsHandler : Singleton<LocalNotificationsHandler>
{

    /// <summary>
    /// These are minutes until the offline coins notification. SendNotification takes milliseconds,
    /// so 10 becomes 60000 * 10 = 600000.
    /// </summary>
    public int OfflineCoinsNotificationTime = 10;

    public override void Awake()
    {
        base.Awake();

        LocalNotification.ClearNotifications();
    }

    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            SetNotificationSubscribers();
        }
        else
        {
            LocalNotification.ClearNotifications();
        }

    }

    void SetNotificationSubscribers()
    {
        //Set offline coin collecting notification according to number of minutes
        if (EncryptedPrefs.GetInt("IsUpgradeShown").Equals(1))
        {
            LocalNotification.SendNotification(1, 60000 * OfflineCoinsNotificationTime, "Free Coins!",
                "Come back and collect them.", new Color32(249, 190, 12, 255), true, true, true,
                "big_notification_icon");
        }


        if (Data.Instance.sessionData.GetBallCount() < Data.Instance.sessionData.GetTotalBallCount())
        {
            // Each ball still missing beyond the next one adds 120 seconds, and TimeManager's
            // secondCounter is added on top. For total 6, count 3 and counter 45, this gives (6 -
            // 3 - 1) * 120 + 45 = 285 seconds.
            int Seconds = (Data.Instance.sessionData.GetTotalBallCount() - Data.Instance.sessionData.GetBallCount() - 1) * 2 * 60 + TimeManager.Instance.secondCounter;
            LocalNotification.SendNotification(2, Seconds * 1000, "Overs Bar Recharged!",
                "The bowlers are ready. Are you? Play Now!", new Color32(249, 190, 12, 255), true, true, true,
                "big_notification_icon");
        }
    }

    public void OnAction(string identifier)
    {
        Debug.Log("Got action " + identifier);
    }
}
