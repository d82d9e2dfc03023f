/*
 * Shows text items over a scene object. OnRefresh takes the window data's entity ID and object
 * guid, looks up the object, and builds one item for each '|'-separated segment of that entity's
 * custom content. SetItemsPosition places the window and every item at one corner of the object's
 * render bounds, using the main camera cached in Awake. SetWndActive sets visibility from the
 * parameter data and repositions only while shown, and OnClose closes every item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalvoRo.VLabDataManager;
using RalvoRo.VLabKernel;
using RalvoRo.LabEvent;
using RalvoRo.LabFramework;
using RalvoRo.VLabPublic.GeneralOperate;

namespace RalvoRo.UI
{
    [VLabWndAttribute(WndGroupType.SceneObject, WndModelType.Multiple)]
    public class LabObjSelfReadingWnd : VLabWndBase, IMsgReceiver
    {
        /// <summary>
        /// Entity ID that keys both the custom content and the visibility lookup in
        /// ParaDataManager.
        /// </summary>
        protected string _id;
        protected GameObject _go;
        private static char[] splitChars = {'|'};
        private Camera _camera;

        #region 打开刷新
        private List<LabObjSelfReadingItem> items = new List<LabObjSelfReadingItem>();
        protected override void OnRefresh(System.Object wndData)
        {
            base.OnRefresh(wndData);
            LabObjectId data = wndData as LabObjectId;

            // Without both IDs there is nothing to read or place, so the window closes itself
            // instead of building items.
            if(string.IsNullOrEmpty(data.entityID) || string.IsNullOrEmpty(data.guid))
            {
                this.CloseWnd();
                return;
            }

            _id = data.entityID;
            _go = LabObjectManager.Instance.GetLabObjGoByID(data.guid);

            // A refresh replaces the items of the last one.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].CloseWnd();
            }
            items.Clear();

            CreateItem();
        }
        #endregion


        #region 操作
        public void SetItemsPosition()
        {
            Bounds renderBounds = BoundsHelper.GetRenderBounds(this._go.transform);
            // The corner takes minimum x, maximum y and maximum z; for example, center (0,1,0)
            // with extents (1,1,1) gives (-1,2,1).
            Vector3 position = new Vector3(renderBounds.center.x - renderBounds.extents.x, 
                renderBounds.center.y + renderBounds.extents.y, 
                renderBounds.center.z + renderBounds.extents.z);
            Vector3 wndPosition = _camera.WorldToScreenPoint(position);
            // The window gets the screen point, while each item below receives the world point.
            UIUtil.SetUIPos(base.gameObject, wndPosition, new Vector2(0f, 0f));

            for (int i = 0; i < items.Count; i++)
            {
                items[i].SetItemPos(position);
            }

        }
        
        public void SetWndActive()
        {
            bool isShow = ParaDataManager.Instance.ShowCustomItem(_id);

            // SetActive is called only when the state actually changes.
            if (this.gameObject.activeSelf != isShow)
            {
                this.gameObject.SetActive(isShow);
            }

            if (isShow)
            {
                this.SetItemsPosition();
            }

            return;
        }
        #endregion

        #region 获取文本内容
        string[] GetContent()
        {
            string str = ParaDataManager.Instance.GetElementCustomContent(_id);
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            // Split keeps empty entries, so "a||b" yields three items, the middle one with empty
            // text.
            return str.Split(splitChars);
        }
        #endregion

        void CreateItem()
        {
            // Without a scene object there are no render bounds to place items at.
            if (null == _go)
                return;

            string[] contents = GetContent();

            if (contents != null)
            {
                foreach (string str in contents)
                {
                    LabObjSelfReadingItem info = SingletonBehaviour<VLabUIComponent>.Instance.LoadUIItem<LabObjSelfReadingItem>("LabObjSelfReadingItem",this.transform);
                    info.SetReadingText(str);
                    this.items.Add(info);
                }

                // Positioning runs only when content produced items.
                SetItemsPosition();
            }
        }

        #region 关闭相关
        protected override void OnClose()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].CloseWnd();
            }

            items.Clear();
            base.OnClose();
        }
        #endregion

        private void Awake()
        {
            // Cached once here; SetItemsPosition relies on it for the world-to-screen conversion.
            _camera = LabCameraMgr.Instance.GetCamera(LabCameraType.Main).CameraObject;
        }
    }
}
