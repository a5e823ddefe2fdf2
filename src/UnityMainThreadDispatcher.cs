/*
 * Enqueue, from any thread, only appends to the shared queue under its lock. The main thread's
 * Update drains it, each entry starting a coroutine, so a plain action runs within that frame's
 * drain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work handed in from any thread on the main thread: actions, coroutines and delayed actions are
/// queued and drained in Update. Made on demand by Instance() and kept across scenes.
/// </summary>
public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher _instance;
    private static readonly Queue<Action> _executionQueue = new Queue<Action>();

    public static UnityMainThreadDispatcher Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType<UnityMainThreadDispatcher>();
            if (!_instance)
            {
                _instance = new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
            }
        }
        return _instance;
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        // Every Awake, even a second instance's, clears the shared queue and drops work queued
        // before it woke.
        lock (_executionQueue)
        {
            _executionQueue.Clear();
        }
    }

    public void Update()
    {
        lock (_executionQueue)
        {
            // Work enqueued by a drained action runs in the same drain, because the lock is
            // reentrant for this thread.
            while (_executionQueue.Count > 0)
            {
                _executionQueue.Dequeue().Invoke();
            }
        }
    }

    public void Enqueue(IEnumerator action)
    {
        lock (_executionQueue)
        {
            _executionQueue.Enqueue(() => { StartCoroutine(action); });
        }
    }

    public void Enqueue(Action action)
    {
        Enqueue(ActionWrapper(action));
    }

    public void Enqueue(Action action, float delaySec)
    {
        Enqueue(DelayedActionWrapper(action, delaySec));
    }

    IEnumerator ActionWrapper(Action a)
    {
        a();
        yield return null;
    }

    /// <summary>
    /// The delay is in scaled game time and starts when the drain starts the coroutine, not at the
    /// Enqueue call.
    /// </summary>
    IEnumerator DelayedActionWrapper(Action a, float delaySec)
    {
        yield return new WaitForSeconds(delaySec);
        a();
    }
}
