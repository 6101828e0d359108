// The host's side of the engine stand-in; not Unity API. It plays Unity's part: it runs frames
// (Start, Update, Invoke, coroutines, then the deferred destroys), gives taps and clicks, and
// clears the scene for tests. The lifecycle messages are called by reflection, as Unity calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal struct Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        /// <summary>
        /// Every frame advances exactly this much scaled game time, whatever the real time taken;
        /// Unity measures the actual frame time.
        /// </summary>
        public const float FrameSeconds = 1f / 60;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly List<Coroutine> s_Routines = new List<Coroutine>();
        internal static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameSeconds * Time.timeScale;
            Time.s_Time += Time.deltaTime;
            var behaviours = s_Behaviours.ToArray();
            foreach (var b in behaviours)
                if (b && !b.m_Started && b.gameObject.activeInHierarchy)
                {
                    b.m_Started = true;
                    Call(b, "Start");
                }
            foreach (var b in behaviours)
                if (b && b.m_Started && b.gameObject.activeInHierarchy)
                    Call(b, "Update");
            foreach (var i in s_Invokes.Where(i => i.due <= Time.s_Time).OrderBy(i => i.due).ToArray())
                if (s_Invokes.Remove(i) && i.owner)
                    FindMethod(i.owner.GetType(), i.method).Invoke(i.owner, BindingFlags.DoNotWrapExceptions, null, null, null);
            foreach (var c in s_Routines.ToArray())
                if (s_Routines.Contains(c) && c.lastFrame < Time.frameCount && c.wakeTime <= Time.s_Time && (c.waitFor == null || c.waitFor.isDone))
                    Step(c);
            while (s_DestroyQueue.Count > 0)
            {
                var obj = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                // A queued component or asset is only dropped from the queue and stays alive,
                // whereas Unity's Destroy removes a component from its GameObject.
                if (obj is GameObject go)
                    DestroyNow(go);
            }
            Input.s_Button = -1;
            Input.s_Touch = false;
        }

        /// <summary>Runs that many seconds of frames.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0; i--)
                Frame();
        }

        /// <summary>A finger taps the screen at a pixel: a touch that began and a left press, for one frame.</summary>
        public static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.s_Button = 0;
            Input.s_Touch = true;
            Frame();
        }

        /// <summary>A middle mouse click at a pixel, for one frame.</summary>
        public static void MiddleClick(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.s_Button = 2;
            Frame();
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>Destroys every object in the scene at once and resets time, input and screen.</summary>
        public static void Clear()
        {
            for (int round = 0; round < 5 && s_Objects.Count > 0; round++)
                foreach (var go in Enumerable.Reverse(s_Objects.ToArray()))
                    if (go.transform.parent == null)
                        DestroyNow(go);
            s_Invokes.Clear();
            s_Routines.Clear();
            s_DestroyQueue.Clear();
            Time.timeScale = 1;
            Time.frameCount = 0;
            Time.s_Time = 0;
            Input.s_Button = -1;
            Input.s_Touch = false;
            SetScreen(1080, 1920);
        }

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be cloned here; a component passed in throws
            // InvalidCastException, whereas Unity copies that component's whole GameObject and
            // returns the copied component.
            var source = (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var clone = Clone(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, map);
            clone.name = source.name + "(Clone)";
            clone.transform.SetParent(parent, false);
            if (placed)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            if (clone.activeInHierarchy)
                Activate(clone, true);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { m_Active = source.m_Active };
            map[source] = go;
            foreach (var c in source.m_Components)
            {
                var copy = c == source.transform && !(c is RectTransform) ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (copy != go.transform)
                    go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.m_Children)
                Clone(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>Public and [SerializeField] fields are copied; references into the copied hierarchy point at the copies.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                    {
                        var value = f.GetValue(from);
                        if (value is Object o && map.TryGetValue(o, out var copy))
                            value = copy;
                        // A public List, array or other class instance ends up shared by the
                        // original and the copy, and types Unity cannot serialize, such as
                        // Dictionary, are shared too; Unity's serialization deep-copies lists and
                        // arrays and leaves unserializable fields at their initial values.
                        f.SetValue(to, value);
                    }
        }

        /// <summary>Awake (once) and OnEnable, or OnDisable, for the behaviours that change state under go.</summary>
        internal static void Activate(GameObject go, bool on)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed)
                {
                    if (on)
                        Enable(b);
                    else
                    {
                        Call(b, "OnDisable");
                        b.StopAllCoroutines();
                    }
                }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_Active)
                    Activate(child.gameObject, on);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                s_Behaviours.Add(b);
                Call(b, "Awake");
            }
            Call(b, "OnEnable");
        }

        static void DestroyNow(GameObject go)
        {
            if (go.m_Destroyed)
                return;
            if (go.activeInHierarchy)
                Activate(go, false);
            foreach (var t in Tree(go.transform))
                foreach (var c in t.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour b && b.m_Awoken)
                        Call(b, "OnDestroy");
            go.transform.SetParent(null, false);
            foreach (var t in Tree(go.transform))
            {
                t.gameObject.m_Destroyed = true;
                s_Objects.Remove(t.gameObject);
                foreach (var c in t.gameObject.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour b)
                    {
                        s_Behaviours.Remove(b);
                        b.CancelInvoke();
                        b.StopAllCoroutines();
                    }
                }
            }
        }

        static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.m_Children.ToArray().SelectMany(Tree));

        /// <summary>Runs a coroutine to its next yield and notes what it waits on.</summary>
        internal static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.waitFor = null;
            if (!c.routine.MoveNext())
            {
                s_Routines.Remove(c);
                return;
            }
            // Only WaitForSeconds and AsyncOperation are waited on; any other yielded value, null
            // included, resumes the routine on the next frame, while Unity gives some other yield
            // instructions waits of their own.
            if (c.routine.Current is WaitForSeconds w)
                c.wakeTime = Time.s_Time + w.m_Seconds;
            else
                c.waitFor = c.routine.Current as AsyncOperation;
        }

        static void Call(MonoBehaviour b, string message) =>
            FindMethod(b.GetType(), message, false)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal static MethodInfo FindMethod(Type type, string name, bool required = true)
        {
            if (!s_Methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_Methods[(type, name)] = m;
            }
            if (m == null && required)
                throw new MissingMethodException(type.Name, name);
            return m;
        }
    }
}
