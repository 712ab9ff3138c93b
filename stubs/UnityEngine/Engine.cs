// Engine stand-in (plain): the frame loop, life cycle, Instantiate, Destroy and scene loads, and EngineHost, the host-only API that play/ and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

namespace UnityEngine;

// The host's side of the engine: only play/ and the tests call it, never the game.
public static class EngineHost
{
    // Destroys everything (kept objects and assets too); clears timers, scenes, resources, time, input and the PlayerPrefs cache.
    public static void Reset() => Engine.Reset();
    // One frame of dt seconds: Invokes, Start, Update, FixedUpdate and physics, then destroys and a scene load.
    public static void Frame(float dt) => Engine.Frame(dt);
    public static void RegisterScene(string name, Action build) => Engine.Scenes[name] = build;
    public static void RegisterResource(string path, Object asset) => Engine.Assets[path] = asset;

    // Turns an object into a prefab asset: out of the scene, never awake or updated, copied by Instantiate.
    public static void MakeAsset(GameObject go)
    {
        go.transform.Siblings.Remove(go.transform);
        go.transform.m_Parent = null;
        go.m_IsAsset = true;
        Engine.Prefabs.Add(go);
    }

    public static void SetPointer(Vector2 screenPos) => Input.s_Pointer = screenPos;
    public static void SetButton(bool down)
    {
        Input.s_Down |= down && !Input.s_Button;
        Input.s_Up |= !down && Input.s_Button;
        Input.s_Button = down;
    }

    // A pointer click on go (if active in the hierarchy) to its active, enabled click handlers.
    public static void Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        bool inFrame = Engine.InFrame;
        Engine.InFrame = true;
        foreach (Component c in go.m_Components.ToArray())
        {
            try { if (c is IPointerClickHandler h && (!(c is Behaviour b) || b.isActiveAndEnabled)) h.OnPointerClick(new PointerEventData { position = Input.s_Pointer }); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }
        Engine.InFrame = inFrame;
    }

    // The scene's root objects in creation order.
    public static IEnumerable<GameObject> Roots => Engine.Roots.Select(t => t.gameObject).ToList();
}

internal sealed class Timer
{
    public MonoBehaviour Owner;
    public string Method;
    public double Due;
}

internal static class Engine
{
    internal static readonly List<Transform> Roots = new();
    internal static readonly List<GameObject> Prefabs = new();
    internal static readonly List<MonoBehaviour> Behaviours = new();
    internal static readonly List<Camera> Cameras = new();
    internal static readonly List<Collider> Colliders = new();
    internal static readonly List<Rigidbody> Bodies = new();
    internal static readonly List<Timer> Timers = new();
    internal static readonly Dictionary<string, Action> Scenes = new();
    internal static readonly Dictionary<string, Object> Assets = new();
    static readonly List<Object> s_Pending = new();
    internal static bool InFrame;
    static string s_NextScene;

    internal static void Reset()
    {
        foreach (Transform t in Roots.Concat(Prefabs.Select(g => g.m_Transform)).ToArray()) MarkDead(t);
        Roots.Clear(); Prefabs.Clear(); Behaviours.Clear(); Cameras.Clear(); Colliders.Clear(); Bodies.Clear();
        Timers.Clear(); Scenes.Clear(); Assets.Clear(); s_Pending.Clear();
        s_NextScene = null;
        InFrame = false;
        Time.s_Time = Time.s_Unscaled = 0;
        Time.s_Delta = 0;
        Time.s_Scale = 1;
        Time.s_Frame = 0;
        Input.s_Button = Input.s_Down = Input.s_Up = false;
        Input.s_Pointer = Vector3.zero;
        PlayerPrefs.Drop();
        Physics.Reset();
        Application.targetFrameRate = -1;
        RenderTexture.active = null;
    }
    static void MarkDead(Transform t)
    {
        foreach (Component c in t.gameObject.m_Components) c.m_Destroyed = true;
        t.gameObject.m_Destroyed = true;
        foreach (Transform ch in t.m_Children) MarkDead(ch);
    }

