/*
 * Pairs a Unity Camera with the LabCameraType it was registered under. Both values are fixed in
 * the constructor.
 */
using RalvoRo.LabFramework;
using UnityEngine;

namespace RalvoRo.VLabKernel
{
    /// <summary>
    /// 实验相机
    /// </summary>
    public class LabCamera
    {
        public LabCamera(LabCameraType cameraType, Camera cameraObject)
        {
            CameraType = cameraType;
            CameraObject = cameraObject;
        }

        public LabCameraType CameraType { get; private set; }
        public Camera CameraObject { get; private set; }
    }
}
