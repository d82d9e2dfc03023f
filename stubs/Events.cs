// Stand-in for the Unity engine (not the engine): UnityEvent with runtime and persistent
// listeners, and the event system that turns the pointer into enter, exit, down, up and click.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        /// <summary>Calls a view wires to a component's method by name.</summary>
        readonly List<(Object target, string method)> persistentCalls = new List<(Object, string)>();

        internal void AddPersistentListener(Object target, string method)
        {
            persistentCalls.Add((target, method));
        }

        internal UnityEventBase CopyPersistent(Func<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach ((Object target, string method) in persistentCalls)
            {
                copy.persistentCalls.Add((map(target), method));
            }
            return copy;
        }

        protected void InvokePersistent(object[] args)
        {
            foreach ((Object target, string method) in persistentCalls.ToArray())
            {
                if (!target)
                {
                    continue;
                }
                MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(x => x.Name == method && (x.GetParameters().Length == 0 || x.GetParameters().Length == args.Length));
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        /// <summary>
        /// This removes only the first matching listener, unlike Unity's RemoveListener, which
        /// drops every runtime entry that matches the delegate.
        /// </summary>
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }

    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1, T2>> listeners = new List<UnityAction<T0, T1, T2>>();

        public void AddListener(UnityAction<T0, T1, T2> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => listeners.Remove(call);

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            InvokePersistent(new object[] { arg0, arg1, arg2 });
            foreach (UnityAction<T0, T1, T2> a in listeners.ToArray()) a(arg0, arg1, arg2);
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public InputButton button;
        public Vector2 position;
    }

    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4
    }

    /// <summary>Hands each pointer event to the entries registered for its type.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == id)
                {
                    entry.callback.Invoke(data);
                }
            }
        }

        public void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }

    /// <summary>
    /// Each frame, before the scripts update, finds the topmost raycast graphic under the pointer
    /// (canvas sorting order, then hierarchy order; only canvases with a GraphicRaycaster take
    /// part) and sends enter, exit, down, up and click to the handlers above it.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        List<GameObject> hovered = new List<GameObject>();
        readonly GameObject[] pressed = new GameObject[3];

        internal override void OnEngineEnable()
        {
            current = this;
        }

        public bool IsPointerOverGameObject() => Raycast(Input.mousePosition) != null;

        void Update()
        {
            GameObject hit = Raycast(Input.mousePosition);
            PointerEventData data = new PointerEventData { position = Input.mousePosition };
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = hit?.transform; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            foreach (GameObject old in hovered.Where(h => h && !chain.Contains(h)).ToArray())
            {
                Execute<IPointerExitHandler>(old, h => h.OnPointerExit(data));
            }
            List<GameObject> entered = chain.Where(c => !hovered.Contains(c)).ToList();
            hovered = chain;
            foreach (GameObject go in entered)
            {
                Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            }
            for (int b = 0; b < 3; b++)
            {
                data.button = (PointerEventData.InputButton)b;
                if (Input.GetMouseButtonDown(b))
                {
                    pressed[b] = ExecuteHierarchy<IPointerDownHandler>(hit, h => h.OnPointerDown(data)) ?? Handler<IPointerClickHandler>(hit);
                }
                if (Input.GetMouseButtonUp(b) && pressed[b] != null)
                {
                    GameObject press = pressed[b];
                    pressed[b] = null;
                    Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
                    if (press && Handler<IPointerClickHandler>(hit) == press)
                    {
                        Execute<IPointerClickHandler>(press, h => h.OnPointerClick(data));
                    }
                }
            }
        }

        static bool Execute<T>(GameObject go, Action<T> action) where T : class
        {
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is T handler && c is Behaviour b && b.isActiveAndEnabled)
                {
                    action(handler);
                    any = true;
                }
            }
            return any;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> action) where T : class
        {
            GameObject target = Handler<T>(go);
            if (target != null)
            {
                Execute(target, action);
            }
            return target;
        }

        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go?.transform; t != null; t = t.parent)
            {
                if (t.gameObject.components.Any(c => c is T && c is Behaviour b && b.isActiveAndEnabled))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Only UI graphics under canvases with an enabled GraphicRaycaster can be hit here;
        /// Unity's event system also takes hits from any physics raycasters in the scene.
        /// </summary>
        internal static GameObject Raycast(Vector2 screen)
        {
            GameObject best = null;
            int bestOrder = int.MinValue;
            foreach (GameObject root in EngineHost.SceneObjects().Where(g => g.transform.parent == null))
            {
                Walk(root, null, 0, null, false, screen, ref best, ref bestOrder);
            }
            return best;
        }

        /// <summary>Later objects in the walk draw on top, so a tie in order goes to the later one.</summary>
        static void Walk(GameObject go, Canvas canvas, int order, Camera cam, bool raycast, Vector2 screen, ref GameObject best, ref int bestOrder)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            Canvas c = go.GetComponent<Canvas>();
            if (c != null && c.enabled)
            {
                if (canvas == null)
                {
                    order = c.sortingOrder;
                    cam = c.renderMode == RenderMode.ScreenSpaceOverlay ? null : c.worldCamera;
                }
                else if (c.overrideSorting)
                {
                    order = c.sortingOrder;
                }
                canvas = c;
                GraphicRaycaster raycaster = go.GetComponent<GraphicRaycaster>();
                raycast = raycaster != null && raycaster.enabled;
            }
            Graphic g = go.GetComponent<Graphic>();
            if (raycast && g != null && g.enabled && g.raycastTarget && order >= bestOrder
                && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)go.transform, screen, cam))
            {
                best = go;
                bestOrder = order;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Walk(child.gameObject, canvas, order, cam, raycast, screen, ref best, ref bestOrder);
            }
        }
    }
}
