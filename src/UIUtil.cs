/*
 * Static helpers that place UI elements at a point and scale them to the screen. Most placement
 * methods turn a screen position into a 0..1 point of the camera's pixel area, set anchorMin and
 * anchorMax both to it and zero anchoredPosition, so the element sits on that anchor; they first
 * measure the element in camera pixels and move it to the other side of the point when it would
 * cross an edge. ResetAnchors copies layout between two RectTransforms, and SetScale applies a
 * factor against a 1920 by 1080 reference.
 */
using RalvoRo.LabFramework;
using RalvoRo.UI;
using UnityEngine;

namespace RalvoRo
{
    public class UIUtil
    {
        /// <summary>
        /// Camera used by the overloads that take no camera argument; the first SetUIPos overload's
        /// cType parameter hides this field.
        /// </summary>
        private static LabCameraType cType = LabCameraType.Town3D;
        private const float ScreenWidth = 1920f;
        private const float ScreenHeight = 1080f;

        public static void SetUIPos(GameObject Go3D, GameObject Go2D, Vector2 offset = new Vector2(), LabCameraType cType = LabCameraType.Master)
        {
            if (Go3D == null || Go2D == null)
            {
                U3DUtil.LogAppDebug("SetUIPos gameObject null error!");
                return;
            }

            RectTransform rTransform = Go2D.GetComponent<RectTransform>();
            if (rTransform == null)
            {
                U3DUtil.LogAppDebug("Go2D RectTransform null error!");
                return;
            }

            // When the manager has no camera of that type, the element is left unchanged and
            // nothing is logged.
            var labCamera = LabCameraMgr.Instance.GetCamera(cType);
            if (null != labCamera)
            {
                // The viewport point runs from 0 to 1 across the camera view, matching anchor
                // units; its depth is dropped when assigned to the Vector2 anchors, and offset
                // then shifts the element from there.
                Vector3 anchor = labCamera.CameraObject.WorldToViewportPoint(Go3D.transform.position);
                rTransform.anchorMin = anchor;
                rTransform.anchorMax = anchor;
                rTransform.anchoredPosition = offset;
            }
        }

        public static void ResetAnchors(GameObject goOri, GameObject goInstance)
        {
            if (null == goOri || !(goOri.transform is RectTransform))
            {
                return;
            }

            if (null == goInstance || !(goInstance.transform is RectTransform))
            {
                return;
            }

            RectTransform rect = goOri.transform as RectTransform;
            RectTransform newRect = goInstance.transform as RectTransform;

            // Only scale, position and offsets are carried over, not anchors or pivot; the
            // offsets, set last, fix the final edges, so the copy matches goOri only when both
            // already share anchors and pivot.
            newRect.localScale = Vector3.one;
            newRect.localPosition = Vector3.zero;
            newRect.anchoredPosition = rect.anchoredPosition;
            newRect.offsetMax = rect.offsetMax;
            newRect.offsetMin = rect.offsetMin;
        }

        /**
         * 设置UI的位置
         * pos为UI 3d物体的世界坐标
         * offset为UI 与3d物体World坐标能UI的偏移差
         * Go2D为UI 3d物体的gameObject
         * return 1表示向右显示，-1表示向左显示
         */
        public static int SetUIPos(GameObject Go3D, Vector3 pos, Vector2 offset = new Vector2())
        {
            // Returns 1 when placed to the right and -1 when moved left; the initial 0 is always
            // overwritten.
            int flag = 0;
            RectTransform rTransform = Go3D.transform as RectTransform;
            Vector2 size = rTransform.sizeDelta;

            // The viewport corner (1, 1) in screen space is the top-right of the camera's pixel
            // rect, which for a full-screen camera is its pixel width and height.
            Vector3 screenSize = LabCameraMgr.Instance.GetCamera(cType).CameraObject.ViewportToScreenPoint(Vector3.one);
            // Rescales the element's size from Screen units to camera pixels; e.g. sizeDelta.x 400
            // with Screen.width 1920 and a 1920 pixel camera stays 400.
            float widthRatio = size.x / Screen.width * screenSize.x;
            float heightRatio = size.y / Screen.height * screenSize.y;
            float offsetX = (pos.x + widthRatio + offset.x) / screenSize.x;
            float offsetY = (pos.y + heightRatio + offset.y) / screenSize.y;
            float x;
            // E.g. screenSize.x 1920, pos.x 1700, widthRatio 400, offset.x 20 gives 2120/1920 ≈
            // 1.10, so x = 1280/1920 ≈ 0.67 and the flag is -1; at pos.x 1000 the sum is ≈ 0.74
            // and x = 1020/1920 ≈ 0.53.
            if (offsetX > 1f)
            {
                x = (pos.x - widthRatio - offset.x) / screenSize.x;
                flag = -1;
            }
            else
            {
                x = (pos.x + offset.x) / screenSize.x;
                flag = 1;
            }

            float y;
            // The vertical check mirrors the horizontal one but is not reported in the return
            // value.
            if (offsetY > 1f)
            {
                y = (pos.y - heightRatio - offset.y) / screenSize.y;
            }
            else
            {
                y = (pos.y + offset.y) / screenSize.y;
            }


            Vector2 anchorValue = new Vector2(x, y);
            rTransform.anchorMin = anchorValue;
            rTransform.anchorMax = anchorValue;
            rTransform.anchoredPosition = Vector3.zero;
            return flag;
        }