    internal static void Frame(float dt)
    {
        InFrame = true;
        Time.s_Frame++;
        Time.s_Unscaled += dt;
        Time.s_Delta = dt * Time.s_Scale;
        Time.s_Time += Time.s_Delta;
        RunTimers();
        foreach (MonoBehaviour b in Behaviours.ToArray())
            if (b.Live && !b.m_Started) { b.m_Started = true; Send(b, "Start"); }
        Each("Update");
        if (Time.s_Delta > 0)
        {
            Each("FixedUpdate");
            Physics.Step(Time.s_Delta);
        }
        ProcessDestroys();
        if (s_NextScene != null)
        {
            string name = s_NextScene;
            s_NextScene = null;
            DoLoad(name);
        }
        Input.s_Down = Input.s_Up = false;
        Behaviours.RemoveAll(x => x.m_Destroyed);
        Cameras.RemoveAll(x => x.m_Destroyed);
        Colliders.RemoveAll(x => x.m_Destroyed);
        Bodies.RemoveAll(x => x.m_Destroyed);
        InFrame = false;
    }
    static void Each(string message)
    {
        foreach (MonoBehaviour b in Behaviours.ToArray()) if (b.Live && b.m_Started) Send(b, message);
    }

    // ---- components and the life cycle

    internal static void Attach(GameObject g, Component c)
    {
        c.m_GameObject = g;
        if (c is Transform t) { g.m_Transform = t; g.m_Components.Insert(0, t); return; }
        g.m_Components.Add(c);
        if (c is MonoBehaviour b) Behaviours.Add(b);
        else if (c is Camera cam) Cameras.Add(cam);
        else if (c is Collider col) Colliders.Add(col);
        else if (c is Rigidbody r) Bodies.Add(r);
    }

    // Awake, once, for the components under g that are now first active in the hierarchy (a snapshot: Awakes may re-parent).
    internal static void Refresh(GameObject g)
    {
        var list = new List<GameObject>();
        Collect(g.m_Transform, list);
        foreach (GameObject x in list) foreach (Component c in x.m_Components.ToArray()) Sync(c);
    }
    static void Collect(Transform t, List<GameObject> list)
    {
        list.Add(t.gameObject);
        foreach (Transform c in t.m_Children) Collect(c, list);
    }
    internal static void Sync(Component c)
    {
        if (c.m_Awoken || c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
        c.m_Awoken = true;
        Send(c, "Awake");
    }

    static readonly Dictionary<(Type, string), (MethodInfo, bool)> s_Messages = new();

    // A message method by name, whatever its access: the most derived declaration, called once (virtual dispatch).
    static (MethodInfo, bool) FindMessage(Type type, string name)
    {
        if (s_Messages.TryGetValue((type, name), out var found)) return found;
        MethodInfo m = null;
        for (Type k = type; m == null && k != typeof(MonoBehaviour); k = k.BaseType)
            m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
        return s_Messages[(type, name)] = (m, m != null && m.GetParameters().Length == 1);
    }

    // Calls a message on a behaviour; an exception goes to stderr and the frame goes on, as in the engine.
    internal static bool Send(Component c, string name, object arg = null)
    {
        if (!(c is MonoBehaviour)) return false;
        (MethodInfo m, bool withArg) = FindMessage(c.GetType(), name);
        if (m == null) return false;
        try { m.Invoke(c, withArg ? new[] { arg } : null); }
        catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        return true;
    }
    internal static void SendAll(GameObject g, string name, object arg)
    {
        foreach (Component c in g.m_Components.ToArray()) if (c.m_Awoken && !c.m_Destroyed) Send(c, name, arg);
    }

    // Due Invokes in time order; a destroyed object's are dropped.
    static void RunTimers()
    {
        foreach (Timer t in Timers.OrderBy(x => x.Due).ToArray())
        {
            if (t.Due > Time.s_Time || !Timers.Remove(t) || Object.IsNull(t.Owner)) continue;
            if (!Send(t.Owner, t.Method)) Console.Error.WriteLine("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.Method + " couldn't be called.");
        }
    }

    // ---- Destroy

    internal static void Destroy(Object o)
    {
        if (Object.IsNull(o) || o.m_PendingDestroy || o is Transform) return;
        o.m_PendingDestroy = true;
        s_Pending.Add(o);
    }
    static void ProcessDestroys()
    {
        while (s_Pending.Count > 0)
        {
            Object[] all = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (Object o in all) DestroyNow(o);
        }
    }
    static void DestroyNow(Object o)
    {
        if (Object.IsNull(o)) return;
        if (o is Component c) c.m_GameObject.m_Components.Remove(c);
        if (o is GameObject g)
        {
            g.m_Transform.Siblings.Remove(g.m_Transform);
            Prefabs.Remove(g);
            MarkDead(g.m_Transform);
        }
        o.m_Destroyed = true;
    }

    // ---- scenes

    internal static void LoadScene(string name)
    {
        if (!Scenes.ContainsKey(name)) Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded because it has not been registered.");
        else if (InFrame) s_NextScene = name;
        else DoLoad(name);
    }
    static void DoLoad(string name)
    {
        ProcessDestroys();
        foreach (Transform r in Roots.ToArray()) if (!r.gameObject.m_Keep) DestroyNow(r.gameObject);
        Scenes[name]();
    }

    // ---- Instantiate

    // A copy of the whole hierarchy (for a component: of its object), returned as the same type; the root's name

    // gets "(Clone)". Awake runs after the whole copy is built, if it is active.
    internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion rotation) where T : Object
    {
        if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
        if (src == null)
        {
            Object o = original.CloneShallow();
            o.m_Id = Object.NewId();
            o.m_PendingDestroy = false;
            o.name = original.name + "(Clone)";
            return (T)o;
        }
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        GameObject root = CloneTree(src, null, map);
        foreach (KeyValuePair<Object, Object> kv in map)
            if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, sc.GetType(), map, 0);
        root.name = src.name + "(Clone)";
        Transform rt = root.m_Transform;
        if (position.HasValue)
        {
            rt.m_LocalPosition = position.Value;
            rt.m_LocalRotation = Quaternion.Norm(rotation);
        }
        Roots.Add(rt);
        if (parent != null) rt.SetParent(parent, worldPositionStays);
        Refresh(root);
        return (T)map[original];
    }

