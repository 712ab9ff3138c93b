/*
 * One tutorial row. Init places it by its row number, darkens even rows, fills the icon and texts
 * from the entry, and starts a staggered pop-in from 70% scale.
 */
using UnityEngine;

using UnityEngine.UI;

using PelveVia.UI;

 

public class UI_CourseTd : GC_UIWeiget

{

    public Image bg;

    public Image colorIcon;

    public Text titleTxt;

    public Text infoTxt;

 

    public void Init(PhysicBoxColor_Setting.Li li, int i)

    {

        Vector2 v = Vector2.zero;

        v.x = 0;

        // Rows stack 80 units apart, so row 3 sits at y = -240.
        v.y = -80 * i;

        RT.anchoredPosition = v;

        if (i % 2 == 0)

        {

            Color c = bg.color;

            // Even rows get 80% brightness so alternate rows are easier to tell apart.
            c.r *= 0.8f;

            c.g *= 0.8f;

            c.b *= 0.8f;

 

            bg.color = c;

        }

 

        colorIcon.color = li.colorUI;

        titleTxt.text = li.title;

        infoTxt.text = li.info;

 

        var e = GC_UIEffect.Get(G);

        var d = new GC_UIEffectDamping(e);

        d.Damping(Vector2.zero, 1.0f, 0.1f, 0.9f);

        RT.localScale = new Vector3(0.7f, 0.7f, 0.7f);

 

        // Each row waits i × 0.1 s before animating, so row 3 starts after 0.3 s.
        e.InvRun(i * 0.1f);

    }

}
