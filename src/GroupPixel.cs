/*
 * Holds inspector data only, with no methods: a texture region, a tag, a prefab, scale and
 * position ranges, and cube materials.
 */
using UnityEngine;

/// <summary>
/// 对 cube 进一步细分
/// </summary>
public class GroupPixel : MonoBehaviour
{
    public Rect rect;

    public string groupTag = "";

    public Texture2D img;

    public Transform prefab;

    public Vector3 initScale;

    public Vector3 rndScale;

    public Vector3 rndPosition;

    public Material cubeBlack;
    public Material cubeRed;
    public Material cubeGreen;
    public Material cubePurple;
}
