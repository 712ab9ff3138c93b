/*
 * Base for game objects whose per-update logic halts during a pause: OnUpdate and OnElapseUpdate
 * call OnGameUpdate and OnGameElapseUpdate only while GC_Game.isGamePause is false.
 */
using UnityEngine;

public class GC_GameEntity : GC_Entity
{
    public override void OnUpdate()
    {
        if(!GC_Game.isGamePause)
        {
            OnGameUpdate();
        }
    }

    public virtual void OnGameUpdate()
    {
    }

    //其他处理，ElapseUpdate游戏可能暂停执行有ElapseUpdate
    public override void OnElapseUpdate()
    {
        
        if (!GC_Game.isGamePause)
        {
            OnGameElapseUpdate();
        }
    }

    public virtual void OnGameElapseUpdate()
    {
    }
}
