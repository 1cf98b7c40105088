// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: the drawable UI base (values kept, nothing drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Material material;
    }

    public class MaskableGraphic : Graphic
    {
    }
}
