/*
 * Loads window prefabs from Resources by joining a folder path and a name, and can log when one is
 * missing. It also instantiates a prefab under a parent. A null prefab passes through Instantiate
 * as null, so a failed load can go straight there.
 */
using UnityEngine;

namespace RalvoRo
{
    /// <summary>
    /// 界面预制体的加载与实例化
    /// </summary>
    public static class NDLoad
    {
        public static GameObject LoadWndPrefab(string wndPath, string wndName, bool logError)
        {
            // The path is plain concatenation, so wndPath needs its trailing slash, as the
            // ResoucesPathConfig values have.
            GameObject prefab = LoadPrefabInRes(wndPath + wndName);
            if (prefab == null && logError)
            {
                U3DUtil.LogAppError(string.Format("[NDLoad] prefab {0}{1} not found.", wndPath, wndName));
            }
            return prefab;
        }

        public static GameObject LoadPrefabInRes(string path)
        {
            return Resources.Load<GameObject>(path);
        }

        public static GameObject Instantiate(GameObject prefab, Transform parent)
        {
            if (prefab == null)
            {
                return null;
            }
            return Object.Instantiate(prefab, parent);
        }
    }
}
