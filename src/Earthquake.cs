using UnityEngine;

/// <summary>
/// Shakes its object's local position around its rest position for a number of updates.
/// </summary>
public class Earthquake : GC_GameEntity
{
    private Vector3 m_Rest;
    private float m_Amplitude;
    private float m_Damping;
    private int m_Count;

    public static Earthquake Get(GameObject go)
    {
        Earthquake e = go.GetComponent<Earthquake>();
        if (e == null) e = go.AddComponent<Earthquake>();
        return e;
    }

    /// <summary>
    /// Shakes by up to amplitude, which is multiplied by damping each update, for count updates.
    /// </summary>
    public void Quake(float amplitude, float damping, int count)
    {
        // A quake during a quake keeps the first rest position.
        if (m_Count <= 0) m_Rest = T.localPosition;
        m_Amplitude = amplitude;
        m_Damping = damping;
        m_Count = count;
    }

    public override void OnGameUpdate()
    {
        if (m_Count <= 0) return;
        m_Count--;
        if (m_Count == 0)
        {
            T.localPosition = m_Rest;
            return;
        }
        Vector3 v = new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1);
        T.localPosition = m_Rest + v * m_Amplitude;
        m_Amplitude *= m_Damping;
    }
}
