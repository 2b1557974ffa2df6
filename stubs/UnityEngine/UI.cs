// Stand-in for the Unity engine: the UI components the scripts use, and UnityEvent for the
// buttons' listeners. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _calls.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in _calls.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Button()
        {
            onClick = new ButtonClickedEvent();
        }

        public ButtonClickedEvent onClick { get; private set; }

        /// <summary>The Image on the button's object.</summary>
        public Image image
        {
            // This stub gives the Image component on the button's object, while Unity's
            // Selectable.image gives the target graphic cast to Image.
            get { return GetComponent<Image>(); }
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MonoBehaviour
    {
        public Text()
        {
            text = string.Empty;
            color = Color.black;
        }

        public string text { get; set; }

        public Color color { get; set; }
    }
}
