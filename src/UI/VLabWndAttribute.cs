/*
 * Declares a window class's group and model. Default is created on first read and the same Normal,
 * Single instance is returned after that; the component falls back to it when a window type has no
 * attribute or cannot be found.
 */
using System;

namespace RalvoRo.UI
{
    public class VLabWndAttribute : Attribute
    {
        public readonly WndGroupType groupType;
        public readonly WndModelType modelType;

        public VLabWndAttribute(WndGroupType groupType, WndModelType modelType)
        {
            this.groupType = groupType;
            this.modelType = modelType;
        }

        private static VLabWndAttribute defaultAttribute = null;
        public static VLabWndAttribute Default
        {
            get
            {
                if (null == defaultAttribute)
                {
                    defaultAttribute = new VLabWndAttribute(WndGroupType.Normal, WndModelType.Single);
                }
                return defaultAttribute;
            }
        }
    }
}
