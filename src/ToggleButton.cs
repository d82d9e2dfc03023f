/*
 * Swaps an Image's sprite between a hover sprite and a normal sprite as the pointer enters and
 * leaves the object. The Image and both sprites come from serialized fields, and nothing changes
 * while the Image is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RalvoRo
{
    public class ToggleButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private Image _toggleBg;

        [SerializeField]
        private Sprite _norSprite;
        [SerializeField]
        private Sprite _hovSprite;

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_toggleBg != null)
            {
                _toggleBg.sprite = _hovSprite;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_toggleBg != null)
            {
                _toggleBg.sprite = _norSprite;
            }
        }

       
	
	}
}
