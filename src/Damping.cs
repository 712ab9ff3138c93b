using UnityEngine;

/// <summary>
/// Eases its object's local position and scale towards set targets.
/// </summary>
public class Damping : GC_GameEntity
{
    public bool isScale;
    public bool isPos;
    /// <summary>Share of the remaining gap covered per update.</summary>
    public float speed = 0.1f;

    private Vector3 m_PosTo;
    private float m_ScaleTo = 1;
    private bool m_HasPos;
    private bool m_HasScale;
    private bool m_IsRun = true;

    public static Damping Get(GameObject go)
    {
        Damping d = go.GetComponent<Damping>();
        if (d == null) d = go.AddComponent<Damping>();
        return d;
    }

    public void SetPosTo(Vector3 pos)
    {
        m_PosTo = pos;
        m_HasPos = true;
    }

    public void SetScaleTo(float scale)
    {
        m_ScaleTo = scale;
        m_HasScale = true;
    }

    /// <summary>
    /// Holds the easing until delay seconds have passed.
    /// </summary>
    public void InvInit(float delay)
    {
        m_IsRun = false;
        CancelInvoke("Init");
        Invoke("Init", delay);
    }

    void Init()
    {
        m_IsRun = true;
    }

    public override void OnGameUpdate()
    {
        if (!m_IsRun) return;
        if (isPos && m_HasPos)
            T.localPosition = Vector3.Lerp(T.localPosition, m_PosTo, speed);
        if (isScale && m_HasScale)
            T.localScale = Vector3.one * Global.Lerp(T.localScale.x, m_ScaleTo, speed);
    }
}
