/*
 * Ties one window's logic, the VLabWndBase on the same GameObject, to the VLabWndGroup holding it.
 * Init records id, group and asset name before calling the logic's OnInit, so they are set when
 * the window's own setup runs. OnClose removes the form from its group and clears both references,
 * after which OnUpdate and OnShow have nothing to call. Depth is only stored here.
 */
using UnityEngine;

namespace RalvoRo.UI
{
    class VLabWndForm : MonoBehaviour
    {
        static int wndIdCounter = 1;

        protected int wndId;
        protected string wndAssetName;
        protected VLabWndGroup wndGroup;
        protected int depth;
        protected VLabWndBase wndLogic = null;

        public int WndId
        {
            get { return wndId; }
        }

        public string WndAssetName
        {
            get { return wndAssetName; }
        }

        public VLabWndGroup WndGroup
        {
            get { return wndGroup; }
        }

        public int Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public VLabWndBase Logic
        {
            get { return wndLogic; }
        }

        public void Init(VLabWndGroup wndGroup, string wndAssetName, object wndData)
        {
            // One static counter starting at 1 serves every form, so ids only grow and are not
            // reused: the third form created gets 3.
            wndId = wndIdCounter++;
            this.wndGroup = wndGroup;
            this.wndAssetName = wndAssetName;
            this.wndLogic = this.GetComponent<VLabWndBase>();
            if (wndLogic != null)
                wndLogic.OnInit(this, wndData);
        }

        public void OnClose()
        {
            wndGroup.RemoveWndForm(this);
            this.wndLogic = null;
            this.wndGroup = null;
        }

        public void OnUpdate(float deltaTime, float timeSinceStartup)
        {
            wndLogic.UpdateLogic(deltaTime, timeSinceStartup);
        }

        public void OnShow(bool bShow)
        {
            if (bShow)
                wndGroup.RefocusWndForm(this);
        }
    }
}
