// Stand-in for Unity's UI modules (UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI):
// plain state holders for graphics, buttons, toggles, sliders and canvases, events with listeners,
// and selection through the EventSystem, which sends OnSelect to the selected object's handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Listeners, added in code (the host adds those a scene would wire in the editor the same way).
    /// Serializable, so an instantiated clone gets its own list holding the same listeners.
    /// </summary>
    [Serializable]
    public class UnityEventBase
    {
        internal class Listener { internal Delegate call; }
        [SerializeField] List<Listener> listeners = new List<Listener>();
        internal void Add(Delegate call) => listeners.Add(new Listener { call = call });
        protected void Call(params object[] args)
        {
            foreach (var l in listeners.ToList()) l.call.DynamicInvoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => Call();
    }

}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        internal readonly EventSystem eventSystem;
    }

    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

    public class UIBehaviour : Behaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The first enabled EventSystem on an active object.</summary>
        public static EventSystem current => Engine.ActiveComponents().OfType<EventSystem>().FirstOrDefault();
        [NonSerialized] GameObject selected;
        public GameObject currentSelectedGameObject => selected;

        /// <summary>Selects the object and sends OnSelect to its enabled ISelectHandler components.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == this.selected) return;
            this.selected = selected;
            if (selected == null) return;
            var data = new BaseEventData(this);
            foreach (var h in selected.GetComponents<ISelectHandler>())
                if (h is Behaviour b && b.isActiveAndEnabled)
                    try { h.OnSelect(data); }
                    catch (Exception ex) { Debug.LogException(ex); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour, ISelectHandler
    {
        public bool interactable = true;
        /// <summary>Makes this the EventSystem's selection; nothing happens without an EventSystem.</summary>
        public void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
        public virtual void OnSelect(BaseEventData eventData) { }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn = true;
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>Anchors taken as together at the parent's pivot, so anchoredPosition is the local position.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
