// Plain stand-in for TextMeshPro (TMPro): text holders; TMP_Text is a UI Graphic so it has a color and can fade.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }
}
