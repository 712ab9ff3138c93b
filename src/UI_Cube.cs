/*
 * Pop-up that shows an Hp value for a short random number of updates and then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Cube : PelveVia.UI.GC_UIWeiget
{
    // -------
    public Text digitTxt;
    // -------

    private int m_Count;
    private Color m_Color;
    private Vector3 m_InitScale = new Vector3(1,1,1);

    public override void Awake()
    {
        base.Awake();

        m_Color = digitTxt.color;
    }

    public double Hp { set{
            digitTxt.text = GameData.Double2Str(value);
            G.SetActive(true);
            m_Count = Global.GetRndInt(10,20);
            // Scale factor is 0.8 plus 0.4 times one random value minus 0.4 times another, so
            // between 0.4 and 1.2.
            RT.localScale = m_InitScale * (0.8F + 0.4F * Random.value - 0.4F * Random.value);
        } 
    }

    public override void OnUpdate()
    {
        m_Count--;

        // Setting Hp again reactivates the pop-up and restarts this countdown.
        if(m_Count <= 0) {
            G.SetActive(false);
        }
    }

}
