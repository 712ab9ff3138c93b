// Engine stand-in (plain): Transform and RectTransform (hierarchy, local and world pose).
using System.Collections.Generic;

namespace UnityEngine;

// World position, rotation and scale come from the parents; children keep their order.
public class Transform : Component
{
    internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
    internal Quaternion m_LocalRotation = Quaternion.identity;
    internal Transform m_Parent;
    internal List<Transform> m_Children = new();

    internal Transform() { }
    internal virtual void CopyPose(Transform to)
    {
        to.m_LocalPosition = m_LocalPosition;
        to.m_LocalRotation = m_LocalRotation;
        to.m_LocalScale = m_LocalScale;
    }
    internal List<Transform> Siblings => m_Parent != null ? m_Parent.m_Children : gameObject.m_IsAsset ? new List<Transform>() : Engine.Roots;

    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = Quaternion.Norm(value); }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
    public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
    public Vector3 position
    {
        get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
        set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
        set => m_LocalRotation = m_Parent == null ? Quaternion.Norm(value) : Quaternion.Inverse(m_Parent.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    /// <summary>
    /// Multiplies scales component by component and ignores rotation, while Unity's lossyScale
    /// takes rotation into account, so the two differ under a rotated, non-uniformly scaled parent.
    /// </summary>
    public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
        return m_Parent == null ? v : m_Parent.TransformPoint(v);
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 q = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - m_LocalPosition);
        return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
    }
    static float Div(float a, float b) => b == 0 ? 0 : a / b;

    // Moves along the object's own axes.
    public void Translate(Vector3 translation) => position += rotation * translation;
    // Turns about the object's own axes.
    public void Rotate(Vector3 eulers) => m_LocalRotation = Quaternion.Norm(m_LocalRotation * Quaternion.Euler(eulers));
    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 worldPosition)
    {
        Vector3 d = worldPosition - position;
        if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
    }

    public Transform parent { get => m_Parent; set => SetParent(value, true); }
    public Transform root => m_Parent == null ? this : m_Parent.root;
    public int childCount => m_Children.Count;
    public Transform GetChild(int index) => m_Children[index];

    // A child by name or by a path "A/B", whether active or not.
    public Transform Find(string n)
    {
        Transform t = this;
        foreach (string part in n.Split('/'))
            if ((t = t.m_Children.Find(c => c.name == part)) == null) return null;
        return t;
    }

    public void SetParent(Transform p) => SetParent(p, true);
    // worldPositionStays: keep the world pose; else keep the local values.
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (IsNull(p)) p = null;
        if (ReferenceEquals(p, m_Parent)) return;
        for (Transform a = p; a != null; a = a.m_Parent) if (a == this) return;
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        Siblings.Remove(this);
        m_Parent = p;
        Siblings.Add(this);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
        }
        Engine.Refresh(gameObject);
    }
}

// A UI transform; anchoredPosition is the local x/y (anchors and pivot at the centre).
public sealed class RectTransform : Transform
{
    public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    public Vector2 anchoredPosition
    {
        get => m_LocalPosition;
        set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
    }
    internal override void CopyPose(Transform to)
    {
        base.CopyPose(to);
        ((RectTransform)to).sizeDelta = sizeDelta;
    }
}
