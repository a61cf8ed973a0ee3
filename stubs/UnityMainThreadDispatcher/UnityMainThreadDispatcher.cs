// Replacement for UnityMainThreadDispatcher (the component that runs work queued from any thread on
// Unity's main loop): Instance() gives the scene's dispatcher, making one (kept across scene loads)
// when there is none; Enqueue takes a coroutine or an action, and Update runs what was queued.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static UnityMainThreadDispatcher instance;
    static readonly object creation = new object();
    readonly Queue<Action> queue = new Queue<Action>();

    public static UnityMainThreadDispatcher Instance()
    {
        lock (creation)
        {
            if (instance == null)
            {
                GameObject holder = new GameObject("UnityMainThreadDispatcher");
                instance = holder.AddComponent<UnityMainThreadDispatcher>();
                DontDestroyOnLoad(holder);
            }
            return instance;
        }
    }

    void Awake()
    {
        lock (creation)
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }
    }

    void OnDestroy()
    {
        lock (creation)
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }

    /// <summary>Starts the coroutine on the main loop, in this object's next Update.</summary>
    public void Enqueue(IEnumerator action)
    {
        lock (queue)
        {
            queue.Enqueue(() => StartCoroutine(action));
        }
    }

    /// <summary>Runs the action on the main loop, in this object's next Update.</summary>
    public void Enqueue(Action action)
    {
        Enqueue(ActionWrapper(action));
    }

    IEnumerator ActionWrapper(Action action)
    {
        action();
        yield return null;
    }

    void Update()
    {
        // What is queued while this runs waits for the next Update.
        List<Action> work;
        lock (queue)
        {
            work = new List<Action>(queue);
            queue.Clear();
        }
        foreach (Action next in work)
        {
            next();
        }
    }
}
