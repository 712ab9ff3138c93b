using System.Collections.Generic;
using UnityEngine;

namespace PelveVia.UI
{
    /// <summary>
    /// Opens forms and places widgets on the canvas: widgets in the "Weiget" layer, forms above.
    /// </summary>
    public class GC_UIManager : GC_BaseManager
    {
        /// <summary>The 1280×720 screen canvas, set by the scene.</summary>
        public Canvas canvas;

        private Transform m_WeigetLayer;
        private Transform m_FormLayer;
        private List<GC_UIForm> m_Forms = new List<GC_UIForm>();

        public override void GC_Init()
        {
            m_WeigetLayer = Layer("Weiget");
            m_FormLayer = Layer("Form");
            GC.Trace.Log("UI Init");
        }

        Transform Layer(string name)
        {
            Transform t = canvas.transform.Find(name);
            if (t == null) t = NewRect(name, canvas.transform);
            return t;
        }

        static Transform NewRect(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        /// <summary>
        /// Opens the form prefab named path (tag when path is empty) and remembers it by tag.
        /// </summary>
        public GC_UIForm Open(string tag, string path = "")
        {
            GameObject go = GC.Prefab.Get(path == "" ? tag : path);
            if (go == null) return null;
            go.transform.SetParent(m_FormLayer, false);
            GC_UIForm form = go.GetComponent<GC_UIForm>();
            form.Tag = tag;
            m_Forms.Add(form);
            form.FormOpen();
            return form;
        }

        public void FormClose(GC_UIForm form)
        {
            if (form != null) form.FormClose();
        }

        /// <summary>Closes every open form opened with tag.</summary>
        public void FormCloseByTag(string tag)
        {
            foreach (GC_UIForm f in m_Forms.ToArray())
            {
                if (f != null && f.Tag == tag) f.FormClose();
            }
        }

        /// <summary>Drops a form from the open list; called as it is removed.</summary>
        public void Forget(GC_UIForm form)
        {
            m_Forms.Remove(form);
            m_Forms.RemoveAll(f => f == null);
        }

        /// <summary>A new widget from the prefab named name.</summary>
        public GameObject GetWeiget(string name)
        {
            return GC.Prefab.Get(name);
        }

        /// <summary>Puts a widget in the named group of the widget layer.</summary>
        public void AddWeigetIntoGroup(Transform t, string group)
        {
            Transform g = m_WeigetLayer.Find(group);
            if (g == null) g = NewRect(group, m_WeigetLayer);
            t.SetParent(g, false);
        }

        /// <summary>Destroys every widget in every group.</summary>
        public void RemoveAllWeiget()
        {
            for (int i = 0; i < m_WeigetLayer.childCount; i++)
            {
                Global.DelAllChild(m_WeigetLayer.GetChild(i));
            }
        }

        /// <summary>Puts go under parent; it is destroyed with form.</summary>
        public void AddCoverPrefab(GameObject go, Transform parent, GC_UIForm form)
        {
            go.transform.SetParent(parent, false);
            form.AddCover(go);
        }
    }
}
