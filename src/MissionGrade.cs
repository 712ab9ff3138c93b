/*
 * Shows a mission's star grade on the child objects "Star1" to "Star3": setting Star marks stars
 * up to the value as won and the rest as lost, then staggers their animations and sounds.
 */
using UnityEngine;

public class MissionGrade : GC_GameEntity
{
    // 0: 没有过关
    public int Star{
        set{
            // For Star = 2, Star1 and Star2 win and Star3 loses; Star = 0 loses all three, and any
            // value of 3 or more wins all three.
            for(int li = 1;li <= 3;li++){
                GameObject go = T.Find("Star" + li).gameObject;
                if(li > value){
                    go.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.GetConfig("Home").cubeGray;
                }
                else{
                    // 旋转
                    Rotate rt = go.AddComponent<Rotate>();
                    rt.speed = new Vector3(0,30,0);

                    // 材质
                    if(value == 4){
                        go.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.GetConfig("Home").cubeYellow;
                    }
                    else if(value == 5){
                        go.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.GetConfig("Home").cubePurple;
                    }
                    else if(value == 6){
                        go.GetComponent<Renderer>().sharedMaterial = Scenery.Instance.GetConfig("Home").cubeRed;
                    }

                }

                // 位移
                float timing = (li+1) * 0.5F;

                Damping dp = Damping.Get(go);
                dp.isScale = true;
                dp.isPos = true;
                dp.SetPosTo(Vector3.zero);
                dp.SetScaleTo(1);

                // 缩小
                if(li > value){
                    // Lost stars start at a tenth and won stars at twice their current scale, away
                    // from the Damping targets set above.
                    go.transform.localScale *= 0.1F;
                    Invoke("SoundEffectLose",timing);

                }
                // 放大
                else{
                    Invoke("SoundEffectWin",timing);
                    go.transform.localScale *= 2;

                    go.transform.localPosition = new Vector3(li*0.5f-1,0.5f,0);
                }
                
                dp.InvInit(timing);
            }
        }
    }

    void SoundEffectWin(){
        if(GC.GameSetting.Setting.soundEffect)
            GC.Director.Sound.Play("Mission Finish Star Win",PelveVia.Director.GC_SoundType.Sound,0.5F);
    }
    void SoundEffectLose(){
        if(GC.GameSetting.Setting.soundEffect)
            GC.Director.Sound.Play("Mission Finish Star Lose",PelveVia.Director.GC_SoundType.Sound,0.5F);
    }
}
