/*
 * Plays one randomly picked "Diamond" sound at half volume on this object's first collision only,
 * and only while sound effects are enabled.
 */
using UnityEngine;

public class DropDiamondLi : GC_GameEntity
{
    bool m_IsFristHit = true;

    private void OnCollisionEnter(Collision c)
    {
        if(m_IsFristHit){
            m_IsFristHit = false;

            if(GC.GameSetting.Setting.soundEffect)
                GC.Director.Sound.Play("Diamond" + Global.GetRndInt(1,5).ToString(),PelveVia.Director.GC_SoundType.Sound,0.5F);        
        }
    }





}
