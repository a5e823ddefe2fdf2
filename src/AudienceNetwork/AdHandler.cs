/*
 * Lets any thread queue actions that are then run during Update on Unity's main thread. The queue
 * is static, so every AdHandler instance shares it, and all access to it is locked.
 */
namespace AudienceNetwork
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class AdHandler : MonoBehaviour
    {
        private static readonly Queue<Action> executeOnMainThreadQueue = new Queue<Action>();

        public void ExecuteOnMainThread(Action action)
        {
            lock (executeOnMainThreadQueue)
            {
                executeOnMainThreadQueue.Enqueue(action);
            }
        }

        private void Update()
        {
            // The action runs after the lock is released, so other threads can keep queueing
            // meanwhile. Actions added during the loop run in the same frame.
            while (executeOnMainThreadQueue.Count > 0)
            {
                Action action = null;
                lock (executeOnMainThreadQueue)
                {
                    try
                    {
                        action = executeOnMainThreadQueue.Dequeue();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                if (action != null)
                {
                    action();
                }
            }
        }

        public void RemoveFromParent()
        {
            // Destroys only this component, not the GameObject it sits on.
            Destroy(this);
        }
    }
}