        /**
         * 设置UI的位置
         * pos为UI 3d物体的世界坐标
         * offset为UI 与3d物体World坐标能UI的偏移差
         * Go2D为UI 3d物体的gameObject
         */
        public static void SetUIPos(GameObject Go3D, Vector4 size, Vector3 pos, Vector2 offset = new Vector2())
        {
            RectTransform rTransform = Go3D.transform as RectTransform;
            Vector3 screenSize = LabCameraMgr.Instance.GetCamera(cType).CameraObject.ViewportToScreenPoint(Vector3.one);
            // size packs two extents: x and y are used to move away from the right and top edges,
            // z and w to push away from the left and bottom edges.
            float widthRatio1 = size.x / Screen.width * screenSize.x;
            float heightRatio1 = size.y / Screen.height * screenSize.y;
            float widthRatio2 = size.z / Screen.width * screenSize.x;
            float heightRatio2 = size.w / Screen.height * screenSize.y;
            float offsetX1 = (pos.x + widthRatio1 + offset.x) / screenSize.x;
            float offsetY1 = (pos.y + heightRatio1 + offset.y) / screenSize.y;
            float offsetX = (pos.x - widthRatio2 + offset.x) / screenSize.x;
            float offsetY = (pos.y - heightRatio2 + offset.y) / screenSize.y;

            float x;
            // The right or top edge is tested first and wins when both would be crossed. E.g.
            // screenSize.x 1920, pos.x 50, size.z 200 and no offset gives offsetX = -150/1920 < 0,
            // so x = 250/1920 ≈ 0.13.
            if (offsetX1 > 1f)
            {
                x = (pos.x - widthRatio1 - offset.x) / screenSize.x;
            }
            else if (offsetX < 0f)
            {
                x = (pos.x + widthRatio2 + offset.x) / screenSize.x;
            }
            else
            {
                x = (pos.x + offset.x) / screenSize.x;
            }

            float y;
            if (offsetY1 > 1f)
            {
                y = (pos.y - heightRatio1 - offset.y) / screenSize.y;
            }
            else if (offsetY < 0f)
            {
                y = (pos.y + heightRatio2 + offset.y) / screenSize.y;
            }
            else
            {
                y = (pos.y + offset.y) / screenSize.y;
            }


            Vector2 anchorValue = new Vector2(x, y);
            rTransform.anchorMin = anchorValue;
            rTransform.anchorMax = anchorValue;
            rTransform.anchoredPosition = Vector3.zero;
        }

