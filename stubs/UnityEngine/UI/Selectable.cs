// Stand-in for the Unity engine (UnityEngine.UI controls): Button, Toggle and Scrollbar with their events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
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

        /// <summary>
        /// Toggle has no isOn here, so nothing fires this event, unlike Unity, whose Toggle invokes
        /// it when isOn changes.
        /// </summary>
        public ToggleEvent onValueChanged = new ToggleEvent();
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float>
        {
        }

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

        private float current;

        // Kept in 0..1; setting another value sends it to onValueChanged.
        public float value
        {
            get { return current; }
            set
            {
                value = System.Math.Clamp(value, 0f, 1f);
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(current);
                }
            }
        }
    }
}
