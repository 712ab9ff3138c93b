using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace PelveVia.UI
{
    /// <summary>
    /// A clickable UI piece with a "Text" label child and optional "Skin" children.
    /// </summary>
    public class GC_UIButton : GC_Entity, IPointerClickHandler
    {
        public delegate void ClickHandler(GC_UIButton e);
        public event ClickHandler ClickListener;

        /// <summary>A disabled button ignores clicks.</summary>
        public bool IsDisabled;

        private Text m_Label;
        private Vector2 m_InitPos;
        private bool m_IsMarked;

        public string Title
        {
            get { return Label != null ? Label.text : ""; }
            set { if (Label != null) Label.text = value; }
        }

        Text Label
        {
            get
            {
                if (m_Label == null)
                {
                    Transform t = T.Find("Text");
                    if (t != null) m_Label = t.GetComponent<Text>();
                }
                return m_Label;
            }
        }

        /// <summary>Records the rest position that the press nudge springs back to.</summary>
        public void MarkInitPos()
        {
            m_InitPos = RT.anchoredPosition;
            m_IsMarked = true;
        }

        /// <summary>Shows the child Skin/name and hides the other skins.</summary>
        public void ActiveSkin(string name)
        {
            Transform skin = T.Find("Skin");
            if (skin == null) return;
            for (int i = 0; i < skin.childCount; i++)
            {
                Transform c = skin.GetChild(i);
                c.gameObject.SetActive(c.name == name);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsDisabled) return;
            if (m_IsMarked) RT.anchoredPosition = m_InitPos + new Vector2(0, -4);
            if (ClickListener != null) ClickListener(this);
        }

        public override void OnUpdate()
        {
            if (m_IsMarked) RT.anchoredPosition = Vector2.Lerp(RT.anchoredPosition, m_InitPos, 0.3f);
        }
    }
}
