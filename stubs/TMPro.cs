// Stand-in for TextMesh Pro (TMPro): the text component the scripts write to, a plain state holder.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
