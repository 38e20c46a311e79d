// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem, EventTrigger, BaseEventData)
// (engine stand-in; plain, draws nothing).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        // The last EventSystem enabled (null while none is enabled).
        public static EventSystem current
        {
            get { enabledSystems.RemoveAll(e => e == null); return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null; }
        }
        public GameObject currentSelectedGameObject { get; set; }

        void OnEnable() { enabledSystems.Remove(this); enabledSystems.Add(this); }
        void OnDisable() { enabledSystems.Remove(this); }
    }

    public class BaseEventData
    {
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    /// <summary>
    /// This stub only holds the entries and never calls them, unlike Unity, which invokes a
    /// matching entry's callback when that pointer event arrives.
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        List<Entry> entries;
        public List<Entry> triggers { get => entries ??= new List<Entry>(); set => entries = value; }
    }
}
