/*
 * Extension methods that change one axis of a transform's local scale and keep the other two.
 */
using UnityEngine;

namespace RalvoRo.LabFramework
{
    public static class TransformExtension
    {
        public static void SetLocalScaleX(this Transform transform, float x)
        {
            // Vector3 is a struct, so the code edits a copy and assigns it back; assigning
            // localScale.x directly does not compile.
            Vector3 scale = transform.localScale;
            scale.x = x;
            transform.localScale = scale;
        }

        public static void SetLocalScaleY(this Transform transform, float y)
        {
            Vector3 scale = transform.localScale;
            scale.y = y;
            transform.localScale = scale;
        }
    }
}
