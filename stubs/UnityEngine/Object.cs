// Engine stand-in (plain): Object, GameObject, Component, Behaviour, MonoBehaviour and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// A destroyed object compares equal to null and reads as false.
public class Object
{
    static int s_NextId;
    internal int m_Id = ++s_NextId;
    string m_Name = "";
    internal bool m_Destroyed, m_PendingDestroy;

    public string name { get => GetName(); set => SetName(value); }
    internal virtual string GetName() => m_Name;
    internal virtual void SetName(string value) => m_Name = value;
    internal static int NewId() => ++s_NextId;
    internal Object CloneShallow() => (Object)MemberwiseClone();

    internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);
    public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
    public override int GetHashCode() => m_Id;
    public override string ToString() => name + " (" + GetType().FullName + ")";

    // Takes effect at the end of the frame.
    public static void Destroy(Object obj) => Engine.Destroy(obj);
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject g = target as GameObject ?? (target as Component)?.gameObject;
        // Any object in a hierarchy marks its root to be kept. Unity honours this only for root
        // objects and components on them, and warns and does nothing for a child.
        if (g != null) g.transform.root.gameObject.m_Keep = true;
    }
    public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, false, null, default);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, false, null, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, true, position, rotation);
}

public sealed class GameObject : Object
{
    internal Transform m_Transform;
    internal readonly List<Component> m_Components = new();
    internal bool m_ActiveSelf = true, m_IsAsset, m_Keep;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, new Type[0]) { }
    // typeof(RectTransform) among the types gives the object a RectTransform.
    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        Engine.Attach(this, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
        Engine.Roots.Add(m_Transform);
        foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
    }
    internal GameObject(string name, Transform t) { this.name = name; Engine.Attach(this, t); }

    public Transform transform => m_Transform;
    public GameObject gameObject => this;
    public string tag { get; set; } = "Untagged";
    public bool activeSelf => m_ActiveSelf;
    public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (m_Transform.m_Parent == null ? !m_IsAsset : m_Transform.m_Parent.gameObject.activeInHierarchy);
    public void SetActive(bool value)
    {
        if (m_ActiveSelf == value) return;
        m_ActiveSelf = value;
        Engine.Refresh(this);
    }

    public T GetComponent<T>()
    {
        foreach (Component c in m_Components) if (c is T t) return t;
        return default(T);
    }
    public Component GetComponent(Type type) => m_Components.Find(type.IsInstanceOfType);
    public T GetComponentInParent<T>()
    {
        // Inactive objects are searched too here. Unity's GetComponentInParent<T>() without
        // includeInactive returns only components on active objects.
        for (Transform t = m_Transform; t != null; t = t.m_Parent)
            if (t.gameObject.GetComponent<T>() is T c) return c;
        return default(T);
    }
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    // Awake runs at once when the object is active in the hierarchy, else when it becomes so.
    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
        var c = (Component)Activator.CreateInstance(type, true);
        Engine.Attach(this, c);
        if (c is Canvas && m_Transform is RectTransform r) r.sizeDelta = new Vector2(Screen.width, Screen.height);
        Engine.Sync(c);
        return c;
    }

    // An active object by name, or by a path "A/B" (a leading '/' starts at a root).
    public static GameObject Find(string name)
    {
        string[] parts = name.TrimStart('/').Split('/');
        foreach (Transform r in Engine.Roots.ToArray())
            if (Search(r, parts, name.StartsWith("/")) is GameObject g) return g;
        return null;
    }
    static GameObject Search(Transform t, string[] parts, bool rootOnly)
    {
        if (!t.gameObject.m_ActiveSelf) return null;
        Transform f = t.name == parts[0] ? t : null;
        for (int k = 1; k < parts.Length && f != null; k++)
            f = f.m_Children.Find(c => c.name == parts[k] && c.gameObject.m_ActiveSelf);
        if (f != null) return f.gameObject;
        if (!rootOnly)
            foreach (Transform c in t.m_Children.ToArray())
                if (Search(c, parts, false) is GameObject g) return g;
        return null;
    }
}

public class Component : Object
{
    internal GameObject m_GameObject;
    internal bool m_Awoken, m_Started;

    public GameObject gameObject => m_GameObject;
    public Transform transform => m_GameObject.m_Transform;
    internal override string GetName() => m_GameObject.name;
    internal override void SetName(string value) => m_GameObject.name = value;
    public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
    public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
    public bool isActiveAndEnabled => enabled && m_GameObject.activeInHierarchy;
    internal bool Live => enabled && m_Awoken && !m_Destroyed && m_GameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    // Calls the method after time seconds of scaled time, unless cancelled or the object is destroyed.
    public void Invoke(string methodName, float time) => Engine.Timers.Add(new Timer { Owner = this, Method = methodName, Due = Time.s_Time + Math.Max(0, time) });
    public void CancelInvoke() => Engine.Timers.RemoveAll(t => ReferenceEquals(t.Owner, this));
    public void CancelInvoke(string methodName) => Engine.Timers.RemoveAll(t => ReferenceEquals(t.Owner, this) && t.Method == methodName);
    public bool IsInvoking(string methodName) => Engine.Timers.Exists(t => ReferenceEquals(t.Owner, this) && t.Method == methodName);
    public static void print(object message) => Debug.Log(message);
}

public class YieldInstruction { }
public sealed class WaitForEndOfFrame : YieldInstruction { }

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : Attribute
{
    public readonly string header;
    public HeaderAttribute(string header) { this.header = header; }
}
