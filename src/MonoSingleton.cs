/*
 * Gives each component type T one shared instance, found in the scene first or else created on a
 * new GameObject named after T.
 */
using UnityEngine;

namespace RalvoRo
{
    /// <summary>
    /// 组件单例：先在场景中查找，没有就新建一个挂着它的物体
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // Unity's overloaded == also treats a destroyed component as null, so the next
                // access finds or creates a replacement.
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
