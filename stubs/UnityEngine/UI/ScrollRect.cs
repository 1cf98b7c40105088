// Stand-in for UnityEngine.UI.ScrollRect: keeps its content, viewport and velocity (nothing scrolls by itself).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public Vector2 velocity;
    }
}
