/*
 * Turns a parsed config file into template text by replacing the value of each attribute an XPath
 * key selects with a {$:prefix_name} placeholder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace BeldaDor.Tools.ConfigGen.Core
{
    /// <summary>
    /// 由配置文件生成模板
    /// </summary>
    public class ConfigParse
    {
        private readonly XElement root;

        public ConfigParse(XElement root)
        {
            this.root = root;
        }

        /// <summary>
        /// items: 属性XPath -> 名称；返回把这些属性值替换为{$:prefix_名称}后的文本(保留XML声明)，原XML不变
        /// </summary>
        public string CreateTemplateStr(Dictionary<string, string> items, string prefix)
        {
            // Works on a copy of the owning document, so the caller's XML stays unchanged and the
            // keys are evaluated from the document root.
            var doc = new XDocument(root.Document);
            foreach (var item in items)
            {
                // Keys are expected to select attributes, as GetXPath builds them. For example,
                // value Db with prefix App gives {$:App_Db}, and a key that matches nothing
                // changes nothing.
                foreach (var attribute in ((IEnumerable)doc.XPathEvaluate(item.Key)).Cast<XAttribute>())
                {
                    attribute.Value = "{$:" + prefix + "_" + item.Value + "}";
                }
            }
            // XDocument.ToString leaves out the declaration, so it is written back on its own
            // line.
            return doc.Declaration == null ? doc.ToString() : doc.Declaration + Environment.NewLine + doc.ToString();
        }
    }
}
