// Plug-in stand-in (plain): the camera's blur image effect; nothing is drawn, the game only turns it on and off.
using UnityEngine;

public class RapidBlurEffect : MonoBehaviour
{
}
