// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events), written for this project: widgets keep their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    /// <summary>Listeners added in code, called in order.</summary>
    public class UnityEvent {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems {
    /// <summary>Called by the console's `slide` after the value is set.</summary>
    public interface IPointerUpHandler {
        void OnPointerUp(PointerEventData eventData);
    }
    public class PointerEventData { }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    /// <summary>Adding any graphic or selectable makes the object a UI object (RectTransform).</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class RawImage : Graphic {
        public Texture texture;
    }

    public class Image : Graphic { }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour {
        public bool interactable = true;
    }

    /// <summary>The console's `click` invokes onClick when active and interactable.</summary>
    public class Button : Selectable {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>value is clamped to [0, 1].</summary>
    public class Slider : Selectable {
        float current;
        public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
    }
}
