/*
 * Shows a modal tooltip window that draws above other canvases and sizes its text to fit the
 * message. Setting TipMessage writes the text and starts a coroutine that picks the alignment. For
 * wide text, the coroutine also caps the width and then sets a height once the layout has updated.
 */
using RalvoRo.UI;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace RalvoRo
{
    [VLabWnd(WndGroupType.Modal, WndModelType.Multiple)] 
    public class TipFitWnd : VLabWndBase
    {
        [SerializeField]
        private Text _text;

        [SerializeField]
        private float midAlignWidth = 60f, maxWidth = 255f, maxHeight = 75f, heightOffset = 12;

        public string TipMessage 
        {
            get {
                return _text.text;
            }
            set {
                _text.text = value;
                // Each assignment starts a new fit pass, so changing the message while the window
                // is open re-runs the sizing.
                StartCoroutine (FitTextWidthAndHeight ());
            }
        }


        protected override void InitWnd()
        {
            Canvas canvas = gameObject.GetComponent<Canvas>();
            
            if (!canvas)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }

            // overrideSorting lets this canvas use its own sortingOrder of 30001 instead of
            // inheriting the parent canvas order.
            canvas.overrideSorting = true;
            canvas.sortingOrder = 30001;
        }

        IEnumerator FitTextWidthAndHeight()
        {
            if(_text == null){
            	yield break;
            }

            // With the defaults, text narrower than 60 is centered and wider text is left aligned.
            if(_text.preferredWidth < midAlignWidth) {
                _text.alignment = TextAnchor.MiddleCenter;
            }else {
                _text.alignment = TextAnchor.MiddleLeft;
            }

            if(_text.preferredWidth > maxWidth) {
                // From this point the width is fixed at maxWidth, so the text wraps onto more
                // lines.
                LayoutElement textElement = _text.gameObject.AddComponent<LayoutElement>();
                textElement.preferredWidth = maxWidth;
                //改变了preferredWidth之后必须等一个FixedUpdate之后才能获得改变后的preferredHeight.
                yield return new WaitForFixedUpdate();
                _text.alignment = TextAnchor.UpperLeft;
                // With the defaults, a wrapped height of 50 gives an element height of 62 (50 +
                // 12), while any height above 75 is clamped to 75.
                if(_text.preferredHeight > maxHeight)
                {
                    textElement.preferredHeight = maxHeight;
                }
                else
                {
                    textElement.preferredHeight = _text.preferredHeight + heightOffset;
                }
            }
        }
    }
}
