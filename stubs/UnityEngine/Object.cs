// Stand-in for the Unity engine's object model: Object (with Unity's null rules), GameObject,
// Component, MonoBehaviour and the inspector attributes. Host.cs runs the lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Host.Instantiate(original, null, false, default, Quaternion.identity);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Instantiate(original, parent, false, default, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Host.Instantiate(original, parent, true, position, rotation);

        /// <summary>Destroyed at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj) => Host.s_DestroyQueue.Add(obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal readonly bool m_IsAsset = Resources.s_Loading;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            if (!m_IsAsset)
                Host.s_Objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy && !m_IsAsset)
                Host.Activate(this, !was);
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed)
                    return t;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!m_IsAsset && activeInHierarchy && c is MonoBehaviour b)
                Host.Enable(b);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform it is given instead of.
                if (transform != null)
                    m_Components.Remove(transform);
                transform = t;
                m_Components.Insert(0, t);
            }
            else
                m_Components.Add(c);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool m_Awoken, m_Started;

        public void Invoke(string methodName, float time) => Host.s_Invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.s_Time + time });

        public void CancelInvoke() => Host.s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, this));

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.FindMethod(GetType(), methodName).Invoke(this, null));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.s_Routines.Add(c);
            Host.Step(c);
            return c;
        }

        public void StopAllCoroutines() => Host.s_Routines.RemoveAll(c => ReferenceEquals(c.owner, this));

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeTime;
        internal AsyncOperation waitFor;
        internal int lastFrame = -1;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is not kept, and AddComponent here never adds the components a type requires,
        /// unlike Unity, which adds them.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
