using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a whole number on its Text, after Prefix, optionally counting up to it.
/// </summary>
public class UI_LerpNumber : GC_Entity
{
    public string Prefix = "";

    private Text m_Txt;
    private double m_Now;
    private double m_To;
    private bool m_IsLerp;

    /// <summary>
    /// Shows value; with lerp it counts from the number shown now over the next updates.
    /// </summary>
    public void SetNum(double value, bool lerp)
    {
        m_To = value;
        m_IsLerp = lerp;
        if (m_Txt == null) m_Txt = GetComponent<Text>();
        long shown;
        if (!lerp) m_Now = value;
        else if (long.TryParse(m_Txt.text, out shown)) m_Now = shown;
        Show();
    }

    public override void OnUpdate()
    {
        if (!m_IsLerp) return;
        double step = (m_To - m_Now) * 0.1;
        if (System.Math.Abs(step) < 1) step = System.Math.Sign(m_To - m_Now);
        m_Now += step;
        if (System.Math.Abs(m_To - m_Now) < 1)
        {
            m_Now = m_To;
            m_IsLerp = false;
        }
        Show();
    }

    void Show()
    {
        m_Txt.text = Prefix + (long)m_Now;
    }
}
