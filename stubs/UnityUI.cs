// Stand-in for Unity's UI module (UnityEngine.UI): plain data holders for images, texts, buttons
// with their onClick listeners and the canvas scaler. The scripts name UnityEngine.EventSystems
// only in using lines, so that namespace is empty here.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }

            public void Invoke() { foreach (Action call in listeners) call(); }
        }
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(1080, 1920);
        public float matchWidthOrHeight = 1f;
    }
}

namespace UnityEngine.EventSystems { }
