using RalvoRo.LabFramework;
using UnityEngine;
using UnityEngine.UI;

namespace RalvoRo.VLabPublic.GeneralOperate
{
    /// <summary>
    /// 自读数窗体里的一条文本
    /// </summary>
    public class LabObjSelfReadingItem : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        public void SetReadingText(string text)
        {
            _text.text = text;
        }

        /// <summary>
        /// On the scene-object layer the item stands at the world corner; on the UI layer the window
        /// is already placed there. Either way the items stack downward in their sibling order.
        /// </summary>
        public void SetItemPos(Vector3 worldPos)
        {
            RectTransform rect = transform as RectTransform;
            if (transform.parent.gameObject.layer == LayerMasker.SceneObjectLayer)
            {
                transform.position = worldPos;
            }
            else
            {
                rect.anchoredPosition = Vector2.zero;
            }
            rect.anchoredPosition -= new Vector2(0, rect.sizeDelta.y * transform.GetSiblingIndex());
        }

        public void CloseWnd()
        {
            Destroy(gameObject);
        }
    }
}
