// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and TextMeshPro (TMPro):
// widgets keep what they are given; the host invokes their events as a player's clicks and typing would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneFor(Dictionary<object, object> map);

        protected static List<TDelegate> Remap<TDelegate>(List<TDelegate> listeners, Dictionary<object, object> map) where TDelegate : Delegate =>
            listeners.Select(d => (TDelegate)Cloner.RemapDelegate(d, map)).ToList();
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }

        internal override UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = Remap(listeners, map);
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in listeners.ToArray()) call(arg0);
        }

        internal override UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEvent<T0>)MemberwiseClone();
            copy.listeners = Remap(listeners, map);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class PointerEventData
    {
        public GameObject pointerDrag;
        public Vector2 delta;
        /// <summary>Host: the object under the pointer.</summary>
        public GameObject pointerEnter;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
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
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public Image image;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        private float current, max = 1f;
        public float value { get => current; set => current = Mathf.Clamp(value, 0, max); }
        public float maxValue { get => max; set { max = value; current = Mathf.Clamp(current, 0, max); } }
    }
}

namespace TMPro
{
    public enum HorizontalAlignmentOptions { Left, Center, Right }
    public enum VerticalAlignmentOptions { Top, Middle, Bottom }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public HorizontalAlignmentOptions horizontalAlignment;
        public VerticalAlignmentOptions verticalAlignment;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = "";
        /// <summary>Host: what the scene wires to the end of an edit.</summary>
        public SubmitEvent onEndEdit = new SubmitEvent();
    }
}
