// Engine stand-in (not Unity): the object model the game's scripts call — Object, GameObject,
// Component, Behaviour, MonoBehaviour, Transform and RectTransform. Nothing is drawn; the frame
// loop that drives these objects is in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = !a, bGone = !b;
            if (aGone || bGone) return aGone && bGone;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Runtime.Instantiate(original); }
        public static Object Instantiate(Object original) { return Runtime.Instantiate(original); }
        public static void Destroy(Object obj) { Runtime.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target) { Runtime.DontDestroyOnLoad(target); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        private readonly RectTransform rect;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, where Unity gives a plain Transform
            // to an object made with new GameObject.
            rect = new RectTransform();
            rect.owner = this;
            components.Add(rect);
            Runtime.AddRoot(this);
        }

        public Transform transform { get { return rect; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (rect.parentTransform == null || rect.parentTransform.owner.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Runtime.ActiveChanged(this, was);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // When no component matches and Runtime.AnswersOnAsk accepts the type, this stub adds
            // one and returns it; Unity returns null for a missing component.
            return Runtime.AnswersOnAsk(type) ? AddComponent(type) : null;
        }

        public T GetComponentInChildren<T>()
        {
            Component found = FindInChildren(typeof(T));
            // As in GetComponent above, a missing engine component is added to this object here
            // instead of giving null as Unity does.
            if (found == null && Runtime.AnswersOnAsk(typeof(T))) found = AddComponent(typeof(T));
            return (T)(object)found;
        }

        private Component FindInChildren(Type type)
        {
            if (!activeInHierarchy && rect.parentTransform != null) return null;
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            foreach (Transform child in rect.children)
            {
                if (!child.owner.active) continue;
                Component c = child.owner.FindInChildren(type);
                if (c != null) return c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Runtime.ComponentAdded(c);
            return c;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = Runtime.FindMethod(c.GetType(), methodName, value != null);
                if (m == null) continue;
                received = true;
                Runtime.Call(c, m, value == null ? null : new object[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name) { return Runtime.Find(name); }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        internal override string GetName() { return owner.name; }
        internal override void SetName(string value) { owner.name = value; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

        // Engine components override this to start what plays when their object is shown.
        internal virtual void OnShown() { }
        internal virtual void FrameStep(float dt) { }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool isEnabled = true;
        /// <summary>
        /// Setting enabled only flips the flag in this stub; Unity also calls OnEnable or OnDisable
        /// when the object is active.
        /// </summary>
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { Runtime.Invoke(this, methodName, time); }
        public void CancelInvoke() { Runtime.CancelInvoke(this); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Runtime.StopCoroutine(routine); }
        public void StopCoroutine(IEnumerator routine) { Runtime.StopCoroutine(this, routine); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // The parent's scale and place apply to the children; rotation is left out (nothing draws).
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
        }

        // The local values are kept (the engine would keep the world ones; the callers set local ones after).
        public void SetParent(Transform newParent)
        {
            if (newParent == parentTransform) return;
            bool was = owner.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Runtime.RemoveRoot(owner);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Runtime.AddRoot(owner);
            Runtime.ActiveChanged(owner, was);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = parentTransform != null ? parentTransform.children : null;
            // A root object keeps its place here, since only a parent's children are reordered;
            // Unity also reorders root objects in the scene's hierarchy.
            if (list == null) return;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parentTransform) if (t == other) return true;
            return false;
        }

    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
