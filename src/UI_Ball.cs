/*
 * Shows a random number from Global.GetRndInt(1000,10000) when the widget starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Ball : PelveVia.UI.GC_UIWeiget
{
    // -------
    public Text digitTxt;
    // -------
    void Start()
    {

        digitTxt.text = Global.GetRndInt(1000,10000).ToString();

    }


}
