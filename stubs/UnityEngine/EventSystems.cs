// Stand-in for the game engine's UI event system (UnityEngine.EventSystems): pointer data, handlers and the UI raycast.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject { get; set; }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerPress { get; set; }
        public int clickCount { get; set; } = 1;
    }
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance { get; set; }
        public Vector2 screenPosition { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentValue;
        public static EventSystem current
        {
            get => currentValue && currentValue.isActiveAndEnabled ? currentValue : (currentValue = FindObjectOfType<EventSystem>());
            set => currentValue = value;
        }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject go) => currentSelectedGameObject = go;
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        /// <summary>
        /// The pointerId is ignored in this stub, which always raycasts afresh at
        /// Input.mousePosition; Unity instead asks the current input module about that pointer's
        /// last raycast.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }
        /// <summary>Every active raycast-target UI graphic whose rect holds the pointer, topmost (last drawn) first.</summary>
        public void RaycastAll(PointerEventData data, List<RaycastResult> results)
        {
            results.Clear();
            var cam = Camera.main;
            Vector3 world = cam ? cam.ScreenToWorldPoint(data.position) : (Vector3)data.position;
            // Unlike Unity, which queries registered raycasters and sorts hits by their order,
            // this stub tests every raycast-target Graphic's world rectangle against the pointer
            // and leaves distance at 0.
            foreach (var g in FindObjectsOfType<UI.Graphic>().Reverse())
            {
                if (!g.raycastTarget || g.rectTransform == null) continue;
                var corners = new Vector3[4];
                g.rectTransform.GetWorldCorners(corners);
                if (world.x >= corners[0].x && world.x <= corners[2].x && world.y >= corners[0].y && world.y <= corners[2].y)
                    results.Add(new RaycastResult { gameObject = g.gameObject, screenPosition = data.position });
            }
        }
    }
}
