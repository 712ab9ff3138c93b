/*
 * Home screen buttons. All three share one handler, which hides Home and CubeEmitter and opens the
 * matching form: player center, settings or ranking. Each form gets a close listener that removes
 * itself and shows both objects again.
 */
using UnityEngine;

using UnityEngine.UI;

using PelveVia.UI;

 

public class UI_Home : GC_UIWeiget

{

    public GC_UIButton playerBtn;

    public GC_UIButton settingBtn;

    public GC_UIButton rankingBtn;

 

    public GC_UIGuide guide;

 

    public override void Awake()

    {

        base.Awake();

 

        playerBtn.ClickListener += Btn_ClickListener;

        settingBtn.ClickListener += Btn_ClickListener;

        rankingBtn.ClickListener += Btn_ClickListener;

    }

 

    private void Btn_ClickListener(GC_UIButton e)

    {

        Home.Instance.G.SetActive(false);

        CubeEmitter.Instance.G.SetActive(false);

 

        // The sender tells which button was clicked.
        if (e == playerBtn)

        {

            GC.Player.PlayerCenter().closeListener += Uf_CloseListener;

 

        }

        else if (e == settingBtn)

        {

            GC.GameSetting.OpenUI().closeListener += Uf_CloseListener;

 

        }

        else if (e == rankingBtn)

        {

            GC.Ranking.OpenRanking(null).closeListener += Uf_CloseListener;

        }

    }

 

    private void Uf_CloseListener(GC_UIForm e)

    {

        // Removes itself so the next form it is added to restores the scene only once.
        e.closeListener -= Uf_CloseListener;

 

        Home.Instance.G.SetActive(true);

        CubeEmitter.Instance.G.SetActive(true);

    }

}
