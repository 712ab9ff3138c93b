using UnityEngine;

/// <summary>
/// Spins its object by speed degrees per second around each local axis.
/// </summary>
public class Rotate : GC_GameEntity
{
    public Vector3 speed;

    public override void OnGameUpdate()
    {
        T.Rotate(speed * Time.deltaTime);
    }
}
