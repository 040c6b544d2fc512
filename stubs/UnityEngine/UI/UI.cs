// Stand-in for Unity's UnityEngine.UI: components hold their values and raise their events; nothing is drawn.
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }

        public Color highlightedColor { get; set; }

        public Color pressedColor { get; set; }

        public Color selectedColor { get; set; }

        public Color disabledColor { get; set; }

        public float colorMultiplier { get; set; }

        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white,
                    selectedColor = Color.white, disabledColor = Color.gray, colorMultiplier = 1f, fadeDuration = 0.1f };
            }
        }
    }

    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        public int fontSize { get; set; }
    }
}
