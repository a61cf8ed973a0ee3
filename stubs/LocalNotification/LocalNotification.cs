// Stand-in for the Android local-notifications plugin (LocalNotification): nothing is shown on a
// device; what is scheduled (id, delay, title, message) and what is cleared is printed and kept.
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

    /// <summary>Stand-in only: how many notifications ClearNotifications has cancelled in all.</summary>
    public static int ClearedCount { get; private set; }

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
        ClearedCount += scheduled.Count;
        scheduled.Clear();
    }

    internal static void Reset()
    {
        scheduled.Clear();
        ClearedCount = 0;
    }
}
