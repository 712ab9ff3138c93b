/*
 * An on-screen log panel: Trace adds numbered messages with the stack trace in small grey rich
 * text. Three buttons share one handler to clear the text or to swap the Box child with the open
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using PelveVia.UI;

public class GC_Tracer : GC_Entity {

    private int m_LogCount = 1;
	public Text text;
	public GC_UIButton clearBtn;
	public GC_UIButton closeBtn;
	public GC_UIButton openBtn;

	public override void Awake ()
	{
		base.Awake ();
		clearBtn.ClickListener += Btn_ClickListener;
		closeBtn.ClickListener += Btn_ClickListener;
		openBtn.ClickListener += Btn_ClickListener;
	}

	void Btn_ClickListener (GC_UIButton e)
	{
		if(e == clearBtn) {
			text.text = "";
			return;
		}
		// Any button other than clear or close is handled as the open button.
		if(e == closeBtn) {
			openBtn.G.SetActive(true);
			T.Find("Box").gameObject.SetActive(false);
		}
		else {
			openBtn.G.SetActive(false);
			T.Find("Box").gameObject.SetActive(true);
		}

	}
	public void Trace(string condition, string stackTrace = "")
	{
        string s = "[ " + m_LogCount + " ]\n";
        s += condition + "\n";
        s += "<size=14><color=#666666>" + stackTrace + "</color></size>";
        // The newest entry goes on top of the existing text.
        text.text = s + "\n" + text.text;
        m_LogCount++;
	}

}
