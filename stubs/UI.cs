// A plain stand-in for the Unity engine (UnityEngine.UI and TextMeshPro), not Unity itself: the UI
// holds its values and draws nothing.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
