/*
 * Thin wrappers that write app messages to Unity's log at debug, warning or error level.
 * PrintDebugData wraps the text in a rich-text color tag; for example, "red" and "hi" give
 * "<color=red>hi</color>".
 */
using UnityEngine;

namespace RalvoRo
{
    /// <summary>
    /// 日志输出
    /// </summary>
    public static class U3DUtil
    {
        public static void LogAppDebug(string msg)
        {
            Debug.Log(msg);
        }

        public static void LogAppWarn(string msg)
        {
            Debug.LogWarning(msg);
        }

        public static void LogAppError(string msg)
        {
            Debug.LogError(msg);
        }

        public static void PrintDebugData(string msg, string color)
        {
            Debug.Log(string.Format("<color={0}>{1}</color>", color, msg));
        }
    }
}
