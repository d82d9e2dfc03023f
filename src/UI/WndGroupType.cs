/*
 * For example, Modal, with value 3, sorts above the other three groups.
 */
namespace RalvoRo.UI
{
    /// <summary>
    /// 窗体分组，数值即分组画布的排序，越大越靠上
    /// </summary>
    public enum WndGroupType
    {
        SceneObject = 0,
        Normal = 1,
        Hint = 2,
        Modal = 3
    }
}
