/*
 * A pause dialog opened through GC.UI by its resource TAG. On Start it localizes both button
 * titles and freezes time by setting Time.timeScale to 0. A click records Resume or Exit in
 * Action, notifies ActionListener and closes the form. FormDel then restores the previous time
 * scale and unhooks the buttons.
 */
using UnityEngine;
using PelveVia.UI;

public class GC_UISimplePause : GC_UIForm {

	public const string TAG = "UI/Simple Pause/UI Simple Pause";

	public GC_UIButton resumeBtn;
	public GC_UIButton exitBtn;
	public delegate void EventHandler(GC_UISimplePause e);
	public event EventHandler ActionListener;
	public SimplePauseAction Action{
		get;
		private set;
	}
	float m_OldTimeScale;

	public static GC_UISimplePause OpenUI()
	{
		return GC.UI.Open(TAG) as GC_UISimplePause;
	}
	void Start () 
	{
		resumeBtn.Title = GC.Localization.Dict.GetDictByTag("simplePause.resume");
		exitBtn.Title = GC.Localization.Dict.GetDictByTag("simplePause.exitGame");
		resumeBtn.ClickListener += Btn_ClickListener;
		exitBtn.ClickListener += Btn_ClickListener;

		// The previous scale is kept so that FormDel can put it back, even if it was not 1.
		m_OldTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}

	void Btn_ClickListener (GC_UIButton e)
	{
		if(e == resumeBtn) {
			Action = SimplePauseAction.Resume;
		}
		else if(e == exitBtn) {
			Action = SimplePauseAction.Exit;
		}
		// Action is set before listeners are notified, so they can read which button was pressed.
		if(ActionListener != null) ActionListener(this);
		GC.UI.FormClose(this);
	}
	public override void FormDel ()
	{
		Time.timeScale = m_OldTimeScale;
		resumeBtn.ClickListener -= Btn_ClickListener;
		exitBtn.ClickListener -= Btn_ClickListener;
		base.FormDel ();
	}
}
