// Stand-in for the UI Extensions' HorizontalScrollSnap (UnityEngine.UI.Extensions): pages are the children of the scroll content; going to a page raises the page events at once.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        [Serializable] public class SelectionChangeStartEvent : UnityEvent { }
        [Serializable] public class SelectionPageChangedEvent : UnityEvent<int> { }
        [Serializable] public class SelectionChangeEndEvent : UnityEvent<int> { }

        public int StartingScreen = 0;
        public float PageStep = 1;

        [SerializeField] private SelectionChangeStartEvent m_OnSelectionChangeStartEvent = new SelectionChangeStartEvent();
        [SerializeField] private SelectionPageChangedEvent m_OnSelectionPageChangedEvent = new SelectionPageChangedEvent();
        [SerializeField] private SelectionChangeEndEvent m_OnSelectionChangeEndEvent = new SelectionChangeEndEvent();

        public SelectionChangeStartEvent OnSelectionChangeStartEvent { get { return m_OnSelectionChangeStartEvent; } set { m_OnSelectionChangeStartEvent = value; } }
        public SelectionPageChangedEvent OnSelectionPageChangedEvent { get { return m_OnSelectionPageChangedEvent; } set { m_OnSelectionPageChangedEvent = value; } }
        public SelectionChangeEndEvent OnSelectionChangeEndEvent { get { return m_OnSelectionChangeEndEvent; } set { m_OnSelectionChangeEndEvent = value; } }

        private int currentPage;

        /// <summary>The page shown (0-based).</summary>
        public int CurrentPage { get { return currentPage; } }

        /// <summary>The number of pages: the children of the ScrollRect's content (or of this object if it has none).</summary>
        public int PageCount
        {
            get
            {
                var scroll = GetComponent<ScrollRect>();
                Transform content = scroll != null && scroll.content != null ? (Transform)scroll.content : transform;
                return content.childCount;
            }
        }

        void Awake()
        {
            currentPage = StartingScreen;
        }

        public void GoToScreen(int screenIndex)
        {
            if (screenIndex < 0 || screenIndex >= PageCount) return;
            OnSelectionChangeStartEvent.Invoke();
            currentPage = screenIndex;
            OnCurrentScreenChange(currentPage);
            OnSelectionPageChangedEvent.Invoke(currentPage);
            OnSelectionChangeEndEvent.Invoke(currentPage);
        }

        public void NextScreen() => GoToScreen(currentPage + 1);

        public void PreviousScreen() => GoToScreen(currentPage - 1);

        /// <summary>Updates the page indicators and navigation buttons (none here) for that page.</summary>
        public void OnCurrentScreenChange(int currentScreen)
        {
        }
    }
}
