// Stand-in for the Android local-notifications plugin (LocalNotification): nothing is shown on a
// device; what is scheduled (id, delay, title, message) is printed and kept until it is cleared.
// Scheduling an id that is already scheduled replaces it, as the plugin does.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public sealed class Notification
    {
        internal Notification(int id, long delayMs, string title, string message)
        {
            Id = id;
            DelayMs = delayMs;
            Title = title;
            Message = message;
        }

        public int Id { get; private set; }
        public long DelayMs { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
    }

    static readonly List<Notification> scheduled = new List<Notification>();

    /// <summary>Stand-in only: the notifications scheduled and not cleared, in the order sent.</summary>
    public static IReadOnlyList<Notification> Scheduled
    {
        get { return scheduled.ToArray(); }
    }

    public static void SendNotification(int id, long delayMs, string title, string message, Color32 bgColor,
        bool sound, bool vibrate, bool lights, string bigIcon)
    {
        scheduled.RemoveAll(n => n.Id == id);
        scheduled.Add(new Notification(id, delayMs, title, message));
        Debug.Log("Notification " + id + " scheduled in " + (delayMs / 1000) + " s: " + title + " - " + message);
    }

    public static void ClearNotifications()
    {
        if (scheduled.Count > 0)
        {
            Debug.Log("Notifications cleared: " + scheduled.Count);
        }
        scheduled.Clear();
    }

    internal static void Reset()
    {
        scheduled.Clear();
    }
}
