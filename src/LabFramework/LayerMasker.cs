/*
 * Holds the layer number of the scene-object UI root.
 */
namespace RalvoRo.LabFramework
{
    public static class LayerMasker
    {
        /// <summary>
        /// 场景物体界面所在层（第一个用户层）
        /// </summary>
        public const int SceneObjectLayer = 8;
    }
}
