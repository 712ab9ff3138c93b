/*
 * Opening a guide step activates it, sets its scale to 0.1 and runs a GC_UIEffectDamping effect on
 * it. It also runs never-stopping damping effects on its Finger/Touch Big and Finger/Touch
 * children.
 */
using UnityEngine;
using PelveVia.UI;

public class GC_UIGuideLi : GC_UIWeiget {
	public void Open()
	{
		G.SetActive(true);
		GC_UIEffect e1 = GC_UIEffect.Get(G);
		GC_UIEffectDamping d1 = new GC_UIEffectDamping (e1);
		d1.Damping (Vector2.zero, 1f, 0.1f, 0.9f);
		e1.Run ();
		T.localScale = new Vector3 (0.1f, 0.1f, 0.1f);

		GC_UIEffect e = GC_UIEffect.Get(T.Find("Finger/Touch Big").gameObject);
		GC_UIEffectDamping d = new GC_UIEffectDamping (e);
		d.Damping (Vector2.zero, 1.3f, 0.05f, 1f);
		d.IsNeverStop = true;
		e.Run ();

		GC_UIEffect e2 = GC_UIEffect.Get(T.Find("Finger/Touch").gameObject);
		GC_UIEffectDamping d2 = new GC_UIEffectDamping (e2);
		d2.Damping (Vector2.zero, 1.3f, 0.08f, 1f);
		d2.IsNeverStop = true;
		e2.Run ();
    }
}
