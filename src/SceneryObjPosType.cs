/// <summary>
/// Where a scenery object sits: above or below the play area.
/// </summary>
public enum SceneryObjPosType
{
    Top,
    Down
}
