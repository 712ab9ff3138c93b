using UnityEngine;
using UnityEngine.UI;

namespace PelveVia.UI
{
    /// <summary>
    /// Moves the alpha of the object's Image (or Text) from one value to another.
    /// </summary>
    public class GC_UIEffectFade : GC_UIEffectPart
    {
        private float m_Step;
        private float m_From;
        private float m_To;
        private float m_Delay;
        private float m_Alpha;
        private Graphic m_Graphic;

        public GC_UIEffectFade(GC_UIEffect e) : base(e)
        {
        }

        /// <summary>After delay seconds, alpha goes from from to to by step per update.</summary>
        public void Fade(float step, float from, float to, float delay)
        {
            m_Step = Mathf.Abs(step);
            m_From = from;
            m_To = to;
            m_Delay = delay;
        }

        public override void Begin()
        {
            m_Graphic = T.GetComponent<Image>();
            if (m_Graphic == null) m_Graphic = T.GetComponent<Text>();
            m_Alpha = m_From;
            SetAlpha();
        }

        public override bool Step(float time)
        {
            if (m_Graphic == null) return false;
            if (time < m_Delay) return true;
            m_Alpha = m_Alpha < m_To ? Mathf.Min(m_Alpha + m_Step, m_To) : Mathf.Max(m_Alpha - m_Step, m_To);
            SetAlpha();
            return m_Alpha != m_To;
        }

        void SetAlpha()
        {
            if (m_Graphic == null) return;
            Color c = m_Graphic.color;
            c.a = m_Alpha;
            m_Graphic.color = c;
        }
    }
}
