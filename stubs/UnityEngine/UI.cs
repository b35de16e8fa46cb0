// Stand-in for Unity's UGUI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems), not the real engine:
// Text, Image, Button and the pointer-click interface the host delivers taps through.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try { call(); }
                catch (Exception e) { Debug.LogError(e); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { public GameObject pointerPress; }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = string.Empty; }
    public class Image : Graphic { public Sprite sprite; public Material material; }
    public class Selectable : MonoBehaviour { public bool interactable = true; }

    /// <summary>Answers a tap only when interactable and active.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData)
        {
            // Unity's Button also ignores non-left clicks and checks that the component is enabled
            // and that any enclosing CanvasGroup allows interaction; this stub ignores eventData
            // and checks only interactable and activeInHierarchy.
            if (interactable && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }
}
