/*
 * A singleton maps guid strings to scene GameObjects. Registering a guid again replaces its
 * object, and an unknown guid returns null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalvoRo.LabFramework
{
    /// <summary>
    /// 实验对象管理：按 guid 登记和查找场景中的实验对象
    /// </summary>
    public class LabObjectManager : Singleton<LabObjectManager>
    {
        private Dictionary<string, GameObject> _labObjs = new Dictionary<string, GameObject>();

        public void RegisterLabObj(string guid, GameObject labObj)
        {
            _labObjs[guid] = labObj;
        }

        public GameObject GetLabObjGoByID(string guid)
        {
            GameObject labObj;
            _labObjs.TryGetValue(guid, out labObj);
            return labObj;
        }
    }
}
