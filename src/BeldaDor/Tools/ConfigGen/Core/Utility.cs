/*
 * Clears only the read-only attribute of a file and leaves its other attributes as they were.
 */
using System.IO;

namespace BeldaDor.Tools.ConfigGen.Core
{
    public static class Utility
    {
        /// <summary>
        /// 去掉文件的只读属性(签出的文件是只读的)
        /// </summary>
        public static void RemoveReadOnly(string path)
        {
            File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
        }
    }
}
