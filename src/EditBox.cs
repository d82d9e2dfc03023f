/*
 * Lets the user move, resize and rotate a UI rectangle with the mouse by laying a prefab of
 * handles over it. AttchEditBox instantiates the prefab as a child of the target, stores the
 * target and a limiting rectangle through SetEditBoxParam, and hooks a pointer-down trigger on the
 * target that starts a drag. Press handlers (OnDownDrag, OnDownRotate and the OnDown* resize
 * methods) move the target's pivot to the point that should stay fixed, correct anchoredPosition
 * so nothing jumps, snapshot size and pointer, and raise a flag. Update polls those flags each
 * frame and calls DragBox, RotateBox or ChangeSize until a mouse-up or OnUp ends them, and OnUp
 * puts the pivot back at (0,1) and reports the final size. Between operations Update also picks
 * the cursor from the handle under the pointer and removes the editor when the user clicks
 * elsewhere.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

namespace RalvoRo
{
    /// <summary>
    /// Component on the edit-box prefab root. Its shared state is the target rect (rectTransform),
    /// the limit rect (parentRectTransform), changeType and the press-time snapshots;
    /// SetEditBoxParam must have filled the two rects before any press handler runs, since every
    /// handler reads rectTransform.pivot first.
    /// </summary>
    public class EditBox : MonoBehaviour
    {
        // edit变化事件
        public UnityEvent OnPointerEnterContent = new UnityEvent();
        // 旋转速度，应该是在旋转时，对应鼠标的移动速度
        public float r_speed = 10f;
        // 旋转的时候，对应鼠标的位置和中心点构成一条直线l，坐标轴上有一条直线b，如果直线l与b彼此垂直，则rotation不发生变化，signvalue表示对应不能旋转的区间大小
        // 当l和b基本垂直的时候，旋转基本不发生变化，同时缩小的动作不会改变旋转的状态
        public float sginValue = 0.05f;
        public float doubleTimer = 0.2f;
        // 最小值 不应该太小 在FontStyle中使用的是250，但在KnowlegeLink使用的是400，所以决定把这个放到使用editbox的页面来设置，能适应更多的情况
        public Vector2 minSize = new Vector2(100, 100);
        // 最大值
        public Vector2 maxSize = new Vector2(300, 300);
        //当前记录的边类型（当鼠标按下和变换时记录）
        private ChangeType changeType = ChangeType.ALL;
        /// <summary>
        /// Each value but ALL belongs to one resize handler that moves the pivot to a fixed point:
        /// LT (1,0), LB (1,1), RT (0,0), RB (0,1), ML (1,0.5), MR (0,0.5), MT (0.5,0), MB (0.5,1);
        /// ALL uses the centre (0.5,0.5).
        /// </summary>
        public enum ChangeType
        {
            LT, LB,
            RT, RB,
            ML, MR,
            MT, MB,
            ALL
        }
        /// <summary>
        /// Transforms whose EventTrigger receives the pointer-down entry in AddDragListener;
        /// AttchEditBox adds the target here, so a left press anywhere on the target starts a drag.
        /// </summary>
        public List<Transform> draglist = new List<Transform>();
                
        /// <summary>
        /// Read-only view of changeType for outside callers.
        /// </summary>
        public ChangeType pChangeType
        {
            get { return this.changeType; }
        }


        // 控制camera用于当前箭头转换的射线
        public const string UI_EDITBOX_PREFAB_PATH = "UI/Wnd/Widget/EditBox";
        /// <summary>
        /// Camera passed to every screen-to-local conversion; Update stops on a mouse press when it
        /// is null, skipping the outside-click test and the Delete key for that frame.
        /// </summary>
        Camera _uiCamera;
        
        public Camera UICamera
        {
            get { return _uiCamera; }
            set { _uiCamera = value; }
        }
        // 参数属性
        RectTransform rectTransform;

        /// <summary>
        /// ProcessCursor checks this before any hit test; when false it puts back the system cursor
        /// and clears _cursorIcon on every frame.
        /// </summary>
        private bool _isFocusOnEdit = true;

        #region 鼠标样式

        /// <summary>
        /// Cursor textures chosen by ProcessCursor. Diagonal handles share icons: the _leftTop and
        /// _rightBottom regions use _rightLowLeftHigIcon, _rightTop and _leftBottom use
        /// _leftLowRightHighScaleIcon; Start replaces _defaultIcon at runtime.
        /// </summary>
        [SerializeField]
        Texture2D _defaultIcon;
        [SerializeField]
        Texture2D _moveIcon;
        [SerializeField]
        Texture2D _leftRightScaleIcon;
        [SerializeField]
        Texture2D _upBottomScaleIcon;
        [SerializeField]
        Texture2D _leftLowRightHighScaleIcon;
        [SerializeField]
        Texture2D _rightLowLeftHigIcon;

        #endregion

        #region 判定区域
        /// <summary>
        /// Screen-space hit regions for the handles, tested by ProcessCursor; _default marks the
        /// inner content area that content-edit mode treats separately from the move area.
        /// </summary>
        [SerializeField]
        RectTransform _leftTop;
        [SerializeField]
        RectTransform _top; 
        [SerializeField]
        RectTransform _rightTop;
        [SerializeField]
        RectTransform _left;
        [SerializeField]
        RectTransform _right;
        [SerializeField]
        RectTransform _leftBottom;
        [SerializeField]
        RectTransform _bottom;
        [SerializeField]
        RectTransform _rightBottom;
        [SerializeField]
        RectTransform _default;

        /// <summary>
        /// Shown by Update while any resize, rotate or drag flag is set and hidden otherwise;
        /// SetActive is only called when the state actually differs.
        /// </summary>
        [SerializeField]
        GameObject _maskImage;
        #endregion
        /// <summary>
        /// Loads the default cursor from Resources, replacing any inspector value; a missing or
        /// non-texture asset leaves it null through the as-cast.
        /// </summary>
        private void Start()
        {
            _defaultIcon = Resources.Load("UITextures/MouseDefault") as Texture2D;
        }

        /// <summary>
        /// Builds one PointerDown entry and adds that same instance to every draglist item's
        /// EventTrigger, creating the component when absent. Calling this more than once adds
        /// another entry each time, so one press would then run OnDownDrag once per call.
        /// </summary>
        private void AddDragListener()
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
            foreach (var item in draglist)
            {
                EventTrigger events = item.gameObject.GetComponent<EventTrigger>();
                if (events == null)
                {
                    events = item.gameObject.AddComponent<EventTrigger>();
                }
                events.triggers.Add(entry);
             }
         }

        #region 移动、放大缩小、旋转

        /// <summary>
        /// Handle frame toggled by ShowEditBox and HideEditBox.
        /// </summary>
        public GameObject editoBox;
        /// <summary>
        /// root_Rotate_n and root_Rotate_h are swapped by ShowRotate and HideRotate; after either
        /// call completes exactly one of them is active.
        /// </summary>
        public GameObject root_Rotate_n;
        public GameObject root_Rotate_h;

        /// <summary>
        /// Mirrors the editoBox visibility set by ShowEditBox and HideEditBox.
        /// </summary>
        private bool isEdit = false;
        /// <summary>
        /// When true, OnDownDrag ignores presses.
        /// </summary>
        private bool isInput = false;

        /// <summary>
        /// Operation flags polled by Update. isRotate is set by OnDownRotate and cleared in
        /// RotateBox on mouse-up; isDrag is set by OnDownDrag and cleared in DragBox on mouse-up;
        /// isChangeSize is set by the OnDown* resize handlers and, within this class, cleared only
        /// by OnUp.
        /// </summary>
        private bool isRotate = false;
        private bool isDrag = false;
        public bool isChangeSize = false;

        /// <summary>
        /// Pointer position at press time in the limit rect's local space; DragBox and ChangeSize
        /// measure every later frame against it rather than against the previous frame, so the
        /// result depends only on where the pointer is now.
        /// </summary>
        private Vector2 originalLocalPointerPosition;
        /// <summary>
        /// Target size at the start of a resize; ChangeSize and FixAspectRatio derive the new size
        /// from it.
        /// </summary>
        private Vector2 originalSizeDelta;
        /// <summary>
        /// Target localPosition at the start of a drag, taken after the pivot correction.
        /// </summary>
        private Vector3 originalPanelLocalPosition;
        /// <summary>
        /// Limit rect set by SetEditBoxParam: drag clamping, resize bounds, maxSize and the pointer
        /// conversions all use its space.
        /// </summary>
        private RectTransform parentRectTransform;

        /// <summary>
        /// Pointer in the grandparent's local space, refreshed on each RotateBox frame.
        /// </summary>
        private Vector2 mousePos;
        /// <summary>
        /// Must run before any press handler. Example: a limit rect of 800×600 sets maxSize to
        /// (800,600), so ChangeSize clamps width to [minSize.x, 800] and height to [minSize.y,
        /// 600].
        /// </summary>
        public void SetEditBoxParam(RectTransform rectTransform, RectTransform parentRectTransform, Vector2 minSize)
        {
            this.rectTransform = rectTransform;
            this.parentRectTransform = parentRectTransform;
            this.minSize = minSize;
            maxSize = new Vector2(parentRectTransform.rect.width, parentRectTransform.rect.height);
        }
        
        /// <summary>
        /// Pointer-down callback installed by AddDragListener; only the left button starts a drag,
        /// other buttons only log.
        /// </summary>
        public void OnPointerDownDelegate(PointerEventData data)
        {
            Debug.Log("OnPointerDownDelegate called.");
            if (data.button == PointerEventData.InputButton.Left)
            {
                OnDownDrag();
            }
        }

        /// <summary>
        /// Steps run in a fixed order: cursor, active operations, mask, outside-click removal,
        /// Delete key. The removal test reads _cursorIcon, which ProcessCursor leaves untouched on
        /// the press frame because the button is already down, so it reflects where the pointer was
        /// just before the press.
        /// </summary>
        private void Update()
        {
            ProcessCursor();
            if (isChangeSize)
            {
                ChangeSize();
                // OnResizing fires on every frame of a resize with the current size and pivot,
                // even when the pointer has not moved.
                if (OnResizing != null)
                {
                    OnResizing(this.rectTransform.sizeDelta, this.rectTransform.pivot);
                }
            }
            if (isRotate)
            {
                RotateBox();
            }
            if (isDrag)
            {
                DragBox();
            }
                if (isChangeSize || isRotate || isDrag)
                {
                    if (!_maskImage.activeInHierarchy)
                    {
                        _maskImage.SetActive(true);
                    }
                }
                else
                {
                    if (_maskImage.activeInHierarchy)
                    {
                        _maskImage.SetActive(false);
                    }
                }
                // A left press outside the target's rectangle removes the edit box (this
                // GameObject, not the target) only when no handle or move cursor was set and no
                // operation is running; a press on a handle that sticks out past the target keeps
                // it, because _cursorIcon is non-null there.
                if (Input.GetMouseButtonDown(0))
                {
                    if (UICamera == null)
                    {
                        return;
                    }
                    if (!RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition, UICamera))
                    {
                        if (_cursorIcon == null)
                        {
                            if (!isChangeSize && !isRotate && !isDrag)
                            {
                                Destroy(gameObject);
                            }
                        }
                        
                    }
                }
            // Delete destroys the target itself, and with it this child edit box, then restores
            // the default cursor.
            if (Input.GetKeyDown(KeyCode.Delete))
            {
                Destroy(transform.parent.gameObject);
                Cursor.SetCursor(_defaultIcon, Vector2.zero, CursorMode.Auto);
        }
        }

        /// <summary>
        /// Returns at once while the left button is held, so the cursor chosen before the press
        /// stays fixed for the whole operation. Otherwise it tests the regions in a fixed order and
        /// the first one containing the pointer wins, so where two regions overlap the earlier one
        /// sets the cursor.
        /// </summary>
        private void ProcessCursor()
        {
            if (Input.GetMouseButton(0))
            {
                return;
            }
            if (!_isFocusOnEdit)
            {
                // 使用绘制的内容，无论鼠标怎么移动，都不会再使用UI鼠标样式进行绘制了
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                _cursorIcon = null;
                return;
            }
            if (RectTransformUtility.RectangleContainsScreenPoint(_leftTop, Input.mousePosition, UICamera))
            {
                SetupCursor(_leftTop, _rightLowLeftHigIcon, new Vector2(16, 16));
                return;
            }
            if (RectTransformUtility.RectangleContainsScreenPoint(_top, Input.mousePosition, UICamera))
            {
                SetupCursor(_top, _upBottomScaleIcon, new Vector2(16, 16));
                return;
            }
            if (RectTransformUtility.RectangleContainsScreenPoint(_rightTop, Input.mousePosition, UICamera))
            {
                SetupCursor(_rightTop, _leftLowRightHighScaleIcon, new Vector2(16, 16));
                return;
            }
            if (RectTransformUtility.RectangleContainsScreenPoint(_left, Input.mousePosition, UICamera))
            {
                SetupCursor(_left, _leftRightScaleIcon, new Vector2(16, 16));
                return;
            }
            if (RectTransformUtility.RectangleContainsScreenPoint(_right, Input.mousePosition, UICamera))
            {
                SetupCursor(_right, _leftRightScaleIcon, new Vector2(16, 16));
                return;
            }
            if (RectTransformUtility.RectangleContainsScreenPoint(_leftBottom, Input.mousePosition, UICamera))
            {
                SetupCursor(_leftBottom, _leftLowRightHighScaleIcon, new Vector2(16, 16));
                return;
            }
            if (RectTransformUtility.RectangleContainsScreenPoint(_bottom, Input.mousePosition, UICamera))
            {
                SetupCursor(_bottom, _upBottomScaleIcon, new Vector2(16, 16));
                return;
            }
            if (RectTransformUtility.RectangleContainsScreenPoint(_rightBottom, Input.mousePosition, UICamera))
            {
                SetupCursor(_rightBottom, _rightLowLeftHigIcon, new Vector2(16, 16));
                return;
            }

			// Pointer over the edit box's own rect but on no handle: move cursor, except that in
			// content-edit mode the _default area raises OnPointerEnterContent and clears
			// _cursorIcon without changing the cursor.
			if (RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, Input.mousePosition, UICamera))
            {
				if (_isContentEdit)
                {
					//如果在图片内部的缩略图片区域，使用手型鼠标样式，如果在区域外，使用箭头样式
					if (RectTransformUtility.RectangleContainsScreenPoint (_default, Input.mousePosition, UICamera)) {
                        this.OnPointerEnterContent.Invoke();

						//content edit 模式下，不进行默认光标样式更改
						_cursorIcon = null;
					} else {
						Cursor.SetCursor(_moveIcon, new Vector2(16, 16), CursorMode.Auto);
						_cursorIcon = _moveIcon;
					}
				}
				else 
				{
					Cursor.SetCursor(_moveIcon, new Vector2(16, 16), CursorMode.Auto);
					_cursorIcon = _moveIcon;
				}
				return;
            }

            // Pointer outside the box and every handle: default cursor with a zero hotspot, and
            // _cursorIcon cleared so Update's outside-click test may remove the box.
            Cursor.SetCursor(_defaultIcon, Vector2.zero, CursorMode.Auto);
            _cursorIcon = null;
        }

        /// <summary>
        /// The hotspot is the pointer's screen offset from the handle's pivot plus the fixed
        /// offset. Example: handle pivot on screen at (200,300), pointer at (205,296): offset2 is
        /// (5,-4) and the hotspot becomes (21,12).
        /// </summary>
        private void SetupCursor(RectTransform t, Texture2D icon, Vector2 offset)
        {
            Vector3 worldToScreenPoint = RectTransformUtility.WorldToScreenPoint(UICamera, t.position);
            var offset2 = Input.mousePosition - worldToScreenPoint;
            _cursorIcon = icon;
            Cursor.SetCursor(icon, new Vector2(offset2.x, offset2.y) + offset, CursorMode.Auto);
        }

        //显示编辑框
        public void ShowEditBox()
        {
            editoBox.SetActive(true);
            isEdit = true;
        }

        //隐藏编辑框
        public void HideEditBox()
        {
            // isShowAlways pins the frame visible, so hide requests are ignored.
            if (isShowAlways)
            {
                return;
            }
            editoBox.SetActive(false);
            isEdit = false;
        }

        //显示旋转
        public void ShowRotate()
        {
            root_Rotate_n.SetActive(false);
            root_Rotate_h.SetActive(true);
        }

        //隐藏旋转
        public void HideRotate()
        {
            // Ignored while a rotation is in progress; RotateBox clears isRotate before calling
            // this, so the swap happens at mouse-up.
            if (isRotate)
            {
                return;
            }
            root_Rotate_n.SetActive(true);
            root_Rotate_h.SetActive(false);
        }

        //当鼠标按下时，记录区域
        public void OnDownRotate()
        {
            // Moves the pivot to the centre so Rotate spins the target about its middle, and
            // shifts anchoredPosition by the GetAnchoredPos correction so the target stays where
            // it was on screen.
            Vector2 oldPivot = rectTransform.pivot;
            Vector2 newPivot = new Vector2(0.5f, 0.5f);
            rectTransform.pivot = newPivot;
            // 设置为ALL 因为在计算时，根据鼠标的方向，如果未设置为ALL，则可能会出现左边变为下边的情况，或者其他情况，最终导致
            // 可能会直接将区域改变，或者点击放大缩小按钮的时候，鼠标光标设置为旋转，从而图片旋转
            changeType = EditBox.ChangeType.ALL;
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            isRotate = true;
            // OnRotateAction receives the centre pivot (0.5,0.5).
            if (OnRotateAction != null)
            {
                OnRotateAction(rectTransform.pivot);
            }
        }

        //旋转
        public void RotateBox()
        {
            // Mouse-up ends the rotation: the flag is cleared before HideRotate so that call is
            // not ignored, and OnUp returns the pivot to (0,1).
            if (Input.GetMouseButtonUp(0))
            {
                isRotate = false;
                OnUp();
                HideRotate();
                return;
            }
            // Works in the grandparent's space: origin is the target's local position there and
            // mousePos the pointer converted into it, so dir_mouse points from the target's pivot,
            // now its centre, towards the pointer.
            RectTransform t_parent = transform.parent.parent.gameObject.GetComponent<RectTransform>();
            Vector2 x = transform.parent.right;
            Vector2 origin = transform.parent.localPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(t_parent, Input.mousePosition, UICamera, out mousePos);
            Vector2 dir_mouse = mousePos - origin;
            dir_mouse.Normalize();
            // Dot of the target's right axis with the pointer direction, the cosine of the angle
            // between them. A positive value turns clockwise and a negative one anticlockwise,
            // each by |dot|×r_speed degrees, so with an unrotated grandparent the turning settles
            // where the target's up axis faces the pointer. Example: pointer 60 degrees off the
            // right axis gives 0.5, a turn of −5 degrees at the default speed.
            float rotation = Vector2.Dot(x, dir_mouse);
            float z = 0;
            if (rotation > sginValue)
            {
                z = -Mathf.Abs(rotation);
            }
            else if (rotation < -sginValue)
            {
                z = Mathf.Abs(rotation);
            }
            rectTransform.Rotate(Vector3.forward, z * r_speed);
        }

        //拖动时，记录区域
        public void OnDownDrag()
        {
            // 当在输入框输入时，不接受拖动事件
            if (isInput || (_isContentEdit && RectTransformUtility.RectangleContainsScreenPoint(_default, Input.mousePosition, UICamera)))
            {
                // A press inside the _default area in content-edit mode is left to the content and
                // never starts a box drag.
                return;
            }

            // As in OnDownRotate, the pivot moves to the centre with a position correction. The
            // press-time position is captured only afterwards, so DragBox adds offsets to the
            // corrected centre position; capturing it first would make the target jump by the
            // pivot shift on the first frame.
            Vector2 oldPivot = rectTransform.pivot;
            Vector2 newPivot = new Vector2(0.5f, 0.5f);
            rectTransform.pivot = newPivot;
            // 和旋转一致
            changeType = EditBox.ChangeType.ALL;
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);

            if (OnDragAction != null)
            {
                OnDragAction(rectTransform.pivot);
            }

            originalPanelLocalPosition = rectTransform.localPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, UICamera, out originalLocalPointerPosition);
            isDrag = true;
        }

        /// <summary>
        /// 当鼠标按下时
        /// </summary>
        /// <param name="data">Data.</param>
        public void OnLeftDownDrag(PointerEventData data)
        {
            // Same left-button filter as OnPointerDownDelegate, for callers that pass pointer
            // event data straight here.
            if (data.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            OnDownDrag();
        }

        //拖动移动渲染框
        public void DragBox()
        {
            // Mouse-up ends the drag through OnUp, which resets the pivot to (0,1) and fires
            // OnEndResize with the unchanged size; isDrag is cleared afterwards.
            if (Input.GetMouseButtonUp(0))
            {
                OnUp();
                isDrag = false;
                return;
            }

            // Guard for the two rects SetEditBoxParam provides.
            if (rectTransform == null || parentRectTransform == null)
            {
                return;
            }

            var localPointerPosition = Vector2.zero;
            var isFind = RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, 
                Input.mousePosition, 
                UICamera, out localPointerPosition);
            if (isFind)
            {
                // Absolute offset from the press point, added to the press-time position: a
                // pointer moved (30,−10) since the press places the target at its start position
                // plus (30,−10).
                var offsetToOriginal = localPointerPosition - originalLocalPointerPosition;
                Vector3 localMove = offsetToOriginal;
                rectTransform.localPosition = originalPanelLocalPosition + localMove;
            }
            // Runs even when the pointer conversion fails, so a target already out of bounds is
            // still pulled back.
            ClampToParent();
        }

        /// <summary>
        /// 限制拖拽出父界面
        /// </summary>
        private void ClampToParent()
        {
            // Allowed pivot positions keep the target's local rect inside the limit rect. Example:
            // limit rect from (−400,−300) to (400,300), target 200×100 with centre pivot: rect.min
            // is (−100,−50), so x is clamped to [−300,300] and y to [−250,250].
            Vector3 pos = rectTransform.localPosition;
            Vector3 minPosition = parentRectTransform.rect.min - rectTransform.rect.min;
            Vector3 maxPosition = parentRectTransform.rect.max - rectTransform.rect.max;

            pos.x = Mathf.Clamp(rectTransform.localPosition.x, minPosition.x, maxPosition.x);
            // When the target's sizeDelta height exceeds the limit's, no y range fits, so y is set
            // to maxPosition.y, which lines the two tops up.
            if (rectTransform.sizeDelta.y - parentRectTransform.sizeDelta.y > 0f)
            {
                pos.y = maxPosition.y;
            }
            else
            {
                pos.y = Mathf.Clamp(rectTransform.localPosition.y, minPosition.y, maxPosition.y);
            }

            rectTransform.localPosition = pos;
        }

        // 该项目中只有图像，而不包含其他类型的平面变换，所以直接设置为保持纵横比
        Vector3 FixAspectRatio(Vector3 offsetToOriginal)
        {
            // A zero offset component or a non-positive original size returns a zero offset, which
            // makes ChangeSize fall back to the press-time size.
            if (originalSizeDelta.x <= 0 || originalSizeDelta.y <= 0 || offsetToOriginal.x == 0 || offsetToOriginal.y == 0)
            {
                return Vector3.zero;
            }

            // 添加对不允许变换类型的校验，根据已取得的代码，这个是不影响计算结果的(因为检测了纵横比，只有原来纵横的变化值相同，新的值才不会返回0)
            if (changeType == ChangeType.LT && Mathf.Sign(offsetToOriginal.x) == Mathf.Sign(offsetToOriginal.y))
            {
                // Each corner accepts only pointer motion along its own diagonal, growing or
                // shrinking: LT and RB need x and y of opposite sign, LB and RT the same sign;
                // anything else returns zero and the size snaps back to the press-time value.
                return Vector3.zero;
            }

            if (changeType == ChangeType.LB && Mathf.Sign(offsetToOriginal.x) != Mathf.Sign(offsetToOriginal.y))
            {
                return Vector3.zero;
            }

            if (changeType == ChangeType.RT && Mathf.Sign(offsetToOriginal.x) != Mathf.Sign(offsetToOriginal.y))
            {
                return Vector3.zero;
            }

            if (changeType == ChangeType.RB && Mathf.Sign(offsetToOriginal.x) == Mathf.Sign(offsetToOriginal.y))
            {
                return Vector3.zero;
            }

            // Keeps the component that gives the smaller change and derives the other from the
            // original ratio, keeping each input sign. Example: original 200×100 (ratio 2) with
            // offset (40,50) (ratio 0.8) keeps x=40 and sets y=20; offset (100,10) (ratio 10)
            // keeps y=10 and sets x=20.
            float ratioOri = Mathf.Abs(originalSizeDelta.x / originalSizeDelta.y);
            float ratioOffset = Mathf.Abs(offsetToOriginal.x / offsetToOriginal.y);

            Vector3 offsetToOriginalFixedAspectRatio = Vector3.zero;
            if (ratioOri > ratioOffset)
            {
                offsetToOriginalFixedAspectRatio.x = offsetToOriginal.x;
                offsetToOriginalFixedAspectRatio.y = Mathf.Sign(offsetToOriginal.y) * Mathf.Abs(originalSizeDelta.y * offsetToOriginal.x / originalSizeDelta.x);
            }
            else
            {
                offsetToOriginalFixedAspectRatio.x = Mathf.Sign(offsetToOriginal.x) * Mathf.Abs(originalSizeDelta.x * offsetToOriginal.y / originalSizeDelta.y);
                offsetToOriginalFixedAspectRatio.y = offsetToOriginal.y;
            }
            return offsetToOriginalFixedAspectRatio;
        }

        //放大缩小渲染框
        public void ChangeSize()
        {
            if (rectTransform == null)
            {
                return;
            }

            // Pointer delta since the press, in the limit rect's space; the new size is always
            // derived from originalSizeDelta, never accumulated over frames.
            var localPointerPosition = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                parentRectTransform, Input.mousePosition, UICamera, 
                out localPointerPosition);

            // 这个是鼠标移动的实际坐标偏差
            var offsetToOriginal = localPointerPosition - originalLocalPointerPosition;

            Vector2 sizeDelta = originalSizeDelta;

            // The target's z rotation is bucketed into four 90-degree ranges and the delta is
            // mapped onto its local axes. In this range the axes line up with the parent's.
            // Example for LT: size 200×100 and a pointer move of (−30,20) give 230×120, with the
            // pivot at (1,0) holding that corner still.
            if (rectTransform.eulerAngles.z < 45 || rectTransform.eulerAngles.z >= 315)
            {
                // With the centre pivot, ALL adds the raw delta to both axes and each side moves
                // by half of it.
                if (changeType == ChangeType.ALL)
                {
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, offsetToOriginal.y);
                }
                else if (changeType == ChangeType.LT)
                {
                    // 添加处理纵横比
                    if (_keepAspectRatio)
                    {
                        offsetToOriginal = FixAspectRatio(offsetToOriginal);
                    }
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, offsetToOriginal.y);
                }
                else if (changeType == ChangeType.LB)
                {
                    if (_keepAspectRatio)
                    {
                        offsetToOriginal = FixAspectRatio(offsetToOriginal);
                    }
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, -offsetToOriginal.y);
                }
                else if (changeType == ChangeType.RT)
                {
                    if (_keepAspectRatio)
                    {
                        offsetToOriginal = FixAspectRatio(offsetToOriginal);
                    }
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, offsetToOriginal.y);
                }
                else if (changeType == ChangeType.RB)
                {
                    if (_keepAspectRatio)
                    {
                        offsetToOriginal = FixAspectRatio(offsetToOriginal);
                    }
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, -offsetToOriginal.y);
                }
                else if (changeType == ChangeType.ML)
                {
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, 0);
                }
                else if (changeType == ChangeType.MR)
                {
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, 0);
                }
                else if (changeType == ChangeType.MT)
                {
                    sizeDelta = originalSizeDelta + new Vector2(0, offsetToOriginal.y);
                }
                else if (changeType == ChangeType.MB)
                {
                    sizeDelta = originalSizeDelta + new Vector2(0, -offsetToOriginal.y);
                }
            }
            else if (rectTransform.eulerAngles.z >= 45 && rectTransform.eulerAngles.z < 135)
            {
                // Roughly a quarter turn anticlockwise: the local x axis lies along the parent's
                // +y and the local y axis along its −x, so width changes follow the vertical delta
                // and height changes follow the negated horizontal delta.
                if (changeType == ChangeType.ALL)
                {
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.y, -offsetToOriginal.x);
                }
                else if (changeType == ChangeType.LT)
                {
                    if (_keepAspectRatio)
                    {
                        offsetToOriginal = FixAspectRatio(offsetToOriginal);
                    }
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.y, -offsetToOriginal.x);
                }
                else if (changeType == ChangeType.LB)
                {

                    if (_keepAspectRatio)
                    {
                        offsetToOriginal = FixAspectRatio(offsetToOriginal);
                    }
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.y, offsetToOriginal.x);
                }
                else if (changeType == ChangeType.RT)
                {

                    if (_keepAspectRatio)
                    {
                        offsetToOriginal = FixAspectRatio(offsetToOriginal);
                    }
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.y, -offsetToOriginal.x);
                }
                else if (changeType == ChangeType.RB)
                {
                    if (_keepAspectRatio)
                    {
                        offsetToOriginal = FixAspectRatio(offsetToOriginal);
                    }
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.y, offsetToOriginal.x);
                }
                else if (changeType == ChangeType.ML)
                {
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.y, 0);
                }
                else if (changeType == ChangeType.MR)
                {
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.y, 0);
                }
                else if (changeType == ChangeType.MT)
                {
                    sizeDelta = originalSizeDelta + new Vector2(0, -offsetToOriginal.x);
                }
                else if (changeType == ChangeType.MB)
                {
                    sizeDelta = originalSizeDelta + new Vector2(0, offsetToOriginal.x);
                }
            }
            else if (rectTransform.eulerAngles.z >= 135 && rectTransform.eulerAngles.z < 225)
            {
                // Roughly a half turn: both local axes point opposite to the parent's, so every
                // sign of the upright range is flipped.
                if (changeType == ChangeType.ALL)
                {
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, -offsetToOriginal.y);
                }
                else if (changeType == ChangeType.LT)
                {
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, -offsetToOriginal.y);
                }
                else if (changeType == ChangeType.LB)
                {
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, offsetToOriginal.y);
                }
                else if (changeType == ChangeType.RT)
                {
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, -offsetToOriginal.y);
                }
                else if (changeType == ChangeType.RB)
                {
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, offsetToOriginal.y);
                }
                else if (changeType == ChangeType.ML)
                {
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.x, 0);
                }
                else if (changeType == ChangeType.MR)
                {
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.x, 0);
                }
                else if (changeType == ChangeType.MT)
                {
                    sizeDelta = originalSizeDelta + new Vector2(0, -offsetToOriginal.y);
                }
                else if (changeType == ChangeType.MB)
                {
                    sizeDelta = originalSizeDelta + new Vector2(0, offsetToOriginal.y);
                }
            }
            else if (rectTransform.eulerAngles.z >= 225 && rectTransform.eulerAngles.z < 315)
            {
                // Roughly three quarters of a turn: local x lies along the parent's −y and local y
                // along its +x, so width follows the negated vertical delta and height the
                // horizontal delta.
                if (changeType == ChangeType.ALL)
                {
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.y, offsetToOriginal.x);
                }
                else if (changeType == ChangeType.LT)
                {
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.y, offsetToOriginal.x);
                }
                else if (changeType == ChangeType.LB)
                {
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.y, -offsetToOriginal.x);
                }
                else if (changeType == ChangeType.RT)
                {
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.y, offsetToOriginal.x);
                }
                else if (changeType == ChangeType.RB)
                {
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.y, -offsetToOriginal.x);
                }
                else if (changeType == ChangeType.ML)
                {
                    sizeDelta = originalSizeDelta + new Vector2(offsetToOriginal.y, 0);
                }
                else if (changeType == ChangeType.MR)
                {
                    sizeDelta = originalSizeDelta + new Vector2(-offsetToOriginal.y, 0);
                }
                else if (changeType == ChangeType.MT)
                {
                    sizeDelta = originalSizeDelta + new Vector2(0, offsetToOriginal.x);
                }
                else if (changeType == ChangeType.MB)
                {
                    sizeDelta = originalSizeDelta + new Vector2(0, -offsetToOriginal.x);
                }
            }

            // Each axis is clamped to [minSize, maxSize] before the bounds test. Example: minSize
            // (100,100) and maxSize (800,600) turn a computed 50×700 into 100×600.
            sizeDelta = new Vector2(Mathf.Clamp(sizeDelta.x, minSize.x, maxSize.x), Mathf.Clamp(sizeDelta.y, minSize.y, maxSize.y));

            // 修改与原来相同，保证能够调整规整边界
            Vector2 originalSizeDeltaTemp = rectTransform.sizeDelta;
            rectTransform.sizeDelta = sizeDelta;

            // The new size is applied first, then the resulting edge offsets are compared with the
            // limit rect's using a 0.05 tolerance. Left and right are always checked, the bottom
            // only when KeepAspectRatio is on, the top only while the new height is below the
            // limit's sizeDelta height; any breach pins that edge to the limit's offset.
            var isExceed = false;
            // 限制调整大小的触发
            Vector2 tempMin = rectTransform.offsetMin;
            // 修改参数判定
            if (parentRectTransform.offsetMin.x - rectTransform.offsetMin.x > 0.05)
            {
                tempMin.x = parentRectTransform.offsetMin.x;
                isExceed = true;
            }
            if (_keepAspectRatio && parentRectTransform.offsetMin.y - rectTransform.offsetMin.y > 0.05)
            {
                tempMin.y = parentRectTransform.offsetMin.y;
                isExceed = true;
            }

            Vector2 tempMax = rectTransform.offsetMax;
            if (parentRectTransform.offsetMax.x - rectTransform.offsetMax.x < -0.05)
            {
                tempMax.x = parentRectTransform.offsetMax.x;
                isExceed = true;
            }
            
            if (sizeDelta.y < parentRectTransform.sizeDelta.y && parentRectTransform.offsetMax.y - rectTransform.offsetMax.y < -0.05)
            {
                tempMax.y = parentRectTransform.offsetMax.y;
                isExceed = true;
            }

            // On a breach the size from before this frame is restored, the pinned offsets are
            // written over it, and OnUp ends the resize, so the target stops at the limit instead
            // of following the pointer further.
            if (isExceed)
            {
                //最小(最大)值不设置回去，会导致最小(最大)值无法达到，修改回原始值会导致操作不连续
                rectTransform.sizeDelta = originalSizeDeltaTemp;
                rectTransform.offsetMin = tempMin;
                rectTransform.offsetMax = tempMax;
                OnUp();
            }
        }

        /// <summary>
        /// 计算对pivot做更改后，anchoraPos的新值（角度需要以顶部居中为基准）
        /// </summary>
        /// <param name="oldPivot">更改前的pivot</param>
        /// <param name="newPivot">更改后的pivot</param>
        /// <returns></returns>
        public Vector2 GetAnchoredPos(Vector2 oldPivot, Vector2 newPivot)
        {
            // Equal pivots return the current position unchanged, which also keeps Atan from
            // seeing 0/0.
            if (oldPivot == newPivot)
            {
                return rectTransform.anchoredPosition;
            }
            // Builds the local vector from the old pivot to the new one, turns it into length and
            // angle, adds the target's z rotation and converts back, giving the shift that keeps
            // the rect in place after the pivot change. Example at zero rotation: size 200×100,
            // pivot (0,1) to (0.5,0.5) gives axis (100,−50), length ≈111.8, angle ≈333.4 degrees
            // and a shift of (100,−50).
            Vector2  sizeData = this.rectTransform.sizeDelta;

            var offsetX = newPivot.x - oldPivot.x;
            var offsetY = newPivot.y - oldPivot.y;

            //轴差（坐标差）
            var axisX = sizeData.x * offsetX;
            var axisY = sizeData.y * offsetY;

            //斜边长度
            var hLength = Mathf.Sqrt(axisX * axisX + axisY * axisY);
            //相对于自身中心的旋转角度
            var tmpAngle = Mathf.Abs(Mathf.Rad2Deg * Mathf.Atan(axisY / axisX));

            // Atan only covers ±90 degrees, so these branches place the angle in its quadrant from
            // the signs of the pivot change; the case where both signs are positive keeps the raw
            // value.
            if (offsetX <= 0 && offsetY >= 0)
            {
                tmpAngle = 180 - tmpAngle;
            }
            else if (offsetX <= 0 && offsetY <= 0)
            {
                tmpAngle = 180 + tmpAngle;
            }
            else if (offsetX >= 0 && offsetY <= 0)
            {
                tmpAngle = 360 - tmpAngle;
            }

            // Adding the target's z rotation turns the local offset into the parent's axes before
            // it is added to anchoredPosition.
            var rAngle = this.rectTransform.eulerAngles.z + tmpAngle;

            //求出对应的cos,sin值（这个不用自己算，使用即可）
            var cosValue = Mathf.Cos(rAngle * Mathf.Deg2Rad);
            var sinValue = Mathf.Sin(rAngle * Mathf.Deg2Rad);

            //到父节点的x轴，y轴位置
            var setPosX = hLength * cosValue;
            var setPosY = hLength * sinValue;

            //最终计算得ned pivot位置在上面的anchorPos位置
            return rectTransform.anchoredPosition + new Vector2(setPosX, setPosY);
        }

        //当鼠标按下及改变类型时
        public void OnDownALL()
        {
            // OnBeginResize gets the size before any change.
            if (this.OnBeginResize != null)
            {
                this.OnBeginResize(this.rectTransform.sizeDelta);
            }

            // Every resize handler repeats these steps, differing only in pivot and changeType:
            // move the pivot, record the press-time size and pointer, correct the position, raise
            // isChangeSize. The centre pivot lets ChangeSize's ALL case grow both sides evenly.
            Vector2 oldPivot = rectTransform.pivot;
            Vector2 newPivot = new Vector2(0.5f, 0.5f);
            rectTransform.pivot = newPivot;
            changeType = ChangeType.ALL;
            originalSizeDelta = rectTransform.sizeDelta;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, UICamera, out originalLocalPointerPosition);
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            isChangeSize = true;
        }

        public void OnDownLT()
        {
            if (this.OnBeginResize != null)
            {
                this.OnBeginResize(this.rectTransform.sizeDelta);
            }

            Vector2 oldPivot = rectTransform.pivot;
            // Pivot (1,0), the right-bottom corner of the rect, stays still; in the upright range
            // a leftward or upward pointer move grows the box.
            Vector2 newPivot = new Vector2(1, 0);
            rectTransform.pivot = newPivot;
            changeType = ChangeType.LT;
            originalSizeDelta = rectTransform.sizeDelta;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, UICamera, out originalLocalPointerPosition);
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            isChangeSize = true;
        }

        public void OnDownLB()
        {
            if (this.OnBeginResize != null)
            {
                this.OnBeginResize(this.rectTransform.sizeDelta);
            }

            Vector2 oldPivot = rectTransform.pivot;
            // Pivot (1,1), the right-top corner, stays still; in the upright range a leftward or
            // downward pointer move grows the box.
            Vector2 newPivot = new Vector2(1, 1);
            rectTransform.pivot = newPivot;
            changeType = ChangeType.LB;
            originalSizeDelta = rectTransform.sizeDelta;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, UICamera, out originalLocalPointerPosition);
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            isChangeSize = true;
        }

        public void OnDownRT()
        {
            if (this.OnBeginResize != null)
            {
                this.OnBeginResize(this.rectTransform.sizeDelta);
            }

            Vector2 oldPivot = rectTransform.pivot;
            // Pivot (0,0), the left-bottom corner, stays still; in the upright range a rightward
            // or upward pointer move grows the box.
            Vector2 newPivot = new Vector2(0, 0);
            rectTransform.pivot = newPivot;
            changeType = ChangeType.RT;
            originalSizeDelta = rectTransform.sizeDelta;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, UICamera, out originalLocalPointerPosition);
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            isChangeSize = true;
        }

        public void OnDownRB()
        {
            if (this.OnBeginResize != null)
            {
                this.OnBeginResize(this.rectTransform.sizeDelta);
            }

            Vector2 oldPivot = rectTransform.pivot;
            // Pivot (0,1), the left-top corner, stays still; in the upright range a rightward or
            // downward pointer move grows the box.
            Vector2 newPivot = new Vector2(0, 1);
            rectTransform.pivot = newPivot;
            changeType = ChangeType.RB;
            originalSizeDelta = rectTransform.sizeDelta;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, UICamera, out originalLocalPointerPosition);
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            isChangeSize = true;
        }

        public void OnDownML()
        {
            if (this.OnBeginResize != null)
            {
                this.OnBeginResize(this.rectTransform.sizeDelta);
            }

            Vector2 oldPivot = rectTransform.pivot;
            // Pivot (1,0.5) holds the right edge's midpoint; only the width changes, and in the
            // upright range moving left grows it.
            Vector2 newPivot = new Vector2(1, 0.5f);
            rectTransform.pivot = newPivot;
            changeType = ChangeType.ML;
            originalSizeDelta = rectTransform.sizeDelta;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, UICamera, out originalLocalPointerPosition);
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            isChangeSize = true;
        }

        public void OnDownMR()
        {
            if (this.OnBeginResize != null)
            {
                this.OnBeginResize(this.rectTransform.sizeDelta);
            }

            Vector2 oldPivot = rectTransform.pivot;
            // Pivot (0,0.5) holds the left edge's midpoint; only the width changes, and in the
            // upright range moving right grows it.
            Vector2 newPivot = new Vector2(0, 0.5f);
            rectTransform.pivot = newPivot;
            changeType = ChangeType.MR;
            originalSizeDelta = rectTransform.sizeDelta;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, UICamera, out originalLocalPointerPosition);
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            isChangeSize = true;
        }

        public void OnDownMT()
        {
            if (this.OnBeginResize != null)
            {
                this.OnBeginResize(this.rectTransform.sizeDelta);
            }

            Vector2 oldPivot = rectTransform.pivot;
            // Pivot (0.5,0) holds the bottom edge's midpoint; only the height changes, and in the
            // upright range moving up grows it.
            Vector2 newPivot = new Vector2(0.5f, 0);
            rectTransform.pivot = newPivot;
            changeType = ChangeType.MT;
            originalSizeDelta = rectTransform.sizeDelta;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, UICamera, out originalLocalPointerPosition);
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            isChangeSize = true;
        }

        public void OnDownMB()
        {
            if (this.OnBeginResize != null)
            {
                this.OnBeginResize(this.rectTransform.sizeDelta);
            }

            Vector2 oldPivot = rectTransform.pivot;
            // Pivot (0.5,1) holds the top edge's midpoint; only the height changes, and in the
            // upright range moving down grows it.
            Vector2 newPivot = new Vector2(0.5f, 1);
            rectTransform.pivot = newPivot;
            changeType = ChangeType.MB;
            originalSizeDelta = rectTransform.sizeDelta;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, Input.mousePosition, UICamera, out originalLocalPointerPosition);
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            isChangeSize = true;
        }

        public void OnUp()
        {
            // Exit path of resizes, limit breaches, drags and rotations: the pivot returns to
            // (0,1) with a position correction so the target does not jump, and OnEndResize
            // reports the final size with that pivot. It clears only isChangeSize; the drag and
            // rotate flags are cleared by their callers.
            isChangeSize = false;
            changeType = ChangeType.ALL;
            Vector2 oldPivot = rectTransform.pivot;
            Vector2 newPivot = new Vector2(0, 1);
            rectTransform.pivot = newPivot;
            rectTransform.anchoredPosition = GetAnchoredPos(oldPivot, newPivot);
            if (OnEndResize != null)
            {
                OnEndResize(this.rectTransform.sizeDelta, this.rectTransform.pivot);
            }
        }
        #endregion

        #region EditBox oper(init, set)

        /// <summary>
        /// When true, HideEditBox does nothing.
        /// </summary>
        public bool isShowAlways = false;
        #endregion

        /// <summary>
        /// Returns null when the prefab cannot be loaded. The target is the RectTransform of
        /// parent, limitTransform bounds drags and resizes, minRect becomes minSize, and
        /// isContentEdit sets IsContentEdit.
        /// </summary>
        public static EditBox AttchEditBox(Transform parent, RectTransform limitTransform, Vector2 minRect, Camera uiCamera, bool isContentEdit = false)
        {
            var go = Resources.Load<GameObject>(UI_EDITBOX_PREFAB_PATH);
            if (go == null)
            {
                return null;
            }

            var instance = GameObject.Instantiate(go);
            var transform = instance.transform;
            // SetParent keeps the world transform by default, so scale, position and rotation are
            // reset to local identity afterwards.
            transform.SetParent(parent);
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;

            var rt = instance.GetComponent<RectTransform>();
            // Zero offsets put the box's edges exactly on its anchors, so with stretching anchors
            // it covers the target.
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;

            // 初始化EditBox
            EditBox eb = instance.GetComponent<EditBox>();
            eb.UICamera = uiCamera;
            RectTransform rectTransform = parent.GetComponent<RectTransform>();
            eb.SetEditBoxParam(rectTransform, limitTransform, minRect);
            // Last sibling draws the box above the target's other children.
            eb.transform.SetAsLastSibling();
            // Registering the target in draglist makes a left press on it call OnDownDrag.
            eb.draglist.Add(parent);
            eb.AddDragListener();
            eb.IsContentEdit = isContentEdit;
            return eb;
        }

        /// <summary>
        /// OnBeginResize gets the size at each resize press; OnResizing gets size and pivot on each
        /// resize frame; OnEndResize gets the final size with pivot (0,1) from OnUp; OnRotateAction
        /// and OnDragAction get the centre pivot when those operations begin.
        /// </summary>
        public Action<Vector2> OnBeginResize;
        public Action<Vector2, Vector2> OnResizing;
        public Action<Vector2, Vector2> OnEndResize;
        public Action<Vector2> OnRotateAction;
        public Action<Vector2> OnDragAction;
        public Action OnDoubleClick;

        /// <summary>
        /// Icon last applied by ProcessCursor; null over the content area, over nothing, or when
        /// focus is off. Update's outside-click test reads it.
        /// </summary>
        private Texture2D _cursorIcon;

        // 内容编辑，多图显示，此方式只能移动中间的一块图片区域
        private bool _isContentEdit = false;
        /// <summary>
        /// When true, presses inside _default do not start a drag, and hovering there raises
        /// OnPointerEnterContent instead of showing the move cursor.
        /// </summary>
        public bool IsContentEdit
        {
            get
            {
                return _isContentEdit;
            }
            set
            {
                _isContentEdit = value;
            }
        }

        private bool _keepAspectRatio = false;
        /// <summary>
        /// When true, corner handles in the upright and quarter-turn ranges of ChangeSize pass
        /// their delta through FixAspectRatio, and ChangeSize also checks the bottom edge against
        /// the limit.
        /// </summary>
        public bool KeepAspectRatio
        {
            get { return _keepAspectRatio; }
            set { _keepAspectRatio = value; }
        }
    }
}
