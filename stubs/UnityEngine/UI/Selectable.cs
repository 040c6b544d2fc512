// Stand-in for Unity's UnityEngine.UI controls: a control holds its colours, interactable flag and value, and raises
// its event when the value changes; a click is the host invoking Button.onClick, or setting Toggle.isOn.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        private Graphic _targetGraphic;

        public ColorBlock colors { get; set; } = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = Color.white,
            pressedColor = Color.white,
            selectedColor = Color.white,
            disabledColor = Color.white,
            colorMultiplier = 1f,
            fadeDuration = 0.1f
        };

        public bool interactable { get; set; } = true;

        /// <summary>
        /// The graphic set, else the one on this object, as the editor sets it when the control is added.
        /// </summary>
        public Graphic targetGraphic
        {
            get { return _targetGraphic != null ? _targetGraphic : GetComponent<Graphic>(); }
            set { _targetGraphic = value; }
        }

        /// <summary>
        /// Deselecting changes only the look, which there is none of.
        /// </summary>
        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>
        /// Setting a new value raises onValueChanged.
        /// </summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            _isOn = value;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>
        /// Kept within Unity's default range, 0 to 1; setting a new value raises onValueChanged.
        /// </summary>
        public float value
        {
            get { return _value; }
            set
            {
                value = value < 0 ? 0 : value > 1 ? 1 : value;
                if (_value == value)
                {
                    return;
                }
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Scrollbar : Selectable
    {
    }

    public class InputField : Selectable
    {
    }
}
