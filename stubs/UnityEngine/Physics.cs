// Engine stand-in (plain): bodies that move by velocity (and gravity), world-axis box colliders, OnCollisionEnter and Raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float mass = 1;
    public bool useGravity = true, isKinematic;
}

public class PhysicMaterial : Object { }

public class Collider : Component
{
    public bool enabled = true, isTrigger;
    // The body on this object or on a parent.
    public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
}

public class BoxCollider : Collider
{
    public Vector3 center, size = Vector3.one;

    // A world-axis box: the centre moves with the transform, the size is scaled by lossyScale (rotation ignored).
    internal void Box(out Vector3 min, out Vector3 max)
    {
        Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
        s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        min = c - s;
        max = c + s;
    }
}

// What the other side of a collision is.
public class Collision
{
    internal Collision(Collider other) { collider = other; }
    public Collider collider { get; }
    public GameObject gameObject => collider.gameObject;
    public Transform transform => collider.transform;
    public Rigidbody rigidbody => collider.attachedRigidbody;
}

public struct RaycastHit
{
    public Vector3 point { get; set; }
    public float distance { get; set; }
    public Collider collider { get; set; }
    public Transform transform => collider == null ? null : collider.transform;
}

public static class Physics
{
    public static Vector3 gravity = new(0, -9.81f, 0);
    static HashSet<(int, int)> s_Touching = new();

    internal static void Reset() => s_Touching.Clear();
    static bool Solid(Collider c) => !c.m_Destroyed && c.enabled && !c.isTrigger && c is BoxCollider && c.gameObject.activeInHierarchy;
    static bool Moving(Rigidbody r) => r != null && !r.isKinematic;

    // Moves non-kinematic bodies, then sends OnCollisionEnter to both objects of every pair of solid boxes

    // that began to overlap this step, when at least one of them has a non-kinematic body.
    internal static void Step(float dt)
    {
        foreach (Rigidbody r in Engine.Bodies.ToArray())
        {
            if (r.m_Destroyed || r.isKinematic || !r.gameObject.activeInHierarchy) continue;
            if (r.useGravity) r.velocity += gravity * dt;
            // Bodies only move by velocity. Overlapping boxes are never pushed apart and
            // velocities never change on contact, unlike Unity's solver, which resolves
            // collisions.
            r.transform.position += r.velocity * dt;
        }
        var boxes = new List<(BoxCollider c, Rigidbody r, Vector3 min, Vector3 max)>();
        foreach (Collider c in Engine.Colliders)
        {
            if (!Solid(c)) continue;
            ((BoxCollider)c).Box(out Vector3 min, out Vector3 max);
            boxes.Add(((BoxCollider)c, c.attachedRigidbody, min, max));
        }
        boxes.Sort((a, b) => a.min.x.CompareTo(b.min.x));
        var now = new HashSet<(int, int)>();
        var enter = new List<(BoxCollider, BoxCollider)>();
        for (int i = 0; i < boxes.Count; i++)
            for (int j = i + 1; j < boxes.Count && boxes[j].min.x < boxes[i].max.x; j++)
            {
                var a = boxes[i];
                var b = boxes[j];
                if (!Moving(a.r) && !Moving(b.r) || a.r != null && ReferenceEquals(a.r, b.r)) continue;
                if (a.min.y >= b.max.y || b.min.y >= a.max.y || a.min.z >= b.max.z || b.min.z >= a.max.z) continue;
                var key = (Math.Min(a.c.m_Id, b.c.m_Id), Math.Max(a.c.m_Id, b.c.m_Id));
                now.Add(key);
                if (!s_Touching.Contains(key)) enter.Add((a.c, b.c));
            }
        s_Touching = now;
        foreach (var (a, b) in enter)
        {
            Notify(a, b);
            Notify(b, a);
        }
    }
    static void Notify(Collider self, Collider other)
    {
        if (self.m_Destroyed || other.m_Destroyed) return;
        Engine.SendAll(self.gameObject, "OnCollisionEnter", new Collision(other));
        Rigidbody r = self.attachedRigidbody;
        if (r != null && r.gameObject != self.gameObject) Engine.SendAll(r.gameObject, "OnCollisionEnter", new Collision(other));
    }

    // The nearest solid box along the ray (a box that holds the origin is not hit).
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
    {
        hitInfo = default(RaycastHit);
        Vector3 d = direction.normalized;
        foreach (Collider c in Engine.Colliders)
        {
            // Triggers and non-box colliders are skipped here, while Unity's raycast by default
            // also hits triggers and colliders of any shape.
            if (!Solid(c)) continue;
            ((BoxCollider)c).Box(out Vector3 min, out Vector3 max);
            float tmin = 0, tmax = Math.Min(maxDistance, hitInfo.collider == null ? float.MaxValue : hitInfo.distance);
            bool entered = false;
            for (int k = 0; k < 3 && tmin <= tmax; k++)
            {
                float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z, v = k == 0 ? d.x : k == 1 ? d.y : d.z;
                float lo = k == 0 ? min.x : k == 1 ? min.y : min.z, hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
                if (Math.Abs(v) < 1e-9f) { if (o < lo || o > hi) tmin = float.MaxValue; continue; }
                float t1 = Math.Min((lo - o) / v, (hi - o) / v), t2 = Math.Max((lo - o) / v, (hi - o) / v);
                if (t1 > tmin) { tmin = t1; entered = true; }
                tmax = Math.Min(tmax, t2);
            }
            if (entered && tmin <= tmax) hitInfo = new RaycastHit { point = origin + d * tmin, distance = tmin, collider = c };
        }
        return hitInfo.collider != null;
    }
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
}
