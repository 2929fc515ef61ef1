// Stand-in for Unity's UI (UnityEngine.UI) and events, not Unity itself: the widgets hold their
// state for the scripts and the host, and draw nothing.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Slider : Component
    {
        /// <summary>
        /// value is a plain field here: nothing clamps it to maxValue and no change event fires,
        /// unlike Unity's Slider, whose value setter clamps and raises onValueChanged.
        /// </summary>
        public float value;
        public float maxValue = 1;
    }

    public class Scrollbar : Component
    {
        public float size;
    }
}
