/*
 * Acts as the scene-wide entry point of the window system: MyAwake builds a VLabWndManager from
 * the two inspector roots, Update hands it each frame's times, and every other call is delegated
 * to it. Open, close, find and show take the window name from the simple class name and the group,
 * plus the model for opening, from the VLabWndAttribute on that class; the string overloads first
 * locate the class by reflection. LoadUIItem and LoadWnd work out a resource path or a group, load
 * through the manager and return the transform or a component on it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace RalvoRo.UI
{
    public class VLabUIComponent : SingletonBehaviour<VLabUIComponent>
    {
        /// <summary>
        /// Created in MyAwake; all members but GetWndRoot dereference it, so they must not be
        /// called on this instance before MyAwake has run.
        /// </summary>
        private VLabWndManager wndManager;
        public Transform wndRoot;
        public Transform scenceObjUIRoot;

        protected override void MyAwake()
        {
            base.MyAwake();

            wndManager = new VLabWndManager(wndRoot, scenceObjUIRoot);
        }

        protected override void MyDestroy()
        {
            base.MyDestroy();
        }

        void Update()
        {
            // deltaTime is the scaled frame step while realtimeSinceStartup is unscaled seconds
            // since start, so the manager receives both a game-speed step and a wall-clock time.
            wndManager.OnUpdate(Time.deltaTime, Time.realtimeSinceStartup);
        }

        public Transform GetWndRoot()
        {
            return wndRoot;
        }

        public Transform GetWndGroupRoot(WndGroupType groupType)
        {
            return wndManager.GetGroupRoot(groupType);
        }


        public List<Transform> GetAllWndGroupRoot()
        {
            return wndManager.GetAllGroupRoot();
        }


        public T OpenWnd<T>(object wndData = null) where T : VLabWndBase
        {
            VLabWndAttribute windowAttribute = GetWndAttributes<T>();

            string wndName = typeof(T).Name;

            // The cast gives null when the manager returns null or a window that is not a T.
            return wndManager.OpenWnd(windowAttribute.groupType, windowAttribute.modelType, wndName, wndData) as T;
        }

        public VLabWndBase OpenWnd(string wndName, object wndData = null)
        {
            // If no class of that name is found, VLabWndAttribute.Default is used, so the Normal
            // group and Single model reach the manager whatever group the window really belongs
            // to.
            VLabWndAttribute windowAttribute = GetWndAttributes(wndName);
            return wndManager.OpenWnd(windowAttribute.groupType, windowAttribute.modelType, wndName, wndData);
        }

        public bool CloseWnd<T>() where T : VLabWndBase
        {
            VLabWndAttribute windowAttribute = GetWndAttributes<T>();

            string wndName = typeof(T).Name;

            return wndManager.CloseWnd(windowAttribute.groupType, wndName);
        }

        public bool CloseWnd(string wndName)
        {
            VLabWndAttribute windowAttribute = GetWndAttributes(wndName);
            return wndManager.CloseWnd(windowAttribute.groupType, wndName);
        }

        public void CloseWndGroup(WndGroupType groupType)
        {
            wndManager.CloseWndGroup(groupType);
        }

        public void CloseAllWnds()
        {
            wndManager.CloseAllWnds();
        }

        public T FindWnd<T>() where T : VLabWndBase
        {
            VLabWndAttribute windowAttribute = GetWndAttributes<T>();

            string wndName = typeof(T).Name;

            return wndManager.FindWnd(windowAttribute.groupType, wndName) as T;
        }

        public T[] FindWnds<T>() where T : VLabWndBase
        {
            VLabWndAttribute windowAttribute = GetWndAttributes<T>();

            string wndName = typeof(T).Name;

            // Several windows of one name can come back; the result keeps their length and order,
            // and any element that is not a T becomes null.
            VLabWndBase[] source = wndManager.FindWnds(windowAttribute.groupType, wndName);
            T[] result = new T[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                result[i] = source[i] as T;
            }
            return result;
        }

        public VLabWndBase FindWnd(string wndName)
        {
            VLabWndAttribute windowAttribute = GetWndAttributes(wndName);
            return wndManager.FindWnd(windowAttribute.groupType, wndName);
        }

        public T ShowWnd<T>(bool bShow) where T : VLabWndBase
        {
            VLabWndAttribute windowAttribute = GetWndAttributes<T>();

            string wndName = typeof(T).Name;

            return wndManager.ShowWnd(windowAttribute.groupType, wndName, bShow) as T;
        }

        public VLabWndBase ShowWnd(string wndName, bool bShow)
        {
            VLabWndAttribute windowAttribute = GetWndAttributes(wndName);
            return wndManager.ShowWnd(windowAttribute.groupType, wndName, bShow);
        }

        /// <summary>
        /// 用于动态加载非固定窗口的UI Item。
        /// </summary>
        /// <param name="uiItemPath"></param>
        /// <param name="uiItemName"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public Transform LoadUIItem(string uiItemPath, string uiItemName, Transform parent)
        {
            // Joins path and name with a slash before the item prefix is added, e.g. ("Panels",
            // "Slot") becomes Res_WndItemPath + "Panels/Slot".
            return LoadUIItem(string.Format("{0}/{1}", uiItemPath, uiItemName), parent);
        }

        /// <summary>
        /// 用于动态加载非固定窗口里面的Item。
        /// </summary>
        /// <param name="uiItemName"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public Transform LoadUIItem(string uiItemName, Transform parent)
        {
            // No separator is inserted between Res_WndItemPath and the name; the name is appended
            // directly to the configured prefix.
            string uiItemPath = string.Format("{0}{1}", ResoucesPathConfig.Res_WndItemPath, uiItemName);
            return wndManager.LoadUIItem(uiItemPath, parent);
        }

        /// <summary>
        /// 用于动态加载非固定窗口里面的Item。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="uiItemName"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public T LoadUIItem<T>(string uiItemName, Transform parent) where T : MonoBehaviour
        {
            string uiItemPath = string.Format("{0}{1}", ResoucesPathConfig.Res_WndItemPath, uiItemName);
            var go = wndManager.LoadUIItem(uiItemPath, parent);
            if (null == go)
            {
                return null;
            }

            // Null comes back either when loading failed or when the loaded object has no T
            // component.
            return go.GetComponent<T>();
        }

        /// <summary>
        /// 加载固定非窗体的UI Item。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public T LoadUIItem<T>(Transform parent) where T : MonoBehaviour
        {
            VLabUIItemAttribute uiItemAttribute = GetUIItemAttribute<T>();

            string uiItemName = typeof(T).Name;

            string uiItemPath = string.Empty;
            // Without the attribute the item sits directly under the prefix; with it the
            // subdirectory is inserted as given, e.g. subDirectory "Shop/" for class ShopSlot
            // gives Res_WndItemPath + "Shop/ShopSlot", while a subdirectory without a trailing
            // slash runs into the class name.
            if (null == uiItemAttribute)
            {
                uiItemPath = string.Format("{0}{1}", ResoucesPathConfig.Res_WndItemPath, uiItemName);
            }
            else
            {
                uiItemPath = string.Format("{0}{1}{2}", ResoucesPathConfig.Res_WndItemPath,
                    uiItemAttribute.subDirectory, uiItemName);
            }
            var go = wndManager.LoadUIItem(uiItemPath, parent);
            if (null == go)
            {
                return null;
            }

            return go.GetComponent<T>();
        }

        /// <summary>
        /// 加载固定窗口的UI Item。
        /// </summary>
        /// <typeparam name="T">固定窗口。</typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public T LoadWnd<T>(Transform parent) where T : VLabWndBase
        {
            VLabWndAttribute windowAttribute = GetWndAttributes<T>();

            string wndName = typeof(T).Name;

            // Only the group comes from the attribute here; the caller supplies the parent, and
            // the model type is not passed.
            var go = wndManager.LoadWnd(windowAttribute.groupType, wndName, parent);
            if (null == go)
            {
                return null;
            }

            return go.GetComponent<T>();
        }

        private VLabWndAttribute GetWndAttributes(string typeName)
        {
            // Lookup order: RalvoRo.Name, then RalvoRo.UI.Name, both in the calling assembly only,
            // then RalvoRo.Name searched across all loaded assemblies.
            string typeFullName = string.Format("RalvoRo.{0}", typeName);
            Type windowType = Type.GetType(typeFullName);
            if (windowType == null)
            {
                typeFullName = string.Format("RalvoRo.UI.{0}", typeName);
                windowType = Type.GetType(typeFullName);
            }

            if (null == windowType)
            {
                // This last step searches every loaded assembly but only under the RalvoRo name,
                // so a RalvoRo.UI class outside the calling assembly resolves to null and then to
                // the default attribute.
                typeFullName = string.Format("RalvoRo.{0}", typeName);
                windowType = GetTypeInAssemblies(typeFullName);
            }

            return GetWndAttributes(windowType);
        }

        private VLabWndAttribute GetWndAttributes<T>() where T : VLabWndBase
        {
            return GetWndAttributes(typeof(T));
        }

        private VLabWndAttribute GetWndAttributes(Type wndType)
        {
            if (wndType == null)
            {
                return VLabWndAttribute.Default;
            }

            // inherit is true and the attribute declares no AttributeUsage, so it is inherited: a
            // window subclass without its own attribute gets the Normal, Single one on
            // VLabWndBase, and Default is reached only for types not found or carrying none in
            // their hierarchy.
            object[] attrs = wndType.GetCustomAttributes(typeof(VLabWndAttribute), true);
            if (attrs == null || attrs.Length < 1)
            {
                return VLabWndAttribute.Default;
            }

            return attrs[0] as VLabWndAttribute;
        }

        private VLabUIItemAttribute GetUIItemAttribute(string typeName)
        {
            string typeFullName = string.Format("RalvoRo.{0}", typeName);
            Type uiItemType = Type.GetType(typeFullName);
            if (uiItemType == null)
            {
                typeFullName = string.Format("RalvoRo.UI.{0}", typeName);
                uiItemType = Type.GetType(typeFullName);
            }

            if (uiItemType == null)
            {
                typeFullName = string.Format("RalvoRo.{0}", typeName);
                uiItemType = GetTypeInAssemblies(typeFullName);
            }

            return GetUIItemAttribute(uiItemType);
        }

        private VLabUIItemAttribute GetUIItemAttribute<T>() where T : MonoBehaviour
        {
            return GetUIItemAttribute(typeof(T));
        }

        private VLabUIItemAttribute GetUIItemAttribute(Type uiItemType)
        {
            if (uiItemType == null)
            {
                // Null here means no subdirectory; the generic LoadUIItem then uses the bare
                // prefix.
                return null;
            }

            object[] attrs = uiItemType.GetCustomAttributes(typeof(VLabUIItemAttribute), true);
            if (attrs == null || attrs.Length < 1)
            {
                return null;
            }

            return attrs[0] as VLabUIItemAttribute;
        }

        private Type GetTypeInAssemblies(string typeName)
        {
            Type type = null;
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var item in assemblies)
            {
                // Skips any assembly whose name ends in "Element". The first match in load order
                // wins.
                if (!item.GetName().Name.EndsWith("Element"))
                {
                    // Assembly.GetType with only a name returns null rather than throwing when the
                    // type is absent, so the loop simply moves on.
                    type = item.GetType(typeName);
                    if (null != type)
                    {
                        break;
                    }
                }
            }

            return type;
        }
    }
}
