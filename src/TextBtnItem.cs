/*
 * Recolors a UI Text to show pointer hover, press, selection and disabled state, using five colors
 * looked up by a shared name prefix. SetData must run first, because until it supplies the Text
 * every handler and setter does nothing. The selected and disabled flags lock the color, so
 * pointer events change it only while neither flag is set. Clearing either flag resets the normal
 * color even if the other flag is still set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RalvoRo
{
    public class TextBtnItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
    {
        private Text _text;
        private Color _normalColor;
        private Color _hoverColor;
        private Color _pressColor;
        private Color _disColor;
        private Color _selectColor;

        private bool _isSelect;
        private bool _isDis;

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_text != null && !_isSelect && !_isDis)
            {
                _text.color = _hoverColor;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_text != null && !_isSelect && !_isDis)
            {
                _text.color = _normalColor;
            }
        }

        /// <summary>
        /// Pointer release is not handled, so the press color stays until the pointer leaves and
        /// OnPointerExit restores the normal color.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (_text != null && !_isSelect && !_isDis)
            {
                _text.color = _pressColor;
            }
        }

        public void SetSelectColor(bool isSelect)
        {
            if (_text != null)
            {
                if (isSelect)
                {
                    _text.color = _selectColor;
                }
                else
                {
                    _text.color = _normalColor;
                }
                // The flag is stored only when a Text exists, so a call made before SetData is
                // lost rather than applied later.
                _isSelect = isSelect;
            }
        }

        public void SetDisColor(bool isDis)
        {
            if (_text != null)
            {
                if (isDis)
                {
                    _text.color = _disColor;
                }
                else
                {
                    _text.color = _normalColor;
                }
                _isDis = isDis;
            }
        }

        public void SetData(Text text, string colorType)
        {
            _text = text;
            // Each key is the prefix plus a fixed suffix, so colorType "Tab" reads
            // "TabNormalColor", "TabDisColor" and so on.
            _normalColor = ResourcesManager.Instance.ColorValue(colorType + "NormalColor");
            _disColor = ResourcesManager.Instance.ColorValue(colorType + "DisColor");
            _hoverColor = ResourcesManager.Instance.ColorValue(colorType + "HoverColor");
            _pressColor = ResourcesManager.Instance.ColorValue(colorType + "PressColor");
            _selectColor = ResourcesManager.Instance.ColorValue(colorType + "SelectColor");
        }

    }
}