        /**
         * 设置UI的位置
         * pos为UI 3d物体的世界坐标
         * offset为UI 与3d物体World坐标能UI的偏移差
         * Go2D为UI 3d物体的gameObject
         */
        public static void SetUIPos(GameObject Go3D, Vector3 pos, int offset, LabCameraType cType = LabCameraType.Town3D,
            float facor = 1f)
        {
            var rtfTransform = Go3D.transform as RectTransform;
            var size = rtfTransform.sizeDelta;
            // Uses the given camera, not the static one, and the same int offset applies on both
            // axes.
            var screenSize = LabCameraMgr.Instance.GetCamera(cType).CameraObject.ViewportToScreenPoint(Vector3.one);
            var widthRatio = size.x / Screen.width * screenSize.x;
            var heightRatio = size.y / Screen.height * screenSize.y;
            var offsetX = (pos.x + widthRatio + offset) / screenSize.x;
            var offsetY = (pos.y + heightRatio + offset) / screenSize.y;
            float x;
            // The thresholds here are 1.5 across and 0.7 up; above 0.7 the element sits at pos.y
            // plus offset, below it is raised by its own height instead.
            if (offsetX > 1.5f)
            {
                x = (pos.x - widthRatio - offset) / screenSize.x;
            }
            else
            {
                x = (pos.x + offset) / screenSize.x;
            }

            float y;
            if (offsetY > 0.7f)
            {
                y = (pos.y + offset) / screenSize.y;
            }
            else
            {
                y = (pos.y + heightRatio) / screenSize.y;
            }

            var anchorValue = new Vector2(x, y);
            rtfTransform.anchorMin = anchorValue;
            rtfTransform.anchorMax = anchorValue;

            rtfTransform.anchoredPosition = Vector3.zero;
        }

        public static void SetFixUIPos(GameObject Go3D, Vector3 pos, Vector2 offset = new Vector2(),
            Vector2 ratioOffset = new Vector2(), LabCameraType cType = LabCameraType.Town3D, float facor = 1f)
        {
            // pos is a world position and is converted to screen space with the cType camera below.
            var rtfTransform = Go3D.transform as RectTransform;
            var size = rtfTransform.sizeDelta;
            var cam = LabCameraMgr.Instance.GetCamera(cType).CameraObject;
            var screenSize = cam.ViewportToScreenPoint(Vector3.one);
            var widthRatio = size.x / Screen.width * screenSize.x;
            var heightRatio = size.y / Screen.height * screenSize.y;
            var screenPosition = cam.WorldToScreenPoint(pos);
            var offsetX = (screenPosition.x + widthRatio + offset.x) / screenSize.x;
            var offsetY = (screenPosition.y + heightRatio + offset.x) / screenSize.y;
            float x;
            // Both thresholds come from ratioOffset; with its default of zero any point whose sum
            // is above zero takes the first branch.
            if (offsetX > ratioOffset.x)
            {
                x = (screenPosition.x - widthRatio - offset.x) / screenSize.x;
            }
            else
            {
                x = (screenPosition.x + offset.x + offset.y) / screenSize.x;
            }

            float y;
            if (offsetY > ratioOffset.y)
            {
                y = (screenPosition.y - heightRatio) / screenSize.y;
            }
            else
            {
                y = (screenPosition.y + offset.x) / screenSize.y;
            }

            var posValue = new Vector2(x, y);
            rtfTransform.anchorMin = posValue;
            rtfTransform.anchorMax = posValue;
            rtfTransform.anchoredPosition = Vector3.zero;
        }

        /**
         * 设置UI的位置
         * pos为UI 3d物体的世界坐标
         * offset为UI 与3d物体World坐标能UI的偏移差
         * Go2D为UI 3d物体的gameObject
         */
        public static void SetUIPos(GameObject Go3D, Transform trans, Vector2 offset = new Vector2(),
            LabCameraType cType = LabCameraType.Town3D)
        {
            // The target's screen point, seen by the cType camera, is handed on as the position.
            Vector3 screenPoint = LabCameraMgr.Instance.GetCamera(cType).CameraObject.WorldToScreenPoint(trans.position);

            // This resolves to the Vector3, Vector2 overload, which measures with the static
            // camera and whose left or right flag is discarded here.
            SetUIPos(Go3D, screenPoint, offset);
        }

        /**
         * 获取UI自适应缩放比例
         * @return value
         */
        private static float GetScale()
        {
            // Screen.width is divided by a float, so the ratio is not truncated; e.g. 2560x1080
            // gives max(1.33, 1) = 1.33 and 1280x1024 gives max(0.67, 0.95) ≈ 0.95, so the larger
            // stretch wins.
            return Mathf.Max(Screen.width / ScreenWidth, Screen.height / ScreenHeight);
        }

        /**
         * 设置缩放值
         * @param transform 需要设置缩放值的Transform
         */
        public static void SetScale(Transform transform)
        {
            float scale = GetScale();
            transform.SetLocalScaleX(scale);
            transform.SetLocalScaleY(scale);
        }
    }
}
