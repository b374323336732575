// Stand-in for Unity's UI package (UnityEngine.UI): images and texts hold what they show, nothing is
// drawn; a button's click is its onClick.Invoke, called by the start in play/ as a press would.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
