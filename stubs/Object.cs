// Stand-in for the Unity engine (not the engine): objects, game objects, components and the
// MonoBehaviour lifecycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's objects, game objects, components and script messages: a destroyed object
    /// compares equal to null, and changes to activity, enabling and parenting go to EngineHost,
    /// which runs the lifecycle.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        internal bool destroyPending;

        string nameValue;

        /// <summary>A component's name is its game object's.</summary>
        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : nameValue; }
            set
            {
                if (this is Component c && c.gameObject != null) c.gameObject.name = value; else nameValue = value;
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                obj.destroyPending = true;
                EngineHost.ScheduleDestroy(obj);
            }
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>Copies the whole hierarchy under parent, keeping the local layout.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go)
            {
                return Cloner.Instantiate(go, parent) as T;
            }
            if (original is Component c)
            {
                GameObject copy = Cloner.Instantiate(c.gameObject, parent);
                return copy.GetComponent(c.GetType()) as T;
            }
            // Anything other than a game object or component throws here, unlike Unity, which can
            // also clone other objects such as scriptable objects.
            throw new ArgumentException("Only game objects and components can be instantiated.");
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.activeInHierarchy && go.GetComponent(typeof(T)) is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        bool active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            AttachTransform(new Transform());
            if (inScene)
            {
                EngineHost.Register(this);
            }
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is accepted here, unlike Unity, which refuses layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void AttachTransform(Transform t)
        {
            t.gameObject = this;
            if (transform != null)
            {
                components.Remove(transform);
            }
            components.Insert(0, t);
            transform = t;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = CreateComponent(type);
            if (inScene && activeInHierarchy)
            {
                EngineHost.Activate(c);
            }
            return c;
        }

        /// <summary>Adds a component without running its lifecycle (views and copies).</summary>
        internal Component CreateComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform))
                {
                    transform.ConvertToRect();
                }
                return transform;
            }
            if ((typeof(Canvas).IsAssignableFrom(type) || typeof(UI.Graphic).IsAssignableFrom(type)) && !(transform is RectTransform))
            {
                transform.ConvertToRect();
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);

        public T[] GetComponentsInChildren<T>()
        {
            List<T> result = new List<T>();
            // Inactive children and their components are always included here, because Collect
            // ignores its flag, unlike Unity, whose parameterless form skips inactive game
            // objects.
            Collect(this, typeof(T), true, result);
            return result.ToArray();
        }

        /// <summary>The object itself is always searched; below it, only active children unless includeInactive.</summary>
        internal Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component c = GetComponent(type);
            foreach (Transform child in transform.children)
            {
                if (c == null && (includeInactive || child.gameObject.activeSelf))
                {
                    c = child.gameObject.GetComponentInChildren(type, includeInactive);
                }
            }
            return c;
        }

        static void Collect<T>(GameObject go, Type type, bool includeInactive, List<T> result)
        {
            foreach (Component c in go.components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, type, includeInactive, result);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            EngineHost.ActiveChanged(this, was);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool enabledSelf = true;
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value)
                {
                    return;
                }
                enabledSelf = value;
                if (value && gameObject.activeInHierarchy)
                {
                    EngineHost.Activate(this);
                }
                else if (!value)
                {
                    EngineHost.Deactivate(this);
                }
            }
        }

        public bool isActiveAndEnabled => enabledSelf && gameObject != null && gameObject.activeInHierarchy;

        internal virtual void OnEngineAwake() { }
        internal virtual void OnEngineEnable() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a lifecycle message (Awake, Start, Update, ...) if the script declares one.</summary>
        internal void SendMessageIfAny(string message)
        {
            Type type = GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                try
                {
                    method.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal object waitingFor;
        internal int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Runs the routine to its next yield; false when it has finished.</summary>
        internal bool Step()
        {
            if (!routine.MoveNext())
            {
                owner.coroutines.Remove(this);
                return false;
            }
            waitingFor = routine.Current;
            yieldFrame = Time.frameCount;
            return true;
        }
    }

    public sealed class WaitForFixedUpdate { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }
}
