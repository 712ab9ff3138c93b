/*
 * One row of the end-of-mission colour table: Init places and shades the row, shows its colour's
 * broken-cube count, pops it in and later counts up its score.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MIssionFinish_CubeTd : PelveVia.UI.GC_UIWeiget
{
    // -------
    public Image colorIcon;
    public Text colorText;
    public UI_LerpNumber scoreTxt;
    // -------

    PhysicBoxColor m_CubeColor;

    
    public void Init(PhysicBoxColor c,int i){

        m_CubeColor = c;

        // Odd rows drop the background alpha to 0.8, giving alternating stripes.
        if (i % 2 == 1)
        {
            Color clr = T.GetComponent<Image>().color;
            clr.a = 0.8F;
            T.GetComponent<Image>().color = clr;
        }

        Vector2 vc2 = Vector2.zero;
        // Rows are 52 apart downward, e.g. row 3 sits at y -156.
        vc2.y = -52 * i;
        RT.anchoredPosition = vc2;


        // The colour's GetHashCode is used as the index into the per-colour arrays.
        colorText.text = GameData.Instance.Now.breakCubeColor[m_CubeColor.GetHashCode()].ToString();

        Color col = PhysicBoxColor_Setting.Instance.GetLi(m_CubeColor).colorUI;
        colorIcon.color = col;

        PelveVia.UI.GC_UIEffect uips = PelveVia.UI.GC_UIEffect.Get(G);
        PelveVia.UI.GC_UIEffectDamping uip = new PelveVia.UI.GC_UIEffectDamping(uips);
        uip.Damping(Vector2.zero, 1.3f, 0.1f, 0.9f);
        // Row i pops in after i*0.2 seconds and starts its score count after i*0.4, so row 3 at
        // 0.6 and 1.2 seconds.
        uips.InvRun(i*0.2f);

        Invoke("ScoreDo",i * 0.4f);



    }

    void ScoreDo()
    {
        scoreTxt.Prefix = "+";
        scoreTxt.SetNum(GameData.Instance.Now.breakCubeColorScore[m_CubeColor.GetHashCode()],true);
    }


}
