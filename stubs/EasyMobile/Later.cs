// Stand-in helper for Easy Mobile's asynchronous answers: callbacks queued now run on the next engine frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    /// <summary>Runs queued callbacks once on the next frame; a fresh engine drops them.</summary>
    internal static class Later
    {
        static List<Action> queue = new List<Action>();

        static Later()
        {
            Engine.OnFrameUpdate += RunQueued;
            Engine.OnReset += () => queue = new List<Action>();
        }

        public static void Run(Action action)
        {
            if (action != null) queue.Add(action);
        }

        static void RunQueued()
        {
            if (queue.Count == 0) return;
            var now = queue;
            queue = new List<Action>();
            foreach (var action in now) action();
        }
    }
}
