// Stands in for Unity's UI: UnityEvent, Button, Image, Text, InputField and the EventSystem, with a
// click for the host and the tests (select the button, pointer over UI, onClick when interactable).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class InputField : MonoBehaviour
    {
        /// <summary>Set from code it stays quiet; a typed text (Type) fires onValueChanged.</summary>
        public string text = string.Empty;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public void Type(string value)
        {
            text = value;
            onValueChanged.Invoke(value);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        internal static bool pointerOverUI;

        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable()
        {
            current = this;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        public bool IsPointerOverGameObject() { return pointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }

        /// <summary>A click on the button: it is selected, the pointer is over UI for this frame.</summary>
        public void Click(Button button)
        {
            SetSelectedGameObject(button.gameObject);
            pointerOverUI = true;
            if (button.interactable) button.onClick.Invoke();
        }
    }
}
