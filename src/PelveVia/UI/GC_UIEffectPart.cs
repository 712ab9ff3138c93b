using UnityEngine;

namespace PelveVia.UI
{
    /// <summary>
    /// One animation of a GC_UIEffect; constructing it adds it to the effect.
    /// </summary>
    public abstract class GC_UIEffectPart
    {
        protected GC_UIEffect Effect { get; private set; }
        protected Transform T { get { return Effect.T; } }
        protected RectTransform RT { get { return Effect.RT; } }

        protected GC_UIEffectPart(GC_UIEffect e)
        {
            Effect = e;
            e.Add(this);
        }

        /// <summary>Called when the effect runs.</summary>
        public virtual void Begin()
        {
        }

        /// <summary>One update, time seconds after the run began; false once finished.</summary>
        public abstract bool Step(float time);
    }
}
