// Stand-in for UnityEngine.Canvas and UnityEngine.CanvasGroup: nothing is drawn, values are kept.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
