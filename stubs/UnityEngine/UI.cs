// Engine stand-in (plain): Canvas, RectTransformUtility, UI.Text/Image and the pointer-click event; nothing is drawn.
namespace UnityEngine
{
    // Covers the 1280x720 screen; with no worldCamera it overlays the screen, centred on it.
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        // No camera (overlay): the screen point minus the rect's centre on screen, the nearest canvas sitting at the
        // screen centre. With a camera: where the camera's ray through the point meets the rect's plane.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (cam == null)
            {
                Canvas canvas = rect.GetComponentInParent<Canvas>();
                Vector3 c = canvas == null ? rect.position : rect.position - canvas.transform.position + new Vector3(Screen.width / 2f, Screen.height / 2f);
                localPoint = new Vector2(screenPoint.x - c.x, screenPoint.y - c.y);
                return true;
            }
            Ray ray = cam.ScreenPointToRay(screenPoint);
            Vector3 n = rect.rotation * Vector3.forward;
            float den = Vector3.Dot(n, ray.direction);
            if (System.Math.Abs(den) < 1e-6f) return false;
            localPoint = rect.InverseTransformPoint(ray.GetPoint(Vector3.Dot(n, rect.position - ray.origin) / den));
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }
}
