/// <summary>
/// How a cube was broken.
/// </summary>
public enum CubeEventArgs
{
    Break_By_Ball,
    Break_By_Fragment
}
