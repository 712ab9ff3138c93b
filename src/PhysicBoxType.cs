/// <summary>
/// What a physic box is to the collision rules.
/// </summary>
public enum PhysicBoxType
{
    Ball,
    Cube,
    CubeFragment,
    Dummy,
    Disabled
}
