// Stand-in for Unity's UnityEngine.UI layout groups and scroll view: they hold their settings; nothing is laid out.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public float spacing { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public Scrollbar verticalScrollbar { get; set; }
    }
}
