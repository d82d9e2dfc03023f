/*
 * Exposes the most recently awoken component of type T as Instance. Subclasses hook in through
 * MyAwake and MyDestroy, because Awake and OnDestroy are private here.
 */
using UnityEngine;

namespace RalvoRo
{
    /// <summary>
    /// 场景中的单例组件：Awake 时登记实例，销毁时清除
    /// </summary>
    public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            Instance = (T)this;
            MyAwake();
        }

        private void OnDestroy()
        {
            MyDestroy();
            // Only the current instance clears the slot, so destroying an older duplicate leaves
            // the newer one registered.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        protected virtual void MyAwake()
        {
        }

        protected virtual void MyDestroy()
        {
        }
    }
}
