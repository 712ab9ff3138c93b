// Engine stand-in (plain): Time, Input (left mouse button and pointer set by EngineHost; no touches) and Screen (1280x720).
namespace UnityEngine;

// time and deltaTime are scaled by timeScale (0 pauses).
public static class Time
{
    internal static double s_Time, s_Unscaled;
    internal static float s_Delta, s_Scale = 1;
    internal static int s_Frame;
    public static float time => (float)s_Time;
    public static float deltaTime => s_Delta;
    public static float unscaledTime => (float)s_Unscaled;
    public static float timeScale { get => s_Scale; set => s_Scale = value < 0 ? 0 : value; }
    public static int frameCount => s_Frame;
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch
{
    public Vector2 position { get; set; }
    public TouchPhase phase { get; set; }
}

// GetMouseButtonDown/Up are true in the first frame after the press/release.
public static class Input
{
    internal static bool s_Button, s_Down, s_Up;
    internal static Vector3 s_Pointer;
    public static Vector3 mousePosition => s_Pointer;
    public static bool GetMouseButton(int button) => button == 0 && s_Button;
    public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
    public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
    public static int touchCount => 0;
    public static Touch GetTouch(int index) => default(Touch);
}

public static class Screen
{
    public static int width => 1280;
    public static int height => 720;
}
