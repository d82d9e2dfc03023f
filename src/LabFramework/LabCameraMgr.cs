/*
 * A process-wide singleton holds one LabCamera per LabCameraType. Scene setup registers the
 * cameras, and UI code fetches them by type.
 */
using System.Collections.Generic;
using RalvoRo.VLabKernel;
using UnityEngine;

namespace RalvoRo.LabFramework
{
    /// <summary>
    /// 实验相机管理：场景登记各类相机，界面按类型取用
    /// </summary>
    public class LabCameraMgr : Singleton<LabCameraMgr>
    {
        private Dictionary<LabCameraType, LabCamera> _cameras = new Dictionary<LabCameraType, LabCamera>();

        public void RegisterCamera(LabCameraType cameraType, Camera camera)
        {
            // Registering a type again replaces its entry; one Camera may back several types, as
            // LabScene does with the scene camera.
            _cameras[cameraType] = new LabCamera(cameraType, camera);
        }

        /// <summary>
        /// 未登记的类型返回 null
        /// </summary>
        public LabCamera GetCamera(LabCameraType cameraType)
        {
            LabCamera labCamera;
            _cameras.TryGetValue(cameraType, out labCamera);
            return labCamera;
        }
    }
}
