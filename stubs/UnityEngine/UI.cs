// Stand-in for the Unity engine's UI, UnityEvent, pointer events and TextMesh Pro text: only what the
// scripts and the host call. Nothing is drawn; a text's preferred height is its line count times its
// font size.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _calls.ToList())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Carries no pointer data and takes no EventSystem, unlike Unity's PointerEventData, whose
    /// constructor needs one.
    /// </summary>
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public float preferredHeight => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length * fontSize;
    }

    public class InputField : MonoBehaviour
    {
        private string _text = "";

        public Text textComponent { get; set; }
        public UnityEvent<string> onValueChanged { get; } = new UnityEvent<string>();

        /// <summary> Setting a new value shows it and fires onValueChanged. </summary>
        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                if (value != _text)
                {
                    SetTextWithoutNotify(value);
                    onValueChanged.Invoke(_text);
                }
            }
        }

        public void SetTextWithoutNotify(string input)
        {
            _text = input ?? "";
            if (textComponent != null)
            {
                textComponent.text = _text;
            }
        }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        private int _value;

        public List<OptionData> options { get; } = new List<OptionData>();

        /// <summary> Kept within the options, as in Unity. </summary>
        public int value
        {
            get
            {
                return _value;
            }
            // Only the clamped value is stored here, unlike Unity's setter, which also refreshes
            // the shown option and fires onValueChanged when the value changes.
            set
            {
                _value = System.Math.Max(0, System.Math.Min(value, options.Count - 1));
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36;
        public float preferredHeight => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length * fontSize;
    }
}
