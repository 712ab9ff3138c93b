using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its object's Image in or out, one step per update.
/// </summary>
public class Fade : GC_Entity
{
    public delegate void EventHandler(Fade e);
    /// <summary>Raised once when a FadeIn reaches its target.</summary>
    public event EventHandler FadeinFinishListener;

    private Image m_Img;
    private float m_Alpha;
    private float m_Step;
    private float m_To;
    private bool m_IsRun;

    /// <summary>
    /// Raises alpha by step per update until it reaches to (which may pass 1 to hold a while).
    /// </summary>
    public void FadeIn(float step, float to)
    {
        Begin(Mathf.Abs(step), to);
    }

    /// <summary>
    /// Lowers alpha by step per update down to 0.
    /// </summary>
    public void FadeOut(float step)
    {
        Begin(-Mathf.Abs(step), 0);
    }

    void Begin(float step, float to)
    {
        if (m_Img == null) m_Img = GetComponent<Image>();
        m_Alpha = m_Img.color.a;
        m_Step = step;
        m_To = to;
        m_IsRun = true;
    }

    public override void OnUpdate()
    {
        if (!m_IsRun) return;
        m_Alpha += m_Step;
        bool isEnd = m_Step > 0 ? m_Alpha >= m_To : m_Alpha <= m_To;
        if (isEnd) m_Alpha = m_To;
        Color c = m_Img.color;
        c.a = Mathf.Clamp01(m_Alpha);
        m_Img.color = c;
        if (!isEnd) return;
        m_IsRun = false;
        if (m_Step > 0 && FadeinFinishListener != null) FadeinFinishListener(this);
    }
}
