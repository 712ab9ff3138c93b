/*
 * New-record banner: plays its sound if enabled and fades the flare in, at 3 seconds shrinks the
 * ribbon and fades the flare out, and at 3.25 seconds passes G to Destroy.
 */
using UnityEngine;

public class NewRecord : GC_GameEntity
{
    public Damping dampingRibbon;
    public Fade fadeFlare;

    void Start()
    {

        if(GC.GameSetting.Setting.soundEffect)
            GC.Director.Sound.Play("New Record",PelveVia.Director.GC_SoundType.Sound,0.5F);
        fadeFlare.FadeIn(0.01f,0.5f);
        Invoke("RibbonClose",3);
        Invoke("Del",3.25f);

    }

    void RibbonClose()
    {
        dampingRibbon.SetScaleTo(0.01f);
        fadeFlare.FadeOut(0.04f);
    }

    void Del()
    {
        Destroy(G);
    }
}
