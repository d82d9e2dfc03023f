// Stand-in for the Unity engine (not the engine): the frame loop that the host's part drives,
// time, screen, input, cursor, log, layers, an orthographic camera, renderers and the
// RectTransformUtility conversions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: what the Unity player does around the scripts. It runs
    /// frames, sets the pointer and keys, and reads back the cursor and the log.
    /// </summary>
    public static class EngineHost
    {
        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();

        public static readonly List<string> Log = new List<string>();
        public static Texture2D CursorTexture { get; internal set; }
        public static Vector2 CursorHotspot { get; internal set; }

        internal static IEnumerable<GameObject> SceneObjects() => sceneObjects.ToArray();

        internal static void Register(GameObject go)
        {
            sceneObjects.Add(go);
        }

        /// <summary>Runs one frame: fixed step, Start, Update, coroutines, then end-of-frame destroys.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;
            // No FixedUpdate or LateUpdate message is sent here, unlike Unity's player loop. The
            // fixed step only resumes coroutines waiting on WaitForFixedUpdate, once per frame.
            ResumeCoroutines(true);
            // The event system reads the pointer before the scripts update, as its module does.
            List<MonoBehaviour> snapshot = behaviours.OfType<MonoBehaviour>().OrderBy(b => b is EventSystem ? 0 : 1).ToList();
            foreach (MonoBehaviour b in snapshot)
            {
                if (b && b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    b.SendMessageIfAny("Start");
                }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (b && b.isActiveAndEnabled && b.started)
                {
                    b.SendMessageIfAny("Update");
                }
            }
            ResumeCoroutines(false);
            foreach (Object obj in pendingDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            pendingDestroy.Clear();
            Input.EndFrame();
        }

        public static void RunFrames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame(deltaTime);
            }
        }

        public static void SetPointer(Vector2 screenPosition)
        {
            Input.mousePosition = screenPosition;
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            Input.buttons[button] = pressed;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) Input.keys.Add(key); else Input.keys.Remove(key);
        }

        /// <summary>Destroys every scene object at once and puts time, screen and input back.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            sceneObjects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            Log.Clear();
            Time.deltaTime = 0;
            Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            Input.Reset();
            CursorTexture = null;
            CursorHotspot = Vector2.zero;
            Screen.SetResolution(1920, 1080, true);
        }

        static void ResumeCoroutines(bool fixedStep)
        {
            foreach (MonoBehaviour b in behaviours.OfType<MonoBehaviour>().ToArray())
            {
                if (!b || !b.isActiveAndEnabled)
                {
                    continue;
                }
                foreach (Coroutine co in b.coroutines.ToArray())
                {
                    bool due = fixedStep ? co.waitingFor is WaitForFixedUpdate : co.waitingFor == null;
                    if (due && co.yieldFrame < Time.frameCount)
                    {
                        co.Step();
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        /// <summary>Awake (once), then OnEnable, for a component of an active scene object.</summary>
        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                b.OnEngineAwake();
                (b as MonoBehaviour)?.SendMessageIfAny("Awake");
            }
            if (b.enabled && !b.onEnableCalled && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                b.OnEngineEnable();
                (b as MonoBehaviour)?.SendMessageIfAny("OnEnable");
            }
        }

        internal static void Deactivate(Behaviour b)
        {
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                if (b is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    mb.SendMessageIfAny("OnDisable");
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive)
            {
                return;
            }
            if (wasActive)
            {
                ForHierarchy(go, c => { if (c is Behaviour b) Deactivate(b); });
            }
            else
            {
                ForHierarchy(go, Activate);
            }
        }

        /// <summary>Visits the components of go and of its descendants whose own flag is active.</summary>
        internal static void ForHierarchy(GameObject go, Action<Component> action)
        {
            foreach (Component c in go.components.ToArray())
            {
                action(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ForHierarchy(child.gameObject, action);
                }
            }
        }

        internal static void ForHierarchyAll(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                ForHierarchyAll(child.gameObject, action);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyComponent(c);
                }
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                sceneObjects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Deactivate(b);
                if (b.awoken)
                {
                    (b as MonoBehaviour)?.SendMessageIfAny("OnDestroy");
                }
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        internal static void FitRootCanvases()
        {
            foreach (GameObject go in sceneObjects)
            {
                go.GetComponent<Canvas>()?.FitToScreen();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// In this stub this advances only by the deltaTime passed in, whereas Unity's value
        /// follows the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 until SetResolution is called, whereas Unity reports the actual
        /// window size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Takes effect at once and refits root canvases, whereas Unity applies a resolution
            // change only after the current frame ends.
            Screen.width = width;
            Screen.height = height;
            EngineHost.FitRootCanvases();
        }
    }

    public enum KeyCode
    {
        Delete = 127
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Input
    {
        /// <summary>
        /// Only buttons 0 to 2 exist here, so a higher index throws, whereas Unity also accepts
        /// further mouse buttons.
        /// </summary>
        internal static bool[] buttons = new bool[3];
        static bool[] lastButtons = new bool[3];
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttons[button] && !lastButtons[button];
        public static bool GetMouseButtonUp(int button) => !buttons[button] && lastButtons[button];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);

        internal static void EndFrame()
        {
            lastButtons = (bool[])buttons.Clone();
            lastKeys = new HashSet<KeyCode>(keys);
        }

        internal static void Reset()
        {
            buttons = new bool[3];
            lastButtons = new bool[3];
            keys.Clear();
            lastKeys.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            // Only records texture and hotspot for the host to read back, and nothing is drawn,
            // whereas Unity changes the visible cursor.
            EngineHost.CursorTexture = texture;
            EngineHost.CursorHotspot = hotspot;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);

        static void Write(string level, object message)
        {
            string line = string.Format("[{0}] {1}", level, message);
            EngineHost.Log.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>
        /// Only built-in names resolve, so a user layer name gives -1 here, whereas Unity returns
        /// that layer's index when the project defines it.
        /// </summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(builtIn, layerName);
    }

    /// <summary>An orthographic camera whose pixel size is the screen.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// This camera is always orthographic, whereas a new Unity Camera is perspective by
        /// default.
        /// </summary>
        public float orthographicSize = 5f;

        public float aspect => Screen.width / (float)Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = position.x / Screen.width - 0.5f;
            float vy = position.y / Screen.height - 0.5f;
            return transform.TransformPoint(new Vector3(vx * 2f * orthographicSize * aspect, vy * 2f * orthographicSize, position.z));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position) =>
            new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
    }

    /// <summary>Draws something of a given local size; its world bounds follow its transform.</summary>
    public class Renderer : Component
    {
        /// <summary>
        /// A renderer defaults to a unit cube of local bounds, whereas Unity takes a renderer's
        /// bounds from the mesh or sprite it draws.
        /// </summary>
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);

        public Bounds bounds
        {
            get
            {
                Vector3 c = localBounds.center, e = localBounds.extents;
                Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    b.Encapsulate(new Bounds(transform.TransformPoint(corner), Vector3.zero));
                }
                return b;
            }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>A null camera means screen space is world space, as for an overlay canvas.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 origin = cam == null ? new Vector3(screenPoint.x, screenPoint.y, -10000f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            Vector3 dir = cam == null ? Vector3.forward : cam.transform.forward;
            Vector3 normal = rect.rotation * Vector3.forward;
            float denom = Vector3.Dot(dir, normal);
            if (Math.Abs(denom) < 1e-6f)
            {
                return false;
            }
            float t = Vector3.Dot(rect.position - origin, normal) / denom;
            if (t < 0)
            {
                return false;
            }
            localPoint = rect.InverseTransformPoint(origin + dir * t);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);
    }
}
