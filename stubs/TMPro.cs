// Stand-in for TextMesh Pro (TMPro): its texts as plain UI texts with face and outline colours.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : TextGraphic
    {
        public Color32 faceColor, outlineColor;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder;
    }
}
