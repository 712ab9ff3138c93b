/*
 * Builds one GC_UISocialLi per social link from the URLs in GC.Config and lays them out in a
 * centred row; Del later detaches each item's click handler.
 */
using UnityEngine;

public class GC_UISocial : PelveVia.UI.GC_UIWeiget
{
    // ----
    public GC_UISocialLi liPrefab;
    // ----

    GC_UISocialLi[] m_Lis;

    void Start()
    {

        // Every entry is built even when its URL is empty; the item itself greys out in that case.
        string[][] urls = new string[][]{

            new string[]{"taptap",GC.Config.taptapURL},
            new string[]{"bilibili",GC.Config.bilibiliURL},
            new string[]{"youtube",GC.Config.youtubeURL},
            new string[]{"facebook",GC.Config.facebookURL},
            new string[]{"twitter",GC.Config.twitterURL},

        };

        int len = urls.Length;
        int w = 80;
        Vector3 vc = Vector3.zero;
        m_Lis = new GC_UISocialLi[len];
        for(int i = 0;i < len;i++)
        {
            Vector2 rt = Vector2.zero;
            // Items are 80 apart and centred on the parent: with five items the x positions are
            // -160, -80, 0, 80 and 160.
            rt.x = i*w - len/2.0f*w + w/2;
            rt.y = 0;

            GC_UISocialLi li = Instantiate(liPrefab, vc, Quaternion.identity);
            li.T.SetParent(T, false);
            li.RT.anchoredPosition = rt;
            li.Init(urls[i]);
            li.Btn.MarkInitPos();
            m_Lis[i] = li;
        }


    }

    public void Del()
    {
        // m_Lis is null until Start has run, so Del does nothing before then.
        if(m_Lis != null)
        {
            for(int i = 0;i < m_Lis.Length;i++)
            {
                m_Lis[i].Del();
            }
        }
    }
}
