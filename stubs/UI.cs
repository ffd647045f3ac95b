// Stand-in for the engine's UI, event system and UnityEvent types, written from the game's
// calls; it is not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { _listeners.Add(call); }

        public void Invoke()
        {
            foreach (var listener in _listeners.ToList())
            {
                listener();
            }
        }

        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy._listeners = _listeners.ToList();
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var listener in _listeners.ToList())
            {
                listener(arg0);
            }
        }

        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent<T0>)MemberwiseClone();
            copy._listeners = _listeners.ToList();
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    /// <summary>
    /// The scene's event system: keeps the selected object.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        private static EventSystem _current;

        public static EventSystem current
        {
            get { return _current; }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        private void Awake()
        {
            // current is whichever event system ran Awake last and is never cleared here; Unity's
            // follows the enabled event systems and drops one when it is disabled.
            _current = this;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // The pointer data is ignored and no select or deselect messages are sent, unlike
            // Unity, which calls OnDeselect and OnSelect on the objects' handlers.
            SetSelectedGameObject(selected);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
    }

    public class VerticalLayoutGroup : Behaviour
    {
    }

    public class Selectable : Behaviour
    {
        /// <summary>
        /// The nearest active Selectable below this one.
        /// </summary>
        public Selectable FindSelectableOnDown()
        {
            return Nearest(other => other.y < transform.position.y);
        }

        /// <summary>
        /// The nearest active Selectable above this one.
        /// </summary>
        public Selectable FindSelectableOnUp()
        {
            return Nearest(other => other.y > transform.position.y);
        }

        private Selectable Nearest(Func<Vector3, bool> side)
        {
            // Picks the closest Selectable by straight distance on the given side, ignoring
            // navigation settings and interactable, where Unity scores candidates along the
            // direction and honours each Selectable's navigation mode.
            return Engine.SceneComponents().OfType<Selectable>()
                .Where(s => s != this && s.enabled && side(s.transform.position))
                .OrderBy(s => (s.transform.position - transform.position).magnitude)
                .FirstOrDefault();
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public class SubmitEvent : UnityEvent<string> { }

        private string _text = string.Empty;

        /// <summary>
        /// Shows the field's text.
        /// </summary>
        public Text textComponent;

        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            get { return _text; }
            set
            {
                // No change event is raised here, unlike Unity, whose text setter runs
                // onValueChanged.
                _text = value ?? string.Empty;
                if (textComponent != null)
                {
                    textComponent.text = _text;
                }
            }
        }

        /// <summary>
        /// A click puts the field into edit mode: it becomes the selected object.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            EventSystem.current?.SetSelectedGameObject(gameObject);
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public class DropdownEvent : UnityEvent<int> { }

        private List<OptionData> _options = new List<OptionData>();
        private int _value;

        /// <summary>
        /// Shows the chosen option's text.
        /// </summary>
        public Text captionText;

        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return _options; }
            set
            {
                _options = value;
                RefreshShownValue();
            }
        }

        /// <summary>
        /// Kept within the options; a change runs onValueChanged.
        /// </summary>
        public int value
        {
            get { return _value; }
            set
            {
                var clamped = Math.Max(0, Math.Min(value, _options.Count - 1));
                if (clamped != _value)
                {
                    _value = clamped;
                    onValueChanged.Invoke(_value);
                }
                RefreshShownValue();
            }
        }

        public void ClearOptions()
        {
            _options.Clear();
            _value = 0;
            RefreshShownValue();
        }

        private void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = _value < _options.Count ? _options[_value].text : string.Empty;
            }
        }
    }
}
