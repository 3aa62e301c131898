using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Main-thread dispatcher: RunAsync runs work on a pool thread, QueueOnMainThread hands an action
/// back to the main thread, where Update runs it on the next frame. RunAsync, called on the main
/// thread, puts the component on a GameObject of its own the first time.
/// </summary>
public class Loom : MonoBehaviour
{
    /// <summary>
    /// Whether the dispatcher's GameObject exists. Cleared when a scene load destroys it, so the
    /// next RunAsync makes a new one.
    /// </summary>
    public static bool initialized;

    static readonly List<Action> queued = new List<Action>();

    readonly List<Action> running = new List<Action>();

    /// <summary>
    /// Runs action on the main thread during the next Update. Safe to call from any thread.
    /// </summary>
    public static void QueueOnMainThread(Action action)
    {
        lock (queued)
        {
            queued.Add(action);
        }
    }

    /// <summary>
    /// Runs action on a pool thread.
    /// </summary>
    public static void RunAsync(Action action)
    {
        if (!initialized)
        {
            initialized = true;
            new GameObject("Loom").AddComponent<Loom>();
        }
        ThreadPool.QueueUserWorkItem(state => action());
    }

    void OnDestroy()
    {
        initialized = false;
    }

    void Update()
    {
        lock (queued)
        {
            running.AddRange(queued);
            queued.Clear();
        }
        foreach (Action action in running)
        {
            action();
        }
        running.Clear();
    }
}
