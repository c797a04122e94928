// Stand-in for Unity's events (UnityEngine.Events, UnityEngine.EventSystems): listener lists that
// the widgets invoke, and the click handler interface the player calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToList()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Holds no data in this stub, unlike Unity's, which carries the pointer position, button and
    /// more.
    /// </summary>
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
