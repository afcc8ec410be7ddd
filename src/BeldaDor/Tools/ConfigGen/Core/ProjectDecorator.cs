/*
 * Edits an MSBuild project file so its pre-build event runs ConfigGen.exe from the install folder
 * on the project directory. Any commands already there are kept. The return value tells success or
 * failure, and msg carries either the added command or the exception text, which ProjectSetting
 * simply shows.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BeldaDor.Tools.ConfigGen.Core
{
    /// <summary>
    /// 给项目文件加上生成配置文件的预生成事件
    /// </summary>
    public class ProjectDecorator
    {
        private readonly string projectFile;

        public ProjectDecorator(string projectFile)
        {
            this.projectFile = projectFile;
        }

        public bool AddConfigGenCommand(out string msg)
        {
            try
            {
                var command = string.Format("\"{0}ConfigGen.exe\" -ge \"$(ProjectDir)\"", Consts.ConfigGenInstallFolder);
                var doc = XDocument.Load(projectFile);
                var ns = doc.Root.Name.Namespace;
                // Names are built in the root's namespace, so this works with or without the
                // MSBuild namespace. The first PreBuildEvent anywhere in the file is used.
                var preBuild = doc.Root.Descendants(ns + "PreBuildEvent").FirstOrDefault();
                if (preBuild == null)
                {
                    preBuild = new XElement(ns + "PreBuildEvent");
                    doc.Root.Add(new XElement(ns + "PropertyGroup", preBuild));
                }
                // 已有的预生成命令保留，ConfigGen命令只加一次
                if (!preBuild.Value.Contains(command))
                {
                    preBuild.Value = string.IsNullOrWhiteSpace(preBuild.Value) ? command : preBuild.Value.TrimEnd() + "\r\n" + command;
                }
                // The flag is cleared first because saving over a read-only file would fail.
                Utility.RemoveReadOnly(projectFile);
                doc.Save(projectFile);
                msg = "已添加预生成事件：" + command;
                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }
        }
    }
}
