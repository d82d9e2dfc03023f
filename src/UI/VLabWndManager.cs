/*
 * Owns the four window groups and one prefab cache, and opens, finds, shows and closes windows by
 * group and asset name. Groups sit in an array indexed by the WndGroupType value, so each value
 * used must lie in 0 to 3. OpenWnd either refreshes the newest window with a matching name or, in
 * Multiple mode or when none exists, calls CreateWnd. CreateWnd loads or reuses the cached prefab,
 * instantiates it under the group root, initializes a VLabWndForm on it and adds that form to the
 * group. LoadUIItem and LoadWnd instantiate prefabs under any parent without registering them in a
 * group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RalvoRo.UI
{
    class VLabWndManager
    {
        /// <summary>
        /// Shared by both load paths, with different keys: CreateWnd uses "Group/name" and
        /// LoadUIPrefab uses the full resource path.
        /// </summary>
        private Dictionary<string, GameObject> _wndPrefab = new Dictionary<string, GameObject>();
        private Transform rootTrans = null;
        private VLabWndGroup[] wndGroups = null;

        public VLabWndManager(Transform root, Transform sceneObjRoot = null)
        {
            rootTrans = root;
            wndGroups = new VLabWndGroup[4];
            // The SceneObject group may sit under its own root; because a group takes its root's
            // layer, this decides whether windows such as LabObjFixItem place themselves in world
            // space or screen space.
            if(sceneObjRoot != null)
            {
                wndGroups[(int)WndGroupType.SceneObject] = new VLabWndGroup(sceneObjRoot, WndGroupType.SceneObject);
            }
            else
            {
                wndGroups[(int)WndGroupType.SceneObject] = new VLabWndGroup(root, WndGroupType.SceneObject);
            }
            wndGroups[(int)WndGroupType.Normal] = new VLabWndGroup(root, WndGroupType.Normal);
            wndGroups[(int)WndGroupType.Hint] = new VLabWndGroup(root, WndGroupType.Hint);
            wndGroups[(int)WndGroupType.Modal] = new VLabWndGroup(root, WndGroupType.Modal);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="deltaTime"></param>
        /// <param name="timeSinceStartup"></param>
        public void OnUpdate(float deltaTime, float timeSinceStartup)
        {
            for (int i = 0; i < wndGroups.Length; ++i)
            {
                if (null == wndGroups[i])
                {
                    continue;
                }

                wndGroups[i].OnUpdate(deltaTime, timeSinceStartup);
            }
        }

        /// <summary>
        /// 获取窗体分组根节点
        /// </summary>
        /// <param name="groupType"></param>
        /// <returns></returns>
        public Transform GetGroupRoot(WndGroupType groupType)
        {
            return wndGroups[(int)groupType].GroupRoot;
        }

        /// <summary>
        /// 获取窗体分组根节点
        /// </summary>
        /// <returns></returns>
        public List<Transform> GetAllGroupRoot()
        {
            List<Transform> transforms = new List<Transform>();
            // Roots come back in array order, which is enum value order.
            foreach(VLabWndGroup group in wndGroups)
            {
                transforms.Add(group.GroupRoot);
            }
            return transforms;
        }

        #region WndForm

        public VLabWndBase OpenWnd(WndGroupType groupType,WndModelType modelType, string wndAssetName,object wndData)
        {
            if (string.IsNullOrEmpty(wndAssetName))
            {
                U3DUtil.LogAppWarn("[VLabWndManager] OpenWnd wndName is empty.");
                return null;
            }

            VLabWndGroup wndGroup = wndGroups[(int)groupType];
            if (null == wndGroup)
            {
                return null;
            }

            // GetWndForm returns the newest window with this name, so reuse and Refresh apply to
            // that one.
            VLabWndForm wnd = wndGroup.GetWndForm(wndAssetName);
            // In Multiple mode a new instance is always created, even when one already exists.
            // Otherwise an existing window is reused and refreshed with wndData.
            if (null == wnd || WndModelType.Multiple == modelType)
            {
                wnd = CreateWnd(wndGroup, wndAssetName,wndData);
            }
            else
            {
                wnd.Logic.Refresh(wndData);
            }
            // CreateWnd returns null when the prefab is missing or when the window left its group
            // during Init.
            if (null == wnd)
            {
                return null;
            }
            return wnd.Logic;
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="groupType"></param>
        /// <param name="wndAssetName"></param>
        /// <returns></returns>
        public bool CloseWnd(WndGroupType groupType, string wndAssetName)
        {
            if (string.IsNullOrEmpty(wndAssetName))
            {
                U3DUtil.LogAppWarn("[VLabWndManager] CloseWnd wndName is empty.");
                return false;
            }

            VLabWndForm wndForm = wndGroups[(int)groupType].GetWndForm(wndAssetName);
            if (null != wndForm)
            {
                // Only the newest matching window is closed; others with the same name stay open.
                wndForm.Logic.CloseWnd();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 关闭整个窗体分组里的窗体
        /// </summary>
        /// <param name="groupType"></param>
        public void CloseWndGroup(WndGroupType groupType)
        {
            VLabWndGroup wndGroup = wndGroups[(int)groupType];
            if (null == wndGroup)
            {
                return;
            }

            CloseWndGroup(wndGroup);
        }

        /// <summary>
        /// 关闭所有窗体
        /// </summary>
        public void CloseAllWnds()
        {
            foreach (VLabWndGroup wndGroup in wndGroups)
            {
                if (null == wndGroup)
                {
                    continue;
                }

                CloseWndGroup(wndGroup);
            }
        }

        /// <summary>
        /// 查找窗体逻辑
        /// </summary>
        /// <param name="groupType"></param>
        /// <param name="wndAssetName"></param>
        /// <returns></returns>
        public VLabWndBase FindWnd(WndGroupType groupType, string wndAssetName)
        {
            if (string.IsNullOrEmpty(wndAssetName))
            {
                U3DUtil.LogAppWarn("[VLabWndManager] FindWnd wndName is empty.");
                return null;
            }

            VLabWndForm wndform = wndGroups[(int)groupType].GetWndForm(wndAssetName);
            if (null != wndform)
            {
                return wndform.Logic;
            }
            return null;
        }

        /// <summary>
        /// 查找窗体逻辑
        /// </summary>
        /// <param name="groupType"></param>
        /// <param name="wndAssetName"></param>
        /// <returns></returns>
        public VLabWndBase[] FindWnds(WndGroupType groupType, string wndAssetName)
        {
            if (string.IsNullOrEmpty(wndAssetName))
            {
                U3DUtil.LogAppWarn("[VLabWndManager] FindWnd wndName is empty.");
                return null;
            }

            VLabWndForm[] wndforms = wndGroups[(int)groupType].GetWndForms(wndAssetName);
            // GetWndForms gives null only for an empty name, which is already rejected above, so
            // this yields an array that is empty when nothing matches.
            if (null != wndforms)
            {
                VLabWndBase[] wndBases= new VLabWndBase[wndforms.Length];
                for (int i = 0; i < wndforms.Length; i++)
                {
                    wndBases[i] = wndforms[i].Logic;
                }
                return wndBases;
            }
            return null;
        }

        /// <summary>
        /// 根据名字显示或隐藏窗体
        /// </summary>
        /// <param name="groupType"></param>
        /// <param name="wndAssetName"></param>
        /// <param name="bShow"></param>
        /// <returns></returns>
        public VLabWndBase ShowWnd(WndGroupType groupType, string wndAssetName, bool bShow)
        {
            // Acts only on the newest matching window.
            VLabWndBase wnd = FindWnd(groupType, wndAssetName);
            if (null == wnd)
            {
                return null;
            }
            wnd.ShowWnd(bShow);
            return wnd;
        }

        public Transform LoadUIItem(string uiItemPath, Transform parent)
        {
            // Items loaded here are not added to any group, so group ordering, updates and
            // CloseAllWnds do not reach them.
            return LoadUIPrefab(uiItemPath, parent);
        }

        public VLabWndBase LoadWnd(WndGroupType groupType, string wndAssetName, Transform parent)
        {
            // The prefab path is the group folder followed by the window's name, as CreateWnd loads it.
            string wndPath = string.Format("{0}{1}/{2}", ResoucesPathConfig.Res_WndPath, groupType, wndAssetName);
            Transform uiPrefab = LoadUIPrefab(wndPath, parent);
            if (null == uiPrefab)
            {
                return null;
            }
            // Null when the prefab root has no VLabWndBase component.
            VLabWndBase vWnd = uiPrefab.GetComponent<VLabWndBase>();
            return vWnd;
        }

        /// <summary>
        /// 创建窗体 内存优化
        /// </summary>
        /// <param name="wndGroup"></param>
        /// <param name="wndAssetName"></param>
        /// <returns></returns>
        VLabWndForm CreateWnd(VLabWndGroup wndGroup, string wndAssetName, object wndData)
        {
            GameObject wndPrefab = null;
            // Prefabs are cached by group and asset name, as each group loads from its own folder.
            string wndPrefabKey = string.Format("{0}/{1}", wndGroup.Name, wndAssetName);
            // Each key's prefab is loaded once; later windows with the same name instantiate the
            // cached asset.
            if (_wndPrefab.ContainsKey(wndPrefabKey))
            {
                wndPrefab = _wndPrefab[wndPrefabKey];
            }
            else
            {
                wndPrefab = NDLoad.LoadWndPrefab(string.Format("{0}{1}/", ResoucesPathConfig.Res_WndPath, wndGroup.Name), wndAssetName, false);
                // A failed load is not cached, so the next open tries to load it again.
                if (wndPrefab == null)
                {
                    U3DUtil.LogAppDebug(string.Format("Prefab asset[{0}] not found!",wndAssetName));
                    return null;
                }
                _wndPrefab.Add(wndPrefabKey, wndPrefab);
            }

            // Instantiated directly under the group root, where ReOrder later sets its sibling
            // index.
            GameObject go = NDLoad.Instantiate(wndPrefab, wndGroup.GroupRoot);

            UIUtil.ResetAnchors(wndPrefab, go);

            if (null == go)
            {
                U3DUtil.LogAppDebug(string.Format("[VLabWndManager] wndform asset[{0}] not found!", wndAssetName));
                return null;
            }

            // The layer is the group's before the window's hooks run, since windows such as
            // LabObjFixItem place themselves by it in OnRefresh.
            go.layer = wndGroup.GroupRoot.gameObject.layer;

            //-----窗体脚本--------
            VLabWndForm form = go.AddComponent<VLabWndForm>();
            form.Init(wndGroup, wndAssetName, wndData);
            // A window that closed itself while opening (bad data) has left its group already.
            if (null == form.WndGroup)
            {
                return null;
            }
            // Added only after Init succeeds; AddWndForm puts it at the front, which makes it the
            // top window.
            wndGroup.AddWndForm(form);

            return form;
        }

        /// <summary>
        /// 关闭整个窗体分组里的窗体
        /// </summary>
        /// <param name="wndGroup"></param>
        void CloseWndGroup(VLabWndGroup wndGroup)
        {
            if (null == wndGroup)
            {
                return;
            }

            // Closes each window through its logic, then clears the group's list.
            wndGroup.RemoveAllWndForms();
        }

        private Transform LoadUIPrefab(string uiPath, Transform parent)
        {
            GameObject uiPrefab = null;
            // Keyed here by the full path that is passed in.
            if (_wndPrefab.ContainsKey(uiPath))
            {
                uiPrefab = _wndPrefab[uiPath];
            }
            else
            {
                uiPrefab = NDLoad.LoadPrefabInRes(uiPath);
                if (null == uiPrefab)
                {
                    return null;
                }
                _wndPrefab.Add(uiPath, uiPrefab);
            }

            GameObject go = NDLoad.Instantiate(uiPrefab, parent);
            if (null == go)
            {
                return null;
            }
            UIUtil.ResetAnchors(uiPrefab, go);
            return go.transform;
        }

        #endregion
    }
}
