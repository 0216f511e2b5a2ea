// Stand-in of the Unity UI and TextMesh Pro members that the scripts call (not Unity itself): they
// hold their values and draw nothing.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }

    public class ScrollRect : Behaviour
    {
        public Transform content { get; set; }
    }
}

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text { get; set; }

        public void SetText(string sourceText) => text = sourceText;
    }
}
