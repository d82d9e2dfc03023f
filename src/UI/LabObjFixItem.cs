/*
 * Places a BtnFix button over a lab object and keeps it following that object, either in world
 * space on the scene-object layer or as screen-space UI. OnRefresh looks up the object by guid and
 * caches the normal camera, then SetPosOffset measures the object's render bounds once and stores
 * an offset from its position. SetItemPos re-applies that offset whenever the item is shown, moved
 * or refreshed. A click opens LabObjFixClickWnd beside the item, and DetectRectOverScreen shifts
 * that window back inside the screen.
 */
using RalvoRo.LabEvent;
using RalvoRo.LabFramework;
using RalvoRo.UI;
using RalvoRo.VLabDataManager;
using UnityEngine;
using UnityEngine.UI;

namespace RalvoRo.UI
{
    /// <summary>
    /// In the Multiple model, VLabWndManager.OpenWnd creates a new instance on each open rather
    /// than refreshing an existing one.
    /// </summary>
    [VLabWnd(WndGroupType.SceneObject, WndModelType.Multiple)]
    public class LabObjFixItem : VLabWndBase, IMsgReceiver
    {
        [SerializeField]
        private Button BtnFix;

        #region 成员变量
        protected string _id;
        protected GameObject _go;
        /// <summary>
        /// Offset from the object's position to the point just above its bounds; SetItemPos reuses
        /// it so the bounds are not measured again on every move.
        /// </summary>
        private Vector3 _offset = Vector3.zero;
        private Camera _camera;

        public string LabObjEntityId { get { return _id; } }
        #endregion

        #region 初始化
        protected override void OnRefresh(object wndData)
        {
            base.OnRefresh(wndData);
            var param = wndData as LabObjectId;
            // Without both ids there is no object to follow, so the window closes itself and skips
            // the rest of the setup.
            if (string.IsNullOrEmpty(param.entityID) || string.IsNullOrEmpty(param.guid))
            {
                CloseWnd();
                return;
            }
            _id = param.entityID;
            _go = Singleton<LabObjectManager>.Instance.GetLabObjGoByID(param.guid);
            // Cached here and used by the world-space branch of SetItemPos and by BtnFixClick, so
            // both need OnRefresh to have run first.
            _camera = Singleton<LabCameraMgr>.Instance.GetCamera(LabCameraType.Normal).CameraObject;
            SetPosOffset();

            UIUtil.SetScale(transform);
            transform.SetAsFirstSibling();
        }

        public void UpdatePos()
        {
            SetPosOffset();
            transform.SetAsFirstSibling();            
        }

        private void SetPosOffset()
        {
            var bounds = BoundsHelper.GetRenderBounds(_go.transform);

            // The anchor is the top center of the render bounds, raised by 0.05: bounds centered
            // at (0,1,0) with extents.y 0.5 give (0,1.55,0).
            var newCenter = new Vector3(bounds.center.x, bounds.center.y + bounds.extents.y + 0.05f, bounds.center.z);
            if (gameObject.layer == UnityEngine.LayerMask.NameToLayer("UI"))
            {
                var screenPos = Singleton<LabCameraMgr>.Instance.GetCamera(LabCameraType.Normal).CameraObject.WorldToScreenPoint(newCenter);
                UIUtil.SetUIPos(gameObject, screenPos, new Vector2(0.0f, 0.0f));
            }
            // With the object at (0,0,0) the offset is (0,1.55,0); after the object moves to
            // (2,0,0), SetItemPos puts the item at (2,1.55,0). A change of size or rotation needs
            // UpdatePos to measure again.
            _offset = newCenter - _go.transform.position;

            SetItemPos();          
        }

        public void SetItemPos()
        {
            if (_go != null)
            {
                var newCenter = _go.transform.position + _offset;
                // Any layer other than the scene-object layer is treated as screen-space UI and
                // placed at the projected screen point.
                if (this.gameObject.layer == LayerMasker.SceneObjectLayer)
                {
                    this.gameObject.transform.position = newCenter;
                    // The look target shares the item's own height, so LookAt turns the item only
                    // around the vertical axis.
                    var destPos = new Vector3(_camera.transform.position.x, this.transform.position.y, _camera.transform.position.z);
                    transform.LookAt(destPos);
                    // Flipping makes the forward axis point away from the camera, the direction in
                    // which world-space UI shows its front unmirrored.
                    transform.forward = -transform.forward;
                }
                else
                {
                    var screenPos = Singleton<LabCameraMgr>.Instance.GetCamera(LabCameraType.Normal).CameraObject.WorldToScreenPoint(newCenter);
                    UIUtil.SetUIPos(gameObject, screenPos, new Vector2(0.0f, 0.0f));
                }
            }
        }

        protected override void BindEvents()
        {
            base.BindEvents();
            MsgReceiverExtent.RegisterMsgByChannel(this, MsgChannel.UI, "ScreenScaleChange", SetScale);
        }

        protected override void OnDestoryed()
        {
            base.OnDestoryed();
            MsgReceiverExtent.UnRegisterMsgByChannel(this, MsgChannel.UI, "ScreenScaleChange");
        }

        private void SetScale(string msgName, object msgData)
        {
            UIUtil.SetScale(transform);
        }

