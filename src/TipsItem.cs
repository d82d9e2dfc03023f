/*
 * Shows a hover tooltip for a target transform by opening a TipFitWnd after the pointer has rested
 * over it for a delay. Pointer enter and exit set a hover flag. Update counts the delay, opens the
 * window offset from the target, moves it when the target moves, and hides it when a mouse button
 * is held over UI. SetTips reuses one component per target, while SetAnotherTips stacks extra
 * ones.
 */
using System;
using RalvoRo.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RalvoRo
{
    public class TipsItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
        [Tooltip("作用的对象")][SerializeField] private Transform _target;
        [Tooltip("显示的文字")][SerializeField] private string _textStr;
        [Tooltip("坐标偏移量")][SerializeField] private Vector3 _offset;
        [Tooltip("是否跟随鼠标")][SerializeField]private bool _isFollowMouse;
        [Tooltip("延迟显示时间（单位：s）")][SerializeField]private float _delayShowTime;

        private static readonly string PrefabPath = "UI/Wnd/Widget/Tip";
        private static readonly string PrefabPath_Right = "UI/Wnd/Widget/Tip_Right";

        private TipsTextCallback _callback;

        /// <summary>
        /// Carries the settings that SetData copies into the component: offset, text, callback,
        /// show delay and follow-mouse flag.
        /// </summary>
        public struct TipsInfo
        {
            public Vector3 offset;
            public string text;
            public TipsTextCallback callback;
            public float delayShowTime;
            public float border;
            public bool isFollowMouse;

            public TipsInfo(Vector3 offset, string text){
                this.offset = offset;
                this.text = text;
                callback = null;
                delayShowTime = 0.0f;
                border = 10;
                isFollowMouse = false;
            }

            /// <summary>
            /// The callback runs once here to fill text. If it returns null or empty, ShowTips sees
            /// an empty _textStr and shows nothing, even though it would otherwise call the
            /// callback again.
            /// </summary>
            public TipsInfo(Vector3 offset, TipsTextCallback callback) : this(offset, string.Empty){
                this.callback = callback;
                this.text = callback == null ? string.Empty : callback();
            }
        }

        public delegate string TipsTextCallback();

        public Action<GameObject> PointEnter;
        public Action<GameObject> PointExit;

        private TipFitWnd _tipFit;

        private bool bHover;
        private bool bShown;
        private Vector3 _position;

        /// <summary>
        /// Returns null for a null target. Otherwise it reuses any TipsItem already on the target,
        /// so a second call replaces that item's settings instead of adding a second tip.
        /// </summary>
        public static TipsItem SetTips(Transform target, TipsInfo info)
        {
            if (target == null)
            {
                return null;
            }
            TipsItem ti = target.GetComponent<TipsItem>();
            if (!ti)
            {
                ti = target.gameObject.AddComponent<TipsItem>();
            }
            ti.SetData(target, info);
            return ti;
        }

        /// <summary>
        /// Always adds a new component, so several TipsItems can sit on one target, each opening
        /// and closing its own TipFitWnd.
        /// </summary>
        public TipsItem SetAnotherTips(Transform target, TipsInfo info)
        {
            if (target == null)
            {
                return null;
            }
            TipsItem ti = target.gameObject.AddComponent<TipsItem>();
            ti.SetData(target, info);
            return ti;
        }

        private void SetData(Transform target, TipsInfo info)
        {
            // _target is also the object passed to PointEnter and PointExit, and the position that
            // Update tracks.
            _target = target;
            _offset = info.offset;
            _textStr = info.text;
            _callback = info.callback;
            _delayShowTime = info.delayShowTime;
            _isFollowMouse = info.isFollowMouse;
            
        }

        /// <summary>
        /// Seconds the pointer has hovered without a click. It is reset to zero after showing, on
        /// exit, and when a click closes the tip.
        /// </summary>
        private float _delayShowTimer;
        
        private void Update()
        {
            //方案二：跟随按钮的位置变化而冒泡中的文本的位置，性能较差
            if (bShown) {
                // Repositions only when the target moved, keeping the offset that ShowTips applied.
                if (_position != _target.position && bHover && _tipFit != null)
                {
                    // The z coordinate comes from the target alone, and _offset.z is not applied,
                    // matching ShowTips.
                    _tipFit.transform.position = new Vector3(_target.position.x + _offset.x, _target.position.y + _offset.y, _target.position.z);
                    _position = _target.position;
                }
                //如果现在已经显示了Tips,则检测如果点击到屏幕上了则取消显示Tips
                if (IsEligibleForClick)
                {
                    // Any held mouse button over any UI object closes the tip, and PointExit fires
                    // even if the pointer is still over the target. bHover stays true, so once the
                    // button is released the delay counts up again and the tip reopens.
                    HideTips();
                    _delayShowTimer = 0;
                    if (PointExit != null)
                    { 
                        PointExit(_target.gameObject);
                    }
                }
                
            }
            else
            {
                if (bHover)
                {
                    // Holding a mouse button over UI pauses the delay count without resetting it.
                    if (IsEligibleForClick) return;
                
                    _delayShowTimer += Time.deltaTime;
                    // With a _delayShowTime of 0.5, the tip opens on the first frame whose
                    // accumulated deltaTime reaches 0.5 seconds.
                    if (_delayShowTimer < _delayShowTime) return;
                    ShowTips();
                    _delayShowTimer = 0;
                }
            }
        }
        
        void OnDisable()
        {
            // Clearing hover and closing the window here keeps a disabled target from leaving an
            // orphaned tip open.
            bHover = false;
            HideTips();
        }
        
        void OnDestroy()
        {
            bHover = false;
        }
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            bHover = true;
            if (PointEnter != null)
            { 
                PointEnter(_target.gameObject);
            }
        }


        public void OnPointerExit(PointerEventData eventData)
        {
            bHover = false;
            HideTips();
            _delayShowTimer = 0;
            if (PointExit != null)
            { 
                PointExit(_target.gameObject);
            }
        }

        private void ShowTips()
        {
            if (_target == null || String.IsNullOrEmpty(_textStr))
            {
                return;
            }

            // The callback text is taken at show time, so it can differ from the text captured
            // when TipsInfo was built.
            _tipFit = VLabUIComponent.Instance.OpenWnd<TipFitWnd>();
            
            if (_callback != null)
            {  
                _tipFit.TipMessage = _callback();
            }
            else{
                _tipFit.TipMessage = _textStr;
            }
            #region 这两句话代码会导致uGUI适应布局出现问题
            // TipMessage is assigned before this placement, so the fit coroutine has already
            // started when the window moves to the target position plus the x and y offset.
            _tipFit.gameObject.transform.position = new Vector3(_target.position.x + _offset.x, _target.position.y + _offset.y, _target.position.z);
            // The stored position is what Update compares against to detect that the target has
            // moved.
            _position = _target.position;
            #endregion

            bShown = true;
        }

        /// <summary>
        /// Changes the text of the next show, and of the tip while it is open.
        /// </summary>
        public void ChangeTipsTxt(string newTxt){
            _textStr = newTxt;
            if (bShown && _tipFit != null)
            {
                _tipFit.TipMessage = newTxt;
            }
        }

        /// <summary>
        /// True only while the left, right or middle mouse button is held and the pointer is over
        /// some EventSystem object, which need not be this target. It is always false when no
        /// EventSystem exists.
        /// </summary>
        private bool IsEligibleForClick
        {
            get
            {
                if (EventSystem.current == null)
                    return false;
                var bInUIArea = EventSystem.current.IsPointerOverGameObject();

                var bClicked = Input.GetMouseButton(0) || Input.GetMouseButton(2)  || Input.GetMouseButton(1);
                
                return bInUIArea && bClicked;
            }
        }

        private void HideTips() {
            // Only the tip this item opened is closed; another item's tip stays.
            if (bShown && _tipFit != null)
            {
                _tipFit.CloseWnd();
            }
            // bShown is cleared even when no window was open, so the next hover delay always leads
            // to a fresh OpenWnd.
            bShown = false;
        }
    }
}
