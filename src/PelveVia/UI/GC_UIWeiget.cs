using System.Collections.Generic;
using UnityEngine;

namespace PelveVia.UI
{
    /// <summary>
    /// A UI piece that can follow a 3D object on screen, hiding its content past VisibleDistance.
    /// </summary>
    public class GC_UIWeiget : GC_Entity
    {
        /// <summary>The world object to stay over; null leaves the widget where it is.</summary>
        public Transform Follow3D;
        /// <summary>Farthest camera distance at which it shows; 0 is no limit.</summary>
        public float VisibleDistance;

        private List<GameObject> m_Hidden = new List<GameObject>();

        public override void Update()
        {
            base.Update();
            if (Follow3D == null) return;
            Camera cam = Camera.main;
            if (cam == null || GC.UI == null || GC.UI.canvas == null) return;
            RT.anchoredPosition = Global.World2UIPoint(Follow3D, GC.UI.canvas, cam);
            Vector3 d = Follow3D.position - cam.transform.position;
            bool hide = Vector3.Dot(d, cam.transform.forward) <= 0
                || (VisibleDistance > 0 && d.magnitude > VisibleDistance);
            if (hide)
            {
                // Hides the children, not itself, so this keeps updating.
                for (int i = 0; i < T.childCount; i++)
                {
                    GameObject c = T.GetChild(i).gameObject;
                    if (!c.activeSelf) continue;
                    c.SetActive(false);
                    m_Hidden.Add(c);
                }
            }
            else if (m_Hidden.Count > 0)
            {
                foreach (GameObject c in m_Hidden) if (c != null) c.SetActive(true);
                m_Hidden.Clear();
            }
        }
    }
}
