// The scene's part that a Unity program's scene would hold, built on the stand-in engine: screen,
// the lab's cameras, the UI root with VLabUIComponent, an event system and one lab object.
using RalvoRo.LabFramework;
using RalvoRo.UI;
using RalvoRo.VLabDataManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RalvoRo.Example
{
    public static class LabScene
    {
        public const string LabObjGuid = "8f0c2d4e-voltmeter";
        public const string LabObjEntityId = "Voltmeter01";

        public static VLabUIComponent UI;
        public static GameObject LabObj;
        public static Camera SceneCamera;
        public static Camera UICamera;

        /// <summary>
        /// Builds the scene and runs its first frame. With sceneObjectRoot, scene-object windows get
        /// their own world-space root on the scene-object layer, as billboards beside the objects.
        /// </summary>
        public static VLabUIComponent Build(bool sceneObjectRoot = false)
        {
            EngineHost.Reset();

            // 3D cameras look at the lab from the front; the UI camera maps UI world to screen pixels.
            SceneCamera = new GameObject("SceneCamera").AddComponent<Camera>();
            SceneCamera.transform.position = new Vector3(0, 1, -10);
            UICamera = new GameObject("UICamera").AddComponent<Camera>();
            UICamera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -100);
            UICamera.orthographicSize = Screen.height / 2f;
            foreach (LabCameraType type in new[] { LabCameraType.Main, LabCameraType.Normal, LabCameraType.Town3D, LabCameraType.Master })
            {
                LabCameraMgr.Instance.RegisterCamera(type, SceneCamera);
            }
            LabCameraMgr.Instance.RegisterCamera(LabCameraType.Fix, UICamera);

            new GameObject("EventSystem").AddComponent<EventSystem>();

            // Fields are set while the root is inactive, as the editor does before Awake.
            GameObject root = new GameObject("UIRoot") { layer = LayerMask.NameToLayer("UI") };
            root.SetActive(false);
            root.AddComponent<Canvas>();
            root.AddComponent<GraphicRaycaster>();
            UI = root.AddComponent<VLabUIComponent>();
            UI.wndRoot = root.transform;
            if (sceneObjectRoot)
            {
                GameObject sceneRoot = new GameObject("SceneObjectUIRoot") { layer = LayerMasker.SceneObjectLayer };
                Canvas canvas = sceneRoot.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.WorldSpace;
                canvas.worldCamera = SceneCamera;
                sceneRoot.AddComponent<GraphicRaycaster>();
                sceneRoot.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                UI.scenceObjUIRoot = sceneRoot.transform;
            }
            root.SetActive(true);

            LabObj = new GameObject("Voltmeter");
            LabObj.transform.position = new Vector3(0, 0.5f, 0);
            LabObj.AddComponent<Renderer>();
            LabObjectManager.Instance.RegisterLabObj(LabObjGuid, LabObj);
            ParaDataManager.Instance.SetElementState(LabObjEntityId, false);
            ParaDataManager.Instance.SetShowCustomItem(LabObjEntityId, true);
            ParaDataManager.Instance.SetElementCustomContent(LabObjEntityId, "U = 1.50 V|I = 0.30 A");

            EngineHost.RunFrame(0.02f);
            return UI;
        }

        public static LabObjectId LabObjId()
        {
            return new LabObjectId { entityID = LabObjEntityId, guid = LabObjGuid };
        }

        /// <summary>The user moves the pointer to a screen point and clicks there.</summary>
        public static void Click(Vector2 screenPoint, int button = 0)
        {
            EngineHost.SetPointer(screenPoint);
            EngineHost.RunFrame(0.02f);
            EngineHost.SetMouseButton(button, true);
            EngineHost.RunFrame(0.02f);
            EngineHost.SetMouseButton(button, false);
            EngineHost.RunFrame(0.02f);
        }

        /// <summary>A plain UI image (something the pointer can hit) under parent.</summary>
        public static RectTransform NewImage(string name, Transform parent, Vector2 anchoredPosition, Vector2 size)
        {
            GameObject go = new GameObject(name) { layer = LayerMask.NameToLayer("UI") };
            go.transform.SetParent(parent, false);
            go.AddComponent<Image>();
            RectTransform rect = (RectTransform)go.transform;
            rect.anchoredPosition = anchoredPosition;
            rect.sizeDelta = size;
            return rect;
        }

        /// <summary>The screen point at the centre of a UI element on an overlay canvas.</summary>
        public static Vector2 ScreenCenter(Transform t)
        {
            Vector3[] corners = new Vector3[4];
            ((RectTransform)t).GetWorldCorners(corners);
            return (Vector2)((corners[0] + corners[2]) * 0.5f);
        }
    }
}
