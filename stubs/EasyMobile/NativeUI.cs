// Stand-in for Easy Mobile's NativeUI (EasyMobile): a native alert is printed (title and message) and remembered.
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    public static class NativeUI
    {
        /// <summary>The alert shown (nothing presses its button).</summary>
        public class AlertPopup
        {
            internal AlertPopup(string title, string message) { Title = title; Message = message; }
            public string Title { get; private set; }
            public string Message { get; private set; }
        }

        static List<AlertPopup> shown = new List<AlertPopup>();

        static NativeUI()
        {
            Engine.OnReset += () => shown = new List<AlertPopup>();
        }

        /// <summary>Every alert shown so far (for tests).</summary>
        public static IReadOnlyList<AlertPopup> ShownAlerts => shown;

        public static AlertPopup Alert(string title, string message)
        {
            Debug.Log("[alert] " + title + ": " + message);
            var popup = new AlertPopup(title, message);
            shown.Add(popup);
            return popup;
        }
    }
}
