/*
 * Returns named colors from a text config in Resources. The config is parsed once, on the first
 * lookup, into a dictionary the singleton keeps. If the config is missing the table stays empty,
 * so every lookup then warns and returns white.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalvoRo
{
    /// <summary>
    /// 资源管理：颜色表从 Resources/Config/ColorConfig 读取，每行 "名字 #RRGGBB[AA]"
    /// </summary>
    public class ResourcesManager : Singleton<ResourcesManager>
    {
        private const string ColorConfigPath = "Config/ColorConfig";
        private Dictionary<string, Color> _colors;

        public Color ColorValue(string colorName)
        {
            if (_colors == null)
            {
                LoadColors();
            }

            Color color;
            if (!_colors.TryGetValue(colorName, out color))
            {
                U3DUtil.LogAppWarn(string.Format("[ResourcesManager] color {0} not found.", colorName));
                // An unknown name logs a warning and yields white instead of throwing.
                return Color.white;
            }
            return color;
        }

        private void LoadColors()
        {
            _colors = new Dictionary<string, Color>();
            TextAsset config = Resources.Load<TextAsset>(ColorConfigPath);
            if (config == null)
            {
                U3DUtil.LogAppError("[ResourcesManager] color config not found.");
                return;
            }
            foreach (string line in config.text.Split('\n'))
            {
                // Splits on single spaces, so extra spaces between the two fields make more than
                // two parts and the line is skipped; Trim also strips a trailing \r.
                string[] parts = line.Trim().Split(' ');
                Color color;
                if (parts.Length == 2 && ColorUtility.TryParseHtmlString(parts[1], out color))
                {
                    // When two lines give the same name, the later line wins.
                    _colors[parts[0]] = color;
                }
            }
        }
    }
}
