// Stand-in for UnityEngine.EventSystems (engine): the UI base behaviour, the event system (current, selected object) and pointer event data.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        // The most recently enabled event system, as the engine keeps it.
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        private void OnEnable() { current = this; }
        private void OnDisable() { if (current == this) current = null; }
    }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
