// Stand-in for UnityEngine.UI.Text: keeps the string it would show.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
