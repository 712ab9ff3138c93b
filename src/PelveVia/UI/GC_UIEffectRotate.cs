using UnityEngine;

namespace PelveVia.UI
{
    /// <summary>
    /// Turns the object by a fixed angle each update, for as long as the effect lives.
    /// </summary>
    public class GC_UIEffectRotate : GC_UIEffectPart
    {
        private Vector3 m_Speed;

        public GC_UIEffectRotate(GC_UIEffect e) : base(e)
        {
        }

        /// <summary>Degrees per update around each axis.</summary>
        public void Rotate(Vector3 speed)
        {
            m_Speed = speed;
        }

        public override bool Step(float time)
        {
            T.Rotate(m_Speed);
            return true;
        }
    }
}
