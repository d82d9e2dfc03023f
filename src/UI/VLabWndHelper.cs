/*
 * Destroys the object named Blocker directly under each window group root; Transform.Find with a
 * plain name checks direct children only, and Destroy takes effect at the end of the frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalvoRo.UI
{
    public static class VLabWndHelper
    {
        public static void DestroyBlockerGameObject()
        {
            List<Transform> groupRoots = VLabUIComponent.Instance.GetAllWndGroupRoot();
            if (groupRoots == null)
            {
                return;
            }

            foreach (Transform groupRoot in groupRoots)
            {
                Transform blocker = groupRoot.Find("Blocker");
                if (null != blocker)
                {
                    Object.Destroy(blocker.gameObject);
                }
            }
        }
    }
}
