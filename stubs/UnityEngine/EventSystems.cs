// Stand-in for UnityEngine.EventSystems: the current event system, pointer events on UI graphics
// under a touch, and the selected object that a click sets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, so selectedObject below reads EventSystem.current
        /// instead of the system passed in, which is what Unity's BaseEventData uses.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject => EventSystem.current?.currentSelectedGameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int pointerId { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        public int clickCount { get; set; } = 1;
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; } = true;
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance { get; set; }
        public int index { get; set; }
        public bool isValid => gameObject != null;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        static EventSystem made;
        public int pixelDragThreshold { get; set; } = 10;
        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// This is always false in this stub, while in Unity it is true during a
        /// SetSelectedGameObject call.
        /// </summary>
        public bool alreadySelecting => false;
        PointerEventData press;
        GameObject pressed, down, dragged;

        /// <summary>
        /// When no EventSystem is in the scene, this stub makes one and keeps it, whereas Unity's
        /// current is then null.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                EventSystem found = FindObjectOfType<EventSystem>();
                if (found != null) return found;
                if (made == null) made = new GameObject("EventSystem").AddComponent<EventSystem>();
                return made;
            }
        }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        /// <summary>
        /// This only stores the object and ignores data; unlike Unity, it sends no deselect or
        /// select events to the old or new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData data) => currentSelectedGameObject = selected;

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        public bool IsPointerOverGameObject(int pointerId)
        {
            Touch[] touches = Input.touches;
            if (touches.Length == 0) return false;
            Touch t = touches.FirstOrDefault(x => x.fingerId == pointerId || pointerId < 0);
            return Hits(t.position).Count > 0;
        }

        /// <summary>
        /// Unlike Unity, results is not cleared first, only UI graphics are hit (no physics
        /// raycasters), and distance stays 0.
        /// </summary>
        public void RaycastAll(PointerEventData data, List<RaycastResult> results)
        {
            int i = 0;
            results.AddRange(Hits(data.position).Select(g => new RaycastResult { gameObject = g.gameObject, index = i++ }));
        }

        // The graphics under a screen point, topmost first.
        static List<Graphic> Hits(Vector2 point) =>
            FindObjectsOfType<Graphic>().Where(g => g.raycastTarget && g.enabled && g.rectTransform != null && g.rectTransform.Contains(point)).Reverse().ToList();

        static GameObject Handler<T>(GameObject go) where T : IEventSystemHandler
        {
            for (Transform t = go?.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Any(h => !(h is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject go, System.Action<T> call) where T : IEventSystemHandler
        {
            if (go == null) return;
            foreach (T h in go.GetComponents<T>())
                try { call(h); } catch (System.Exception e) { Engine.Fail(e); }
        }

        /// <summary>The host's click: the button is selected and pressed, as a tap on it would.</summary>
        public void Click(GameObject go)
        {
            currentSelectedGameObject = go;
            var data = new PointerEventData(this) { position = go.transform.position, pointerPress = go };
            Execute<IPointerDownHandler>(Handler<IPointerDownHandler>(go), h => h.OnPointerDown(data));
            Execute<IPointerUpHandler>(Handler<IPointerUpHandler>(go), h => h.OnPointerUp(data));
            Execute<IPointerClickHandler>(Handler<IPointerClickHandler>(go), h => h.OnPointerClick(data));
        }

        /// <summary>
        /// Only the first touch drives pointer events here, and enter events are never sent,
        /// whereas Unity tracks every pointer.
        /// </summary>
        void Update()
        {
            if (Input.touchCount == 0) return;
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                GameObject top = Hits(t.position).FirstOrDefault()?.gameObject;
                press = new PointerEventData(this) { position = t.position, pressPosition = t.position, pointerId = t.fingerId };
                pressed = Handler<IPointerClickHandler>(top);
                press.pointerPress = pressed;
                down = Handler<IPointerDownHandler>(top);
                Execute<IPointerDownHandler>(down, h => h.OnPointerDown(press));
                dragged = Handler<IDragHandler>(top);
                if (pressed != null) currentSelectedGameObject = pressed;
            }
            else if (press != null && (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary))
            {
                press.delta = t.deltaPosition;
                press.position = t.position;
                if (dragged != null && !press.dragging && (t.position - press.pressPosition).magnitude >= pixelDragThreshold)
                {
                    press.dragging = true;
                    Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(press));
                    Execute<IPointerExitHandler>(pressed, h => h.OnPointerExit(press));
                }
                if (press.dragging) Execute<IDragHandler>(dragged, h => h.OnDrag(press));
            }
            else if (press != null && t.phase == TouchPhase.Ended)
            {
                press.position = t.position;
                GameObject top = Hits(t.position).FirstOrDefault()?.gameObject;
                Execute<IPointerUpHandler>(down, h => h.OnPointerUp(press));
                if (press.dragging) Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(press));
                else if (pressed != null && press.eligibleForClick && Handler<IPointerClickHandler>(top) == pressed) Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(press));
                press = null;
            }
        }
    }
}
