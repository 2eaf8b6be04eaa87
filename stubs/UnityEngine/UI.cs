// Stand-in for Unity's UI (not Unity's code): controls hold their values; no layout is computed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectOffset
    {
        public int left, right;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) { calls.Add(call); }
            public void RemoveListener(Action call) { calls.Remove(call); }
            public void Invoke() { foreach (Action call in calls.ToArray()) call(); }
        }
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Not clamped in this stub, unlike Unity's slider, which keeps its value between its
        /// minimum and maximum.
        /// </summary>
        public float value;
    }

    public class InputField : MonoBehaviour { }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 spacing, cellSize;
        public RectOffset padding = new RectOffset();
        public int constraintCount;
    }
}
