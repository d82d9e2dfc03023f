/*
 * Runs a message box in the Modal window group that shows a title, a message, up to three labelled
 * answer buttons, a close button and a "never displayed" toggle. InitWnd hides the Yes, No and
 * Cancle buttons, and SetButtonText labels and reveals one, so only buttons given text are seen;
 * text set before InitWnd runs gets hidden again. Every click goes through OnBtnClick, which
 * raises OnClickEvent with the button, TagId and toggle state, then that button's own event, then
 * closes the window.
 */
using RalvoRo.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace RalvoRo
{
    // 弹出UI界面名称
    [VLabWnd(WndGroupType.Modal, WndModelType.Multiple)]
    public class MessageBoxNeverDisplayedWnd : VLabWndBase
    {
        // 按钮点击事件
        public class ButtonClickedEvent : UnityEvent<ButtonID, string, bool> { };
        /// <summary>
        /// Raised for one answer button, carrying the toggle's isOn value as read at the moment of
        /// the click.
        /// </summary>
        public class ButtonEvent : UnityEvent<bool> { }

        public enum ButtonID
        {
            Yes,
            No,
            Cancle,
            /// <summary>
            /// Close has no case in SetButtonText: the close button is never hidden or relabelled,
            /// and passing Close there only logs.
            /// </summary>
            Close
        }

        [SerializeField] private Text _titleTxt;
        [SerializeField] private Text _messageTxt;
        [SerializeField] private Button _closeBtn;
        [SerializeField] private Button _yesBtn;
        [SerializeField] private Button _noBtn;
        [SerializeField] private Button _cancleBtn;
        [SerializeField] private Toggle _isNeverDisplayedToggle;

        ButtonClickedEvent _onClickEvent = new ButtonClickedEvent();
        ButtonEvent _onYesEvent = new ButtonEvent();
        ButtonEvent _onCancelEvent = new ButtonEvent();
        ButtonEvent _onNoEvent = new ButtonEvent();
        UnityEvent _onCloseEvent = new UnityEvent();

        /// <summary>
        /// Starts empty and is handed back unchanged as the second argument of OnClickEvent;
        /// nothing else in the window reads it.
        /// </summary>
        private string _tagId = "";

        public ButtonClickedEvent OnClickEvent => _onClickEvent;
        public ButtonEvent OnYesEvent => _onYesEvent;
        public ButtonEvent OnNoEvent => _onNoEvent;
        public ButtonEvent OnCanceleEvent => _onCancelEvent;

        public string Title
        {
            get { return _titleTxt.text; }
            set { _titleTxt.text = value; }
        }

        public string Message
        {
            get { return _messageTxt.text; }
            set { _messageTxt.text = value; }
        }

        public string TagId
        {
            get { return _tagId; }
            set { _tagId = value; }
        }

        // 利用枚举将对应的按钮设置成指定的文本
        public void SetButtonText(ButtonID btnId, string text)
        {
            switch (btnId)
            {
                case ButtonID.Yes:
                    // GetComponentInChildren checks the button's own GameObject and then its
                    // children and takes the first Text it meets, so each button needs a Text
                    // somewhere under it.
                    _yesBtn.GetComponentInChildren<Text>().text = text;
                    _yesBtn.gameObject.SetActive(true);
                    break;
                case ButtonID.No:
                    _noBtn.GetComponentInChildren<Text>().text = text;
                    _noBtn.gameObject.SetActive(true);
                    break;
                case ButtonID.Cancle:
                    _cancleBtn.GetComponentInChildren<Text>().text = text;
                    _cancleBtn.gameObject.SetActive(true);
                    break;
                default:
                    U3DUtil.PrintDebugData("invalid ButtonID" + btnId, "white");
                    break;
            }
        }

        protected override void InitWnd()
        {
            base.InitWnd();
            _yesBtn.gameObject.SetActive(false);
            _noBtn.gameObject.SetActive(false);
            _cancleBtn.gameObject.SetActive(false);
        }

        protected override void BindEvents()
        {
            base.BindEvents();
            // Each lambda fixes its ButtonID, so all four buttons share one handler; BindEvents is
            // called from VLabWndBase.OnInit right after InitWnd.
            _yesBtn.onClick.AddListener(() => { OnBtnClick(ButtonID.Yes); });
            _noBtn.onClick.AddListener(() => { OnBtnClick(ButtonID.No); });
            _cancleBtn.onClick.AddListener(() => { OnBtnClick(ButtonID.Cancle); });
            _closeBtn.onClick.AddListener(() => { OnBtnClick(ButtonID.Close); });
        }

        //点击回调事件
        private void OnBtnClick(ButtonID result)
        {
            if (OnClickEvent != null)
            {
                OnClickEvent.Invoke(result, _tagId, _isNeverDisplayedToggle.isOn);
            }

            // After the shared event, only the clicked button's own event fires; Close raises the
            // internal close event with no toggle value.
            switch (result)
            {
                case ButtonID.Yes:
                    if (null != OnYesEvent)
                    {
                        OnYesEvent.Invoke(_isNeverDisplayedToggle.isOn);
                    }
                    break;
                case ButtonID.No:
                    if (null != OnNoEvent)
                    {
                        OnNoEvent.Invoke(_isNeverDisplayedToggle.isOn);
                    }
                    break;
                case ButtonID.Cancle:
                    if (null != OnCanceleEvent)
                    {
                        OnCanceleEvent.Invoke(_isNeverDisplayedToggle.isOn);
                    }
                    break;
                case ButtonID.Close:
                    if (null != _onCloseEvent)
                    {
                        _onCloseEvent.Invoke();
                    }
                    break;
                default:
                    break;
            }

            // Every button closes the box that was clicked after its events fire.
            CloseWnd();
        }
    }
}
