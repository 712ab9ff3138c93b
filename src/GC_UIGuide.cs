/*
 * Shows guide steps one at a time. Open hides every step, opens the step at m_ActiveId and then
 * advances the index. Next destroys the guide after the last step.
 */
using UnityEngine;
using PelveVia.UI;

public class GC_UIGuide : GC_UIWeiget {

	public GC_UIGuideLi[] guideLis;
	public int m_ActiveId;
	public static GC_UIGuide Instance { get; set; }

	public override void Awake()
	{
        base.Awake();
		Instance = this;
	}

	public void Open()
	{
        G.SetActive(true);
        for (var i=0; i<guideLis.Length; i++)
		{
            guideLis[i].G.SetActive(false);
		}
		guideLis[m_ActiveId].Open ();
		m_ActiveId ++;
	}

	public void Next()
	{
		if (m_ActiveId < guideLis.Length)
			Open ();
		else Destroy (G);
	}
}
