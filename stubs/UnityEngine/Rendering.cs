// Engine stand-in (plain): camera projection on the 1280x720 screen, blank placeholder art, and sound that prints "audio:" lines; nothing is drawn or heard.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine;

// A perspective camera, 60 degrees vertical field of view by default.
public class Camera : Behaviour
{
    public float fieldOfView = 60, nearClipPlane = 0.3f;
    public Rect rect = new(0, 0, 1, 1);
    public RenderTexture targetTexture;

    // The first active, enabled camera tagged MainCamera, else the first active, enabled camera.
    public static Camera main
    {
        get
        {
            Camera first = null;
            foreach (Camera c in Engine.Cameras)
            {
                if (!c.Live) continue;
                if (c.gameObject.tag == "MainCamera") return c;
                if (first == null) first = c;
            }
            return first;
        }
    }

    Rect Pixels
    {
        get
        {
            float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
            return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
        }
    }
    float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

    // Screen pixels (origin bottom left); z is the depth in world units in front of the camera.
    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
        Rect r = Pixels;
        float t = TanHalf, nx = v.x / (v.z * t * r.width / r.height), ny = v.y / (v.z * t);
        return new Vector3(r.x + (nx + 1) * 0.5f * r.width, r.y + (ny + 1) * 0.5f * r.height, v.z);
    }
    // A ray from the near plane through the screen point.
    public Ray ScreenPointToRay(Vector3 s)
    {
        Rect r = Pixels;
        float t = TanHalf;
        Vector3 d = new(((s.x - r.x) / r.width * 2 - 1) * t * r.width / r.height, ((s.y - r.y) / r.height * 2 - 1) * t, 1);
        Quaternion q = transform.rotation;
        return new Ray(transform.position + q * (d * nearClipPlane), q * d);
    }
    public void Render() { }
}

public class Light : Behaviour
{
    public float intensity = 1, range = 10;
    public Color color = Color.white;
}

public class Shader : Object
{
    Shader() { }
    public static Shader Find(string name) => new Shader { name = name };
}

public class Material : Object
{
    public Color color = Color.white;
    public Vector2 mainTextureOffset;
    public Material(Shader shader) { name = shader == null ? "" : shader.name; }
    public Material(Material source) { color = source.color; mainTextureOffset = source.mainTextureOffset; name = source.name; }
}

public class Renderer : Component
{
    public bool enabled = true;
    Material m_Material;
    [NonSerialized] bool m_Owned;
    public Material sharedMaterial { get => m_Material; set { m_Material = value; m_Owned = false; } }
    // This renderer's own copy of its material, made on first use (a blank one when it has none).
    public Material material
    {
        get
        {
            if (!m_Owned || m_Material == null)
                m_Material = m_Material == null ? new Material((Shader)null) : new Material(m_Material) { name = m_Material.name + " (Instance)" };
            m_Owned = true;
            return m_Material;
        }
        set => sharedMaterial = value;
    }
}

public class MeshRenderer : Renderer { }

public class LineRenderer : Renderer
{
    Vector3[] m_Positions = new Vector3[2];
    public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, value); }
    public void SetPosition(int index, Vector3 position)
    {
        if (index >= m_Positions.Length) positionCount = index + 1;
        m_Positions[index] = position;
    }
    public Vector3 GetPosition(int index) => m_Positions[index];
}

public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

public class Texture : Object
{
    public int width { get; protected set; }
    public int height { get; protected set; }
}

// RGBA pixels, rows bottom to top; PNG through StbImageWriteSharp and StbImageSharp.
public class Texture2D : Texture
{
    byte[] m_Data;
    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
    public Texture2D(int width, int height, TextureFormat format, bool mipChain) { Resize(width, height); }
    void Resize(int w, int h)
    {
        width = w;
        height = h;
        m_Data = new byte[w * h * 4];
    }
    // Nothing is drawn, so the pixels read are opaque black.
    public void ReadPixels(Rect source, int destX, int destY)
    {
        for (int y = Math.Max(0, destY); y < Math.Min(height, destY + (int)source.height); y++)
            for (int x = Math.Max(0, destX); x < Math.Min(width, destX + (int)source.width); x++)
                Buffer.BlockCopy(new byte[] { 0, 0, 0, 255 }, 0, m_Data, (y * width + x) * 4, 4);
    }
    public void Apply() { }
    byte[] Flip(byte[] src)
    {
        var dst = new byte[src.Length];
        for (int y = 0, row = width * 4; y < height; y++) Buffer.BlockCopy(src, y * row, dst, (height - 1 - y) * row, row);
        return dst;
    }
    public byte[] EncodeToPNG()
    {
        var ms = new MemoryStream();
        new StbImageWriteSharp.ImageWriter().WritePng(Flip(m_Data), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
        return ms.ToArray();
    }
    // Decodes a PNG or JPG and resizes the texture to the image.
    public bool LoadImage(byte[] data)
    {
        StbImageSharp.ImageResult img;
        try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
        catch (Exception) { return false; }
        Resize(img.Width, img.Height);
        m_Data = Flip(img.Data);
        return true;
    }
}

public class RenderTexture : Texture
{
    public static RenderTexture active { get; set; }
    public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
}

public class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture == null ? "" : texture.name };
}

public class AudioClip : Object
{
    public float length { get; private set; }
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
}

// Plays nothing: Play prints "audio: clip volume" (unless muted), so a run shows which sounds the game chose.
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1;
    public bool loop, mute;
    [NonSerialized] bool m_Playing;
    [NonSerialized] float m_Start;
    [NonSerialized] int m_Frame;
    // From Play until Stop, or until the clip's length has passed (a looping source plays on).
    public bool isPlaying => m_Playing && (loop || Time.frameCount == m_Frame || Time.unscaledTime - m_Start < clip.length);
    public void Play()
    {
        if (clip == null) return;
        m_Playing = true;
        m_Start = Time.unscaledTime;
        m_Frame = Time.frameCount;
        if (!mute) Console.WriteLine("audio: " + clip.name + " " + volume.ToString("0.##", CultureInfo.InvariantCulture));
    }
    public void Stop() => m_Playing = false;
}
