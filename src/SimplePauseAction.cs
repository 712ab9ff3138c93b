/// <summary>
/// The choice made on the pause form.
/// </summary>
public enum SimplePauseAction
{
    Resume,
    Exit
}
