using UnityEngine;

/// <summary>
/// Cross-fades between backgrounds with an overlay. ChangeBg sets the target and starts the overlay
/// transparent. Each update in state 0 raises alpha by 0.02 until the overlay is opaque, which
/// takes about 50 updates. It then hides every other child, shows the target, and in state 1 fades
/// back down. State -1 means idle.
/// </summary>
public class SceneryBg : GC_GameEntity
{
    private Transform m_ChangeTo; //要切换到的布景

    private Color m_FadeBgColor;

    private int m_Status = -1; //0=淡入

    public Transform fadeBg;

    public override void Awake()
    {
        base.Awake();

        // Keeps a working copy of the overlay color. Its alpha is edited and written back on every
        // update.
        m_FadeBgColor = fadeBg.GetComponent<Renderer>().material.color;
    }

    //更换布景的入口
    public void ChangeBg(Transform c)
    {
        if(c == null)
        {
            return;
        }

        m_ChangeTo = c;

        m_Status = 0; //fade in is 0

        // Calling this during a fade restarts it from fully transparent.
        m_FadeBgColor.a = 0;
        fadeBg.GetComponent<Renderer>().material.color = m_FadeBgColor;

        fadeBg.gameObject.SetActive(true);
    }

    public override void OnGameUpdate()
    {
        if(m_Status == 0)
        {
            m_FadeBgColor.a += 0.02f;
            fadeBg.GetComponent<Renderer>().material.color = m_FadeBgColor;

            if (m_FadeBgColor.a >= 1)
            {
                //此时已经有一个布景覆盖了所有画面
                //关闭所有物体
                for (int i = 0; i < T.childCount; i++)
                {
                    if (T.GetChild(i) != fadeBg)
                    {
                        T.GetChild(i).gameObject.SetActive(false);
                    }
                }

                //切换到新布景,由于布景有fade，可以避免物体的突然出现
                m_ChangeTo.gameObject.SetActive(true);
                //转入2阶段
                m_Status = 1;
            }
        }
        else if (m_Status == 1)
        {
            m_FadeBgColor.a -= 0.02f;
            fadeBg.GetComponent<Renderer>().material.color = m_FadeBgColor;

            if (m_FadeBgColor.a <= 0)
            {
                m_Status = -1;
                fadeBg.gameObject.SetActive(false);
            }
        }
    }
}
