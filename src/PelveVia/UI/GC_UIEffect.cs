using System.Collections.Generic;
using UnityEngine;

namespace PelveVia.UI
{
    /// <summary>
    /// Runs animation parts (damping, fade, rotate) on its object, one step per update.
    /// </summary>
    public class GC_UIEffect : GC_Entity
    {
        /// <summary>Seconds the effect lasts; 0 runs until every part has finished.</summary>
        public float Life;

        private List<GC_UIEffectPart> m_Parts = new List<GC_UIEffectPart>();
        private bool m_IsRun;
        private float m_StartTime;

        /// <summary>The object's effect, added when it has none.</summary>
        public static GC_UIEffect Get(GameObject go)
        {
            GC_UIEffect e = go.GetComponent<GC_UIEffect>();
            if (e == null) e = go.AddComponent<GC_UIEffect>();
            return e;
        }

        /// <summary>Adds a part; it replaces an earlier part of the same kind.</summary>
        public void Add(GC_UIEffectPart part)
        {
            m_Parts.RemoveAll(p => p.GetType() == part.GetType());
            m_Parts.Add(part);
        }

        public void Run()
        {
            m_IsRun = true;
            m_StartTime = Time.time;
            foreach (GC_UIEffectPart p in m_Parts) p.Begin();
        }

        /// <summary>Runs after delay seconds.</summary>
        public void InvRun(float delay)
        {
            CancelInvoke("Run");
            Invoke("Run", delay);
        }

        public override void OnUpdate()
        {
            if (!m_IsRun) return;
            bool isRunning = false;
            foreach (GC_UIEffectPart p in m_Parts.ToArray())
            {
                if (p.Step(Time.time - m_StartTime)) isRunning = true;
            }
            if (Life > 0) isRunning = Time.time - m_StartTime < Life;
            if (isRunning) return;
            m_IsRun = false;
            m_Parts.Clear();
        }
    }
}
