// Replacement for UI Extensions' HorizontalScrollSnap and VRInputModule: a scroll snap whose pages are its children, and the pointer module the VR cursor reports to.
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(RectTransform))]
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public class SelectionPageChangedEvent : UnityEvent<int> { }
        public SelectionPageChangedEvent OnSelectionPageChangedEvent { get; set; } = new SelectionPageChangedEvent();

        // Snaps to the page (child index) at once and reports it, also when it is the current page.
        public void GoToScreen(int screenIndex)
        {
            if (screenIndex < 0 || (transform.childCount > 0 && screenIndex >= transform.childCount)) return;
            OnSelectionPageChangedEvent.Invoke(screenIndex);
        }
    }

    public class VRInputModule : MonoBehaviour
    {
        public static Vector3 cursorPosition { get; set; }

        // Hovering only changes how a control is drawn, and nothing is drawn here.
        public static void PointerEnter(GameObject obj) { }
        public static void PointerExit(GameObject obj) { }

        // A submit clicks the button or flips the toggle on the object.
        public static void PointerSubmit(GameObject obj)
        {
            Button button = obj.GetComponent<Button>();
            if (button != null && button.interactable) button.onClick.Invoke();
            Toggle toggle = obj.GetComponent<Toggle>();
            if (toggle != null && toggle.interactable) toggle.isOn = !toggle.isOn;
        }
    }
}
