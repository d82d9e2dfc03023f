using UnityEngine;
using MultiLanguage;

namespace RalvoRo.UI
{
    [VLabWnd(WndGroupType.Normal, WndModelType.Single)]
    public class VLabWndBase : MonoBehaviour
    {
        internal VLabWndForm wndForm;
        internal VLabWndForm WndForm
        {
            get { return wndForm; }
        }

        public int WndId
        {
            get { return wndForm.WndId; }
        }

        /// <summary>
        /// Order matters: InitWnd sets defaults, then BindEvents, then OnOpen, and only then
        /// OnRefresh applies the caller's data. Language hooks come last.
        /// </summary>
        internal void OnInit(VLabWndForm wndForm, object wndData)
        {
            this.wndForm = wndForm;
            InitWnd();
            BindEvents();
            OnOpen();
            OnRefresh(wndData);
            InitMultiLanguage();
        }

        internal void UpdateLogic(float deltaTime, float elapsedTime)
        {
            OnUpdate(deltaTime, elapsedTime);
        }

        void OnDestroy()
        {
            OnDestoryed();
        }

        /// <summary>
        /// This throws if the form is already closed, since CloseWnd nulls wndForm. Showing the
        /// window again runs OnOpen and then, as opening does, subscribes the language hook that
        /// OnClose removed (once, even if the window was already shown) and applies the current
        /// language.
        /// </summary>
        public void ShowWnd(bool bShow)
        {
            gameObject.SetActive(bShow);
            wndForm.OnShow(bShow);

            if (bShow)
            {
                OnOpen();
                RemoveLanguageChangedEvent();
                InitMultiLanguage();
            }
            else
            {
                OnClose();
            }
        }

        public void CloseWnd()
        {
            // Destroy is deferred, so OnClose and the group removal below still run on a live
            // object.
            Destroy(this.gameObject);
            OnClose();
            if (wndForm != null)
            {
                wndForm.OnClose();
                wndForm = null;
            }
        }

        public void Refresh(object wndData)
        {
            OnRefresh(wndData);
        }

        #region 虚方法
        /// <summary>
        /// 初始化多语言消息绑定
        /// </summary>
        public void InitMultiLanguage()
        {
            AddLanguageChangedEvent();
            Setlanguage();
        }

        /// <summary>
        /// 添加多语言变更消息
        /// </summary>
        public void AddLanguageChangedEvent()
        {
            MultiLanguageManager.Instance.OnLanguageChanged += OnLanguageChangedEvent;
        }

        /// <summary>
        /// 移除多语言变更消息
        /// </summary>
        public void RemoveLanguageChangedEvent()
        {
            MultiLanguageManager.Instance.OnLanguageChanged -= OnLanguageChangedEvent;
        }
        /// <summary>
        /// 窗体初始化回调
        /// </summary>
        protected virtual void InitWnd()
        {

        }

        /// <summary>
        /// 窗体初始化绑定事件
        /// </summary>
        protected virtual void BindEvents()
        {

        }

        /// <summary>
        /// 窗体打开回调
        /// </summary>
        protected virtual void OnOpen()
        {

        }

        /// <summary>
        /// 窗体刷新回调
        /// </summary>
        /// <param name="wndData"></param>
        protected virtual void OnRefresh(object wndData)
        {

        }

        /// <summary>
        /// 逻辑Update
        /// </summary>
        /// <param name="deltaTime"></param>
        /// <param name="elapsedTime"></param>
        protected virtual void OnUpdate(float deltaTime, float elapsedTime)
        {

        }

        /// <summary>
        /// 窗体关闭回调
        /// </summary>
        protected virtual void OnClose()
        {
            // Overrides must call base, or the language-change subscription will outlive the
            // window.
            RemoveLanguageChangedEvent();
        }

        protected virtual void OnDestoryed()
        {

        }
        #endregion

        #region 鼠标拾取判断
        protected virtual bool IsPointerOn(Vector3 pos)
        {
            return false;
        }

        public bool IsPointerOnWnd(Vector3 pos)
        {
            return IsPointerOn(pos);
        }
        #endregion
        /// <summary>
        /// 窗体语言设置回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnLanguageChangedEvent(object sender, System.EventArgs e)
        {
            //重新设置语言
            Setlanguage();
        }
        /// <summary>
        /// 窗体语言设置回调
        /// </summary>
        protected virtual void Setlanguage()
        {

        }
    }
}
