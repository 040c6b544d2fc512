// Stand-in for Unity's UnityEngine.EventSystems: the event system keeps the selected object (which has no look here);
// the first one made is current, or one is made on first use.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static EventSystem _current;

        public static EventSystem current
        {
            get
            {
                if (_current == null)
                {
                    _current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return _current;
            }
        }

        public EventSystem()
        {
            if (_current == null)
            {
                _current = this;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
