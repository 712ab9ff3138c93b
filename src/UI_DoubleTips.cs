/*
 * Shows the current score multiplier and five ball images marking how many doubling balls have
 * been collected. Awake finds the images at Ball/1 through Ball/5 and uses the first one's color
 * as the shared base. Open activates the widget, refreshes it and pops in the title. Refresh can
 * also be called on its own to update it in place.
 */
using UnityEngine;
using UnityEngine.UI;
using PelveVia.UI;

public class UI_DoubleTips : GC_UIWeiget
{
    public Text doubleTitle;

    Image[] m_Ball5s;
    Color m_BallInitColor;

    public override void Awake()
    {
        base.Awake();

        m_Ball5s = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            m_Ball5s[i] = T.Find("Ball/" + (i + 1)).GetComponent<Image>();
        }

        m_BallInitColor = m_Ball5s[0].color;
    }

    public void Open()
    { 
        G.SetActive(true);
        Refresh();

        var e = GC_UIEffect.Get(doubleTitle.gameObject);
        var d = new GC_UIEffectDamping(e);
        d.Damping(Vector2.zero, 1.0f, 0.1f, 0.9f);

        doubleTitle.transform.localScale *= 0.1f;
        e.Run();
        
    }

    public void Refresh()
    {
        doubleTitle.text = "X" + GameData.Instance.Now.scoreDoubleX;

        for (int i = 0; i < 5; i++)
        {
            // One color value is reused for all five images, so the alpha is reset on every pass.
            // With scoreDoubleBallSum = 2, balls 1 and 2 get 0.5 and the other three get 0.15. Any
            // value of 5 or more lights all five.
            m_BallInitColor.a = 0.15f;
            if (i < GameData.Instance.Now.scoreDoubleBallSum)
            {
                m_BallInitColor.a = 0.5f;
            }
            m_Ball5s[i].color = m_BallInitColor;
        }
    }

    public void Close()
    { 
        G.SetActive(false);
    }
}
