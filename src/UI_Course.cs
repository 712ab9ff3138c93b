/*
 * Tutorial form. Opening it turns on the camera blur and builds one row per color entry, starting
 * from entry 2. The OK button removes its own handler and closes the form. FormClose turns the
 * blur off again.
 */
using UnityEngine;
using PelveVia.UI;

public class UI_Course : GC_UIForm
{
    public Transform table;

    public GC_UIButton okBtn;

    void Start()
    {
        okBtn.ClickListener += OkBtn_ClickListener;
    }

    private void OkBtn_ClickListener(GC_UIButton e)
    {
        okBtn.ClickListener -= OkBtn_ClickListener;
        GC.UI.FormClose(this);
    }

    public override void FormOpen()
    {
        base.FormOpen();

        GC.Director.Cam.GetComponent<RapidBlurEffect>().enabled = true;

        PhysicBoxColor_Setting.Li[] lis = PhysicBoxColor_Setting.Instance.Lis;

        // Skips the first two entries and numbers the rows from 0. With 6 entries this makes 4
        // rows, numbered 0 to 3.
        for (int len = lis.Length, j = 2; j < len; j++)
        {
            UI_CourseTd td = GC.UI.GetWeiget("UI Course Td").GetComponent<UI_CourseTd>();

            td.T.SetParent(table,false);

            td.Init(lis[j], j - 2);
        }
    }

    public override void FormClose()
    {
        GC.Director.Cam.GetComponent<RapidBlurEffect>().enabled = false;

        base.FormClose();
    }
}
