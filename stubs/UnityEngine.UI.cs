// Stand-in for Unity UI (UnityEngine.UI): images, texts and buttons as plain components; a text
// prints each change as "[name] text", since nothing is drawn.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        internal override string Seen => color.ToString();
    }

    /// <summary>A graphic that shows a text: Text here, and TextMesh Pro's texts.</summary>
    public class TextGraphic : Graphic
    {
        string shown = "";

        public string text
        {
            get => shown;
            set
            {
                if (shown == value) return;
                shown = value;
                UnityPlayer.Print($"[{name}] {value}");
            }
        }

        internal override string Seen => $"\"{shown}\" {color}";
        internal override string Said => shown;
    }

    public class Text : TextGraphic { }

    public class Image : Graphic
    {
        public Sprite sprite;
        internal override string Seen => sprite == null ? base.Seen : sprite.name + " " + color;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }
    }
}
