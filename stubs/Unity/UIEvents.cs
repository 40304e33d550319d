// Stand-in for UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.EventSystems (EventSystem, EventTrigger, pointer data).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { lock (calls) calls.Add(call); }

        public void Invoke()
        {
            UnityAction[] list;
            lock (calls) list = calls.ToArray();
            foreach (UnityAction a in list) a();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { lock (calls) calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            UnityAction<T0>[] list;
            lock (calls) list = calls.ToArray();
            foreach (UnityAction<T0> a in list) a(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return enabled && go != null && !destroyed && go.activeInHierarchy; }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem cur;

        public static EventSystem current
        {
            get
            {
                lock (Host.Sync)
                    if (!cur) cur = Host.NewAsset("EventSystem").AddComponent<EventSystem>();
                return cur;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        /// <summary>
        /// This is always false in the stub, while Unity reports whether the pointer is over a UI
        /// object.
        /// </summary>
        public bool IsPointerOverGameObject() { return false; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Camera pressEventCamera { get { return null; } }
    }

    public enum EventTriggerType { Drag = 5 }

    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers { get; set; } = new List<Entry>();

        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.Drag;
            public TriggerEvent callback = new TriggerEvent();
        }
    }
}
