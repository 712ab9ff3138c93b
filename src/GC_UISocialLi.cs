/*
 * Social link button: Init picks its icon by name from the "PelveVia" atlas and stores the URL
 * that a click opens.
 */
using UnityEngine;
using UnityEngine.UI;
using PelveVia.UI;

public class GC_UISocialLi : PelveVia.UI.GC_UIWeiget
{
    Image m_Img;
    GC_UIButton m_Btn;
    string m_URL = "";

    void M_Btn_ClickListener(GC_UIButton e)
    {
        if(m_URL != ""){
            Application.OpenURL(m_URL);
        }
        
    }

    public void Init(string[] str)
    {

        // Lookups and the listener are set up on the first Init only, so repeated Init calls add
        // no second listener.
        if(m_Img == null)
        {
            m_Img = T.GetComponent<Image>();
            m_Btn = T.GetComponent<GC_UIButton>();
            m_Btn.ClickListener += M_Btn_ClickListener;
        }

        m_Img.sprite = PelveVia.UI.GC_Atlas.GetSprite("PelveVia", str[0]);
        m_URL = str[1];
        // Empty URL: icon greyed to 30 percent alpha, and clicks do nothing.
        if(str[1] == "")
        {
            Color clr = Color.gray;
            clr.a = 0.3f;
            m_Img.color = clr;         
        }
    }

    public GC_UIButton Btn{
        get{ return m_Btn; }
    }

    public void Del()
    {
        m_Btn.ClickListener -= M_Btn_ClickListener;
    }
}
