/*
 * Computes one world-space box around every Renderer on a transform and its children by merging
 * their bounds.
 */
using UnityEngine;

namespace RalvoRo.LabFramework
{
    public static class BoundsHelper
    {
        /// <summary>
        /// 物体及其子物体所有渲染器的包围盒；没有渲染器时是物体位置上的空包围盒
        /// </summary>
        public static Bounds GetRenderBounds(Transform trans)
        {
            Renderer[] renderers = trans.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0)
            {
                return new Bounds(trans.position, Vector3.zero);
            }

            // Starting from the first renderer's bounds, not from an empty box, keeps the
            // transform's own position out of the union.
            Bounds bounds = renderers[0].bounds;
            for (int i = 1; i < renderers.Length; i++)
            {
                bounds.Encapsulate(renderers[i].bounds);
            }
            return bounds;
        }
    }
}
