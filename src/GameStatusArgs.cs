/// <summary>
/// What the game is doing: the home screen, a mission in play, or a mission's finish.
/// </summary>
public enum GameStatusArgs
{
    Home,
    Gaming,
    Mission_Finish
}
