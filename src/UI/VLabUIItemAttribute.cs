/*
 * Tags a UI item class with the subdirectory its prefab is loaded from.
 */
using System;

namespace RalvoRo.UI
{
    public class VLabUIItemAttribute : Attribute
    {
        public readonly string subDirectory;
        public VLabUIItemAttribute(string subDirectory)
        {
            this.subDirectory = subDirectory;
        }
    }
}
