/*
 * Renders every *.tpl template under a project folder once for each Environment element of a
 * profile XML. Each template's variables are filled from that environment's add key/value pairs,
 * and values are XML-escaped before they are set. The result goes to saveFolder\envName\ under the
 * template's relative path without .tpl, and each written path is passed to the optional log
 * callback.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Xml.Linq;
using VTemplate.Engine;

namespace BeldaDor.Tools.ConfigGen.Core
{
    /// <summary>
    /// 用Profile中每个环境的值渲染项目中的所有模板(*.tpl)
    /// </summary>
    public class ConfigGenEngine
    {
        private readonly string projectDir;

        public ConfigGenEngine(string projectDir)
        {
            // Uses the full path because GetFiles returns template paths rooted at this same
            // string, so the Substring below cuts exactly the project prefix.
            this.projectDir = Path.GetFullPath(projectDir);
        }

        /// <summary>
        /// 生成到 saveFolder\环境名\模板路径(去掉.tpl)；返回保存目录的完整路径
        /// </summary>
        public string GenerateAllConfigs(string profileFile, string saveFolder, Action<string> log)
        {
            if (string.IsNullOrEmpty(profileFile))
            {
                profileFile = Path.Combine(projectDir, "ConfigProfile.xml");
            }
            // A relative saveFolder lands inside the project. Path.Combine returns saveFolder
            // unchanged if it is already rooted.
            saveFolder = Path.Combine(projectDir, saveFolder);
            var profile = XElement.Load(profileFile);
            var templates = Directory.GetFiles(projectDir, "*.tpl", SearchOption.AllDirectories);
            foreach (var env in profile.Elements("Environment"))
            {
                foreach (var tpl in templates)
                {
                    var doc = new TemplateDocument(tpl, Encoding.UTF8);
                    foreach (var add in env.Elements("add"))
                    {
                        doc.SetValue((string)add.Attribute("key"), SecurityElement.Escape((string)add.Attribute("value")));
                    }
                    // For example, project C:\p and template C:\p\Web\web.config.tpl give
                    // Web\web.config. The trim drops the separator left behind when projectDir has
                    // no trailing one.
                    var subPath = tpl.Substring(projectDir.Length, tpl.Length - projectDir.Length - ".tpl".Length).TrimStart('\\', Path.DirectorySeparatorChar);
                    var target = Path.Combine(saveFolder, (string)env.Attribute("name"), subPath);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (var writer = new StreamWriter(target, false, Encoding.UTF8))
                    {
                        doc.Render(writer);
                    }
                    if (log != null)
                    {
                        log(target);
                    }
                }
            }
            return saveFolder;
        }
    }
}
