/*
 * Keeps one group's windows in a list whose first entry is the newest or most recently refocused
 * window, under a group root that has its own Canvas. Every add, remove or refocus calls ReOrder,
 * which turns list position into Depth and sibling index so that the first entry is drawn last, on
 * top. The Canvas sorting order is the group's enum value, which stacks whole groups over one
 * another.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalvoRo.UI
{
    /// <summary>
    /// 窗体分组
    /// </summary>
    class VLabWndGroup
    {
        /// <summary>
        /// 窗体分组id
        /// </summary>
        readonly WndGroupType groupType;

        /// <summary>
        /// 存在的窗体列表
        /// </summary>
        List<VLabWndForm> wndForms;

        /// <summary>
        /// 窗体分组的根节点
        /// </summary>
        RectTransform groupRoot;

        public VLabWndGroup(Transform root, WndGroupType groupType)
        {
            this.groupType = groupType;
            wndForms = new List<VLabWndForm>();
            CreateGroup(root);
        }

        /// <summary>
        /// 窗体分组id
        /// </summary>
        public WndGroupType GroupType { get { return groupType; } }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get { return groupType.ToString(); } }

        /// <summary>
        /// 窗体分组的根节点
        /// </summary>
        public Transform GroupRoot { get { return groupRoot;} }

        /// <summary>
        /// UI更新
        /// </summary>
        /// <param name="deltaTime"></param>
        /// <param name="timeSinceStartup"></param>
        public void OnUpdate( float deltaTime, float timeSinceStartup)
        {
            // Walking from the end lets a window remove itself during its own update without the
            // next window being skipped.
            for (int i = wndForms.Count - 1; i >= 0; i--)
            {
                wndForms[i].OnUpdate(deltaTime, timeSinceStartup);
            }
        }

        /// <summary>
        /// 获取所有的窗体
        /// </summary>
        /// <returns></returns>
        internal VLabWndForm[] GetAllWndForms()
        {
            return wndForms.ToArray();
        }

        /// <summary>
        /// 添加窗体
        /// </summary>
        /// <param name="wndForm"></param>
        internal void AddWndForm(VLabWndForm wndForm)
        {
            if (null == wndForm)
            {
                return;
            }

            // Inserting at the front makes the new window the top one once ReOrder runs.
            wndForms.Insert(0, wndForm);

            ReOrder();
        }

        /// <summary>
        /// 移除窗体
        /// </summary>
        /// <param name="wndForm"></param>
        internal void RemoveWndForm(VLabWndForm wndForm)
        {
            if (null == wndForm)
            {
                return;
            }

            wndForms.Remove(wndForm);

            ReOrder();
        }

        /// <summary>
        /// 移除所有窗体
        /// </summary>
        public void RemoveAllWndForms()
        {
            if (wndForms.Count < 1)
            {
                return;
            }

            for (int i = wndForms.Count - 1; i >= 0; --i)
            {
                // If closing shrinks the list, indices past its new end are skipped; Clear below
                // then drops any form still listed.
                if (i >= wndForms.Count)
                {
                    continue;
                }

                //这里调用对应逻辑的关闭窗体函数，是为了设置对应逻辑的窗体isOpened为关闭，再去调用物体销毁
                wndForms[i].Logic.CloseWnd();
            }

            wndForms.Clear();

            ReOrder();
        }

        /// <summary>
        /// 重新聚焦一个窗体  把窗体提到第一个
        /// </summary>
        /// <param name="wndForm"></param>
        internal void RefocusWndForm(VLabWndForm wndForm)
        {
            if (null == wndForm)
            {
                return;
            }

            // A form that was not listed is still inserted, so refocusing also adds it.
            wndForms.Remove(wndForm);
            wndForms.Insert(0, wndForm);

            ReOrder();
        }

        /// <summary>
        /// 获取窗体
        /// </summary>
        /// <param name="wndAssetName">窗体名字（资产名字）</param>
        /// <returns></returns>
        internal VLabWndForm GetWndForm(string wndAssetName)
        {
            if (string.IsNullOrEmpty(wndAssetName))
            {
                U3DUtil.LogAppError("[VLabWndGroup] wndform asset name is invalid.");
                return null;
            }
            
            // Searching from the front returns the newest match, which matters when several
            // windows share an asset name.
            for (int i = 0; i < wndForms.Count; i++)
            {
                if (wndForms[i].WndAssetName == wndAssetName)
                {
                    return wndForms[i];
                }
            }
            return null;
        }

        internal VLabWndForm GetWndForm(int wndId)
        {
            for (int i = 0; i < wndForms.Count; i++)
            {
                if (wndForms[i].WndId == wndId)
                {
                    return wndForms[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取窗体列表
        /// </summary>
        /// <param name="wndAssetName"></param>
        /// <returns></returns>
        internal VLabWndForm[] GetWndForms(string wndAssetName)
        {
            if (string.IsNullOrEmpty(wndAssetName))
            {
                U3DUtil.LogAppError("[VLabWndGroup] wnd form asset name is invalid.");
                return null;
            }
            
            List<VLabWndForm> wndForms = new List<VLabWndForm>();

            foreach (VLabWndForm wnd in this.wndForms)
            {
                if (wnd.WndAssetName == wndAssetName)
                {
                    wndForms.Add(wnd);
                }
            }
            // An empty name gives null, while a name with no match gives an empty array, newest
            // first.
            return wndForms.ToArray();
        }

        /// <summary>
        /// 判断是否存在窗体通过名字
        /// </summary>
        /// <param name="wndAssetName"></param>
        /// <returns></returns>
        public bool HasWndForm(string wndAssetName)
        {
            if (string.IsNullOrEmpty(wndAssetName))
            {
                U3DUtil.LogAppError("[VLabWndGroup] wnd form asset name is invalid.");
                return false;
            }

            foreach (var wnd in wndForms)
            {
                if (wnd.WndAssetName == wndAssetName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断是否存在窗体通过Id
        /// </summary>
        /// <param name="wndId"></param>
        /// <returns></returns>
        public bool HasWndForm(int wndId)
        {
            for (int i = 0; i < wndForms.Count; i++)
            {
                if (wndForms[i].WndId == wndId)
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// 创建窗体分组根节点
        /// </summary>
        /// <param name="root"></param>
        void CreateGroup(Transform root)
        {
            // Named after the group in brackets, such as [Normal], and given the root's layer,
            // which CreateWnd then copies onto each window.
            GameObject groupObject = new GameObject(string.Format("[{0}]", groupType));
            groupObject.transform.SetParent(root);
            groupObject.transform.localPosition = Vector3.zero;
            groupObject.transform.localRotation = Quaternion.identity;
            groupObject.transform.localScale = Vector3.one;
            groupObject.layer = root.gameObject.layer;

            // Adding a Canvas gives the object a RectTransform, which is read below; with
            // overrideSorting, groups with higher enum values draw over lower ones.
            Canvas canvas = groupObject.AddComponent<Canvas>();


            canvas.overrideSorting = true;
            canvas.sortingOrder = (int)groupType;

            groupObject.AddComponent<GraphicRaycasterGroup>();

            groupRoot = groupObject.GetComponent<RectTransform>();
            // Anchors from zero to one with zero offsets stretch the root to fill its parent.
            groupRoot.anchorMin = Vector2.zero;
            groupRoot.anchorMax = Vector2.one;
            groupRoot.offsetMin = Vector2.zero;
            groupRoot.offsetMax = Vector2.zero;
        }

        void ReOrder()
        {
            for (int i = 0; i < wndForms.Count; ++i)
            {
                // Position i counts from the end of the list: for [C, B, A] with C newest, A gets
                // depth and sibling 0, B gets 1 and C gets 2, so C is drawn on top.
                VLabWndForm wnd = wndForms[wndForms.Count - 1 - i];
                wnd.Depth = i;
                wnd.transform.SetSiblingIndex(i);
            }
        }
    }
}
