/*
 * Builds an XPath to one attribute by walking up its ancestors. It matches names by local-name()
 * so namespaces don't matter, and gives each step a one-based index counted among same-named
 * earlier siblings.
 */
using System.Linq;
using System.Xml.Linq;

namespace BeldaDor.Tools.ConfigGen.Core
{
    public static class XmlExtensions
    {
        /// <summary>
        /// 属性的XPath，按元素本地名和同名兄弟中的位置定位，可在其他环境的同一文件中找到同一属性
        /// </summary>
        public static string GetXPath(this XAttribute attribute)
        {
            var path = "/@*[local-name()='" + attribute.Name.LocalName + "']";
            for (var e = attribute.Parent; e != null; e = e.Parent)
            {
                var position = e.ElementsBeforeSelf().Count(s => s.Name.LocalName == e.Name.LocalName) + 1;
                path = "/*[local-name()='" + e.Name.LocalName + "'][" + position + "]" + path;
            }
            return path;
        }
    }
}
