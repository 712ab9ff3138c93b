/// <summary>
/// Cube colours. White is the plain cube; the arrays indexed by colour hold 10 slots.
/// </summary>
public enum PhysicBoxColor
{
    White,
    Green,
    Purple,
    Red,
    Black,
    Yellow,
    Gray
}
