// Stand-in for UnityEngine.UI.RawImage: keeps its UV rectangle.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }
}
