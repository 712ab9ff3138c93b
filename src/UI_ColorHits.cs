/*
 * Shows a popup for a colored hit. The background takes the cube's UI color, the title shows the
 * current combo count, and the score is cut to an integer. The title pops in through a damping
 * effect. Each call cancels the pending hide and schedules a new one 3 s later, so back-to-back
 * hits keep the popup open.
 */
using UnityEngine;

using UnityEngine.UI;

using PelveVia.UI;

 

public class UI_ColorHits : GC_UIWeiget

{

    public Image bg;

    public Text titleTxt;

    public Text scoreTxt;

 

    public void ColorHit(Cube cube, float score)

    {

        G.SetActive(true);

 

        Color c = PhysicBoxColor_Setting.Instance.GetLi(cube.PhysicData.color).colorUI;

        bg.color = c;

 

        titleTxt.text = GameData.Instance.Now.colorCombos.ToString();

        scoreTxt.text = "Hits +" + ((int)score);

 

        var e = GC_UIEffect.Get(titleTxt.gameObject);

        var d = new GC_UIEffectDamping(e);

        d.Damping(Vector2.zero, 1.0f, 0.1f, 0.9f);

 

        // Starts the title at a tenth of its current scale just before the effect runs.
        titleTxt.transform.localScale *= 0.1f;

        e.Run();

 

        CancelInvoke("Hide");

        Invoke("Hide", 3);

    }

    

    void Hide()

    {

        G.SetActive(false);

    }

}
