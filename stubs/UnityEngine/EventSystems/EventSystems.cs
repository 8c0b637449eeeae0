// Stand-in for the Unity engine (UnityEngine.EventSystems): event system and event trigger, headless.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        public int pixelDragThreshold { get; set; } = 10;
    }

    public class BaseEventData
    {
        /// <summary>
        /// This stub ignores the event system argument, unlike Unity, which keeps it so the data
        /// can report the current input module and selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerUp = 3,
    }

    // The host raises an entry's event by calling entry.callback.Invoke(new BaseEventData(null)).
    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerEnter;
            public TriggerEvent callback = new TriggerEvent();
        }

        private List<Entry> delegates;

        public List<Entry> triggers
        {
            get { return delegates ?? (delegates = new List<Entry>()); }
            set { delegates = value; }
        }
    }
}
