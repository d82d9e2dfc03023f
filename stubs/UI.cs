// Stand-in for the Unity engine (not the engine): canvases and the UI components that the views
// use (Text, Image, Button, Toggle, LayoutElement, GraphicRaycaster).
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        MiddleLeft = 3,
        MiddleCenter = 4
    }

    /// <summary>A root overlay canvas covers the screen, so its world space is screen pixels.</summary>
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    if (t.gameObject.GetComponent<Canvas>() != null) return false;
                }
                return true;
            }
        }

        internal override void OnEngineAwake() => FitToScreen();

        internal void FitToScreen()
        {
            if (renderMode != RenderMode.ScreenSpaceOverlay || !isRootCanvas)
            {
                return;
            }
            RectTransform rt = (RectTransform)transform;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.anchoredPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
            rt.localRotation = Quaternion.identity;
            rt.localScale = Vector3.one;
        }
    }
}

namespace UnityEngine.UI
{
    public class GraphicRaycaster : Behaviour
    {
    }

    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    /// <summary>Each character is half the font size wide and each line the font size high.</summary>
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;

        float CharWidth => fontSize * 0.5f;

        public float preferredWidth => text.Split('\n').Max(l => l.Length) * CharWidth;

        /// <summary>Lines wrap at the preferred width of a LayoutElement on the text, if it has one.</summary>
        public float preferredHeight
        {
            get
            {
                LayoutElement layout = GetComponent<LayoutElement>();
                float wrap = layout != null && layout.preferredWidth > 0 ? layout.preferredWidth : float.MaxValue;
                int perLine = Math.Max(1, (int)(wrap / CharWidth));
                int lines = text.Split('\n').Sum(l => Math.Max(1, (l.Length + perLine - 1) / perLine));
                return lines * fontSize;
            }
        }
    }

    public class LayoutElement : Behaviour
    {
        public float preferredWidth = -1;
        public float preferredHeight = -1;
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Like Unity's Button this reacts only to the left button, but Unity also ignores the
            // click while the button is inactive or not interactable, and this stub has no such
            // check.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Behaviour, IPointerClickHandler
    {
        public bool isOn;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                // Unity's Toggle also skips non-interactable toggles and raises onValueChanged;
                // this stub only flips isOn.
                isOn = !isOn;
            }
        }
    }
}
