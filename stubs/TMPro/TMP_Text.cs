// Stand-in for TMPro.TMP_Text and TextMeshProUGUI (TextMesh Pro UI text): keeps the string it would show.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