        public void SetWndActive(bool isActive)
        {
            // The element state for _id hides the item even when isActive is true: isActive true
            // with a true state gives show false.
            var show = (isActive && !MonoSingleton<ParaDataManager>.Instance.GetElementState(_id));
            if (this.gameObject.activeSelf != show)
            {
                this.gameObject.SetActive(show);
            }
            if (show)
            {
                SetItemPos();
            }
        }

        public void UpdateState(bool isActive)
        {
            // Unlike SetWndActive, this ignores the element state and follows isActive alone.
            if (this.gameObject.activeSelf != isActive)
            {
                this.gameObject.SetActive(isActive);
            }
            if (isActive)
            {
                SetItemPos();
            }
        }

        #endregion
        protected override void InitWnd()
        {
            base.InitWnd();
            BtnFix.onClick.AddListener(BtnFixClick);
        }

        private void BtnFixClick()
        {
            var fixData = new LabObjectFixWndData
            {
                id = _id,
                isRightClick = false
            };

            var wnd = SingletonBehaviour<VLabUIComponent>.Instance.OpenWnd("LabObjFixClickWnd", fixData);

            if (null != wnd)
            {
                if (gameObject.layer == UnityEngine.LayerMask.NameToLayer("UI"))
                {
                    UIUtil.SetFixUIPos(wnd.gameObject, this.transform.position, new Vector2(10.0f, 20.0f), new Vector2(1.0f, 0.6f), LabCameraType.Fix, 1.0f);
                }
                else if (gameObject.layer == LayerMasker.SceneObjectLayer)
                {                    
                    RectTransform rect = transform as RectTransform;
                    Vector3[] corners = new Vector3[4];
                    rect.GetWorldCorners(corners);
                    // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so
                    // corners[3] is the item's bottom-right corner, projected through the cached
                    // normal camera.
                    Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(_camera, corners[3]);

                    Vector2 localPos;
                    // The click window is converted into its parent's local space through the
                    // LabCameraType.Fix camera, not the camera that projected the point.
                    Camera camera = Singleton<LabCameraMgr>.Instance.GetCamera(LabCameraType.Fix).CameraObject;

                    RectTransform parentUIRect = wnd.transform.parent as RectTransform;
                    RectTransform uiForm = wnd.GetComponent<RectTransform>();

                    if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parentUIRect, screenPoint, camera, out localPos))
                    {
                        // With anchors and pivot centered, anchoredPosition is the window's
                        // center: a 200 by 100 window is shifted by (100,-50), so its top-left
                        // corner lands on the item's bottom-right corner.
                        uiForm.anchorMin = new Vector2(0.5f, 0.5f);
                        uiForm.anchorMax = new Vector2(0.5f, 0.5f);
                        uiForm.pivot = new Vector2(0.5f, 0.5f);
                        //number 是UIform的旋转中心到左上角的偏移
                        uiForm.anchoredPosition = localPos + new Vector2(uiForm.sizeDelta.x * 0.5f, -uiForm.sizeDelta.y * 0.5f);
                    }

                    DetectRectOverScreen(uiForm);
                }
            }
        }

        private void DetectRectOverScreen(RectTransform rectTransform)
        {
            Vector3[] corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            Camera cam = Singleton<LabCameraMgr>.Instance.GetCamera(LabCameraType.Fix).CameraObject;
            Vector2 tempStart = RectTransformUtility.WorldToScreenPoint(cam, corners[0]);
            Vector2 tempEnd = RectTransformUtility.WorldToScreenPoint(cam, corners[2]);
            Vector2 temp = Vector2.zero;

            bool isNeedFix = false;
            // Overflow is signed: past the left or bottom edge it is negative, past the right or
            // top it is positive. On a 1920-wide screen, a right edge at 2020 gives temp.x = 100.
            if (tempStart.x < 0)
            {
                temp += new Vector2(tempStart.x, 0);
                isNeedFix = true;
            }
            if (tempStart.y < 0)
            {
                temp += new Vector2(0, tempStart.y);
                isNeedFix = true;
            }

            if (tempEnd.x > Screen.width)
            {
                temp += new Vector2(tempEnd.x - Screen.width, 0);
                isNeedFix = true;
            }
            if (tempEnd.y > Screen.height)
            {
                temp += new Vector2(0, tempEnd.y - Screen.height);
                isNeedFix = true;
            }

            //这里的localpos计算参考中心点是图片的中心
            Vector2 localPos;
            RectTransform parentUIRect = rectTransform.parent as RectTransform;
            // When the parent spans the screen, its pivot sits at this screen point, so the local
            // point comes out as the overflow in parent units, for example (100,0) above.
            temp += new Vector2(Screen.width * parentUIRect.pivot.x, Screen.height * parentUIRect.pivot.y);//这里是相对于图片已锚点为原点
            if (isNeedFix && RectTransformUtility.ScreenPointToLocalPointInRectangle(parentUIRect, temp, cam, out localPos))
            {
                // The offset is subtracted, so a negative overflow at the left or bottom pushes
                // the panel right or up, and the overflow at the right or top pulls it back.
                rectTransform.anchoredPosition -= localPos;
            }
        }
    }
}
