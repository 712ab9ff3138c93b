using UnityEngine;

namespace PelveVia.Director
{
    /// <summary>
    /// On the main camera (Camera Rig/Cameraman/Main Camera): moves the rig onto a target.
    /// </summary>
    public class GC_Camera : GC_Entity
    {
        private Transform m_Target;

        public void SetTarget(Transform t)
        {
            m_Target = t;
            Follow();
        }

        /// <summary>The camera's grandparent, or the nearest ancestor there is.</summary>
        public Transform Rig
        {
            get
            {
                Transform r = T;
                for (int i = 0; i < 2 && r.parent != null; i++) r = r.parent;
                return r;
            }
        }

        public override void OnUpdate()
        {
            Follow();
        }

        void Follow()
        {
            if (m_Target != null) Rig.position = m_Target.position;
        }
    }
}
