using System.Collections.Generic;
using UnityEngine;

namespace PelveVia.UI
{
    /// <summary>
    /// A window opened through GC.UI; closing raises closeListener and removes it.
    /// </summary>
    public class GC_UIForm : GC_UIWeiget
    {
        public delegate void CloseHandler(GC_UIForm e);
        public event CloseHandler closeListener;

        /// <summary>The tag it was opened with.</summary>
        public string Tag { get; set; }

        private List<GameObject> m_Covers = new List<GameObject>();
        private bool m_IsClosed;

        /// <summary>Called by GC.UI right after the form is placed.</summary>
        public virtual void FormOpen()
        {
        }

        public virtual void FormClose()
        {
            if (m_IsClosed) return;
            m_IsClosed = true;
            if (closeListener != null) closeListener(this);
            FormDel();
        }

        /// <summary>Destroys the form and its covers.</summary>
        public virtual void FormDel()
        {
            foreach (GameObject go in m_Covers) if (go != null) Destroy(go);
            m_Covers.Clear();
            GC.UI.Forget(this);
            // Hidden at once; Destroy takes effect at the end of the frame.
            G.SetActive(false);
            Destroy(G);
        }

        /// <summary>Adds an object to destroy with the form.</summary>
        public void AddCover(GameObject go)
        {
            m_Covers.Add(go);
        }
    }
}
