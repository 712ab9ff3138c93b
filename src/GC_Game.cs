/*
 * Holds the static pause flag that GC_GameEntity checks on each update.
 */
using UnityEngine;

public class GC_Game : GC_Entity
{
    // 部分组件注册标记
    public static bool isGamePause = false;
}
