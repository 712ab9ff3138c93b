using UnityEngine;

namespace PelveVia.UI
{
    /// <summary>
    /// A spring that moves the object's scale (and anchored position) to a target.
    /// </summary>
    public class GC_UIEffectDamping : GC_UIEffectPart
    {
        /// <summary>Restarts from a small scale each time it settles.</summary>
        public bool IsNeverStop;

        private Vector2 m_Pos;
        private float m_Scale = 1;
        private float m_Spring;
        private float m_Friction;
        private float m_ScaleV;
        private Vector2 m_PosV;

        public GC_UIEffectDamping(GC_UIEffect e) : base(e)
        {
        }

        /// <summary>Springs scale (and anchoredPosition, unless pos is zero) to its target.</summary>
        public void Damping(Vector2 pos, float scale, float spring, float friction)
        {
            m_Pos = pos;
            m_Scale = scale;
            m_Spring = spring;
            m_Friction = friction;
        }

        public override void Begin()
        {
            m_ScaleV = 0;
            m_PosV = Vector2.zero;
        }

        public override bool Step(float time)
        {
            // The scale is read each update, so a scale set just after Run is where it starts.
            float s = T.localScale.x;
            m_ScaleV = (m_ScaleV + (m_Scale - s) * m_Spring) * m_Friction;
            s += m_ScaleV;
            bool isSettled = Mathf.Abs(m_Scale - s) < 0.001f && Mathf.Abs(m_ScaleV) < 0.001f;
            if (m_Pos != Vector2.zero && RT != null)
            {
                Vector2 p = RT.anchoredPosition;
                m_PosV = (m_PosV + (m_Pos - p) * m_Spring) * m_Friction;
                p += m_PosV;
                isSettled &= (m_Pos - p).magnitude < 0.1f && m_PosV.magnitude < 0.1f;
                RT.anchoredPosition = isSettled ? m_Pos : p;
            }
            if (isSettled) s = m_Scale;
            T.localScale = Vector3.one * s;
            if (!isSettled) return true;
            if (!IsNeverStop) return false;
            T.localScale = Vector3.one * m_Scale * 0.1f;
            m_ScaleV = 0;
            return true;
        }
    }
}
