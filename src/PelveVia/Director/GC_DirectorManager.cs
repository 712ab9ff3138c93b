using UnityEngine;

namespace PelveVia.Director
{
    /// <summary>
    /// Sound playback and the main camera with its rig.
    /// </summary>
    public class GC_DirectorManager : GC_BaseManager
    {
        public GC_Sound Sound { get; private set; }

        private GC_Camera m_Cam;

        public override void GC_Init()
        {
            Sound = new GC_Sound(T);
            GC.Trace.Log("Director Init");
        }

        /// <summary>The GC_Camera on the main camera, found again after a scene change.</summary>
        public GC_Camera Cam
        {
            get
            {
                if (m_Cam == null && Camera.main != null) m_Cam = Camera.main.GetComponent<GC_Camera>();
                return m_Cam;
            }
        }

        /// <summary>The camera's parent, the part that shakes.</summary>
        public Transform Cameraman
        {
            get { return Cam.T.parent; }
        }
    }
}