    static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
    {
        Transform st = src.m_Transform;
        var g = new GameObject(src.name, st is RectTransform ? new RectTransform() : new Transform()) { m_ActiveSelf = src.m_ActiveSelf, tag = src.tag };
        Transform t = g.m_Transform;
        st.CopyPose(t);
        map[src] = g;
        map[st] = t;
        if (parent != null)
        {
            t.m_Parent = parent;
            parent.m_Children.Add(t);
        }
        foreach (Component c in src.m_Components)
        {
            if (c is Transform || c.m_Destroyed) continue;
            var n = (Component)Activator.CreateInstance(c.GetType(), true);
            Attach(g, n);
            map[c] = n;
        }
        foreach (Transform ch in st.m_Children) CloneTree(ch.gameObject, t, map);
        return g;
    }

    static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

    // The game's classes: serialized fields only (public or [SerializeField]; not static, readonly or [NonSerialized]).

    // The engine's own components: all their fields but [NonSerialized] ones.
    static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
    {
        for (Type k = type; k != typeof(Component) && k != typeof(object); k = k.BaseType)
        {
            bool engine = k.Assembly == s_EngineAssembly;
            foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || !engine && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                if (Copy(f.GetValue(src), f.FieldType, map, engine, depth, out object v)) f.SetValue(dst, v);
            }
        }
    }

    // Object references into the copied hierarchy point to the copies, others stay; arrays and lists are new;

    // [Serializable] plain classes are copied by value (a missing one becomes a new one, as the engine's

    // serializer does). False: not a serialized type; the field keeps its initial value.
    static bool Copy(object v, Type t, Dictionary<Object, Object> map, bool engine, int depth, out object r)
    {
        r = v;
        if (typeof(Object).IsAssignableFrom(t))
        {
            if (v is Object o && map.TryGetValue(o, out Object c)) r = c;
            return true;
        }
        if (t == typeof(string) && !engine) r = v ?? "";
        if (t == typeof(string) || t.IsValueType) return true;
        Type e = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        if (e != null)
        {
            var list = (IList)v;
            if (list == null && engine) return true;
            IList copy = t.IsArray ? Array.CreateInstance(e, list == null ? 0 : list.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; list != null && i < list.Count; i++)
            {
                if (!Copy(list[i], e, map, engine, depth + 1, out object x)) return false;
                if (t.IsArray) copy[i] = x;
                else copy.Add(x);
            }
            r = copy;
            return true;
        }
        if (engine) return true;
        if (!t.IsDefined(typeof(SerializableAttribute), false) || t.IsGenericType || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly) return false;
        r = null;
        if (depth > 7) return true;
        r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        if (v != null) CopyFields(v, r, t, map, depth + 1);
        return true;
    }
}
