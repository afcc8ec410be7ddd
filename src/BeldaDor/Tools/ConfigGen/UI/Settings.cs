/*
 * Keeps the tool's saved user choices (profile path, project file and folder, environment list) as
 * a singleton backed by an XML file at Consts.SettingsFileName. The file is read once, when the
 * type's static field is first initialized. Save writes all four values back. The environment list
 * is itself serialized XML, stored as text inside one element.
 */
using BeldaDor.Tools.ConfigGen.Core;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace BeldaDor.Tools.ConfigGen.UI
{
    internal class Settings
    {
        public string ProjectFile { get; set; }
        public string ProjectFolder { get; set; }
        public string ProfilePath { get; set; }
        public List<ConfigEnv> Environments { get; set; }

        private Settings() { }


        /// <summary>
        /// If loading throws here, any access to Instance surfaces a TypeInitializationException.
        /// </summary>
        private static readonly Settings instance = LoadSettings();
        public static Settings Instance { get { return instance; } }


        public void Save()
        {
            SaveSettings(this);
        }

        private static Settings LoadSettings()
        {
            //从文件加载设置
            var inst = new Settings();
            // With no file, the instance keeps all four properties null, including Environments.
            if (File.Exists(Consts.SettingsFileName))
            {
                var root = XElement.Load(Consts.SettingsFileName);
                // Each element must be present. Element returns null for a missing name, so .Value
                // would throw.
                inst.ProfilePath = root.Element("ProfilePath").Value;
                inst.ProjectFile = root.Element("ProjectFile").Value;
                inst.ProjectFolder = root.Element("ProjectFolder").Value;
                // This element's text is the escaped XmlSerializer output written by
                // SaveEnvironmentsToXml. Value unescapes it back into parsable XML.
                inst.Environments = LoadEnvironmentsFromXml(root.Element("Environments").Value);
            }
            return inst;
        }

        private static void SaveSettings(Settings settings)
        {
            //保存设置到文件
            XElement root = new XElement("settings",
                            new XElement("ProfilePath", settings.ProfilePath),
                            new XElement("ProjectFile", settings.ProjectFile),
                            new XElement("ProjectFolder", settings.ProjectFolder),
                            new XElement("Environments", SaveEnvironmentsToXml(settings.Environments)));
            // The whole file is overwritten on every save.
            root.Save(Consts.SettingsFileName);
        }

        private static List<ConfigEnv> LoadEnvironmentsFromXml(string xml)
        {
            //从Xml加载Enviroment定义
            using (var sr = new StringReader(xml))
            {
                return new XmlSerializer(typeof(List<ConfigEnv>)).Deserialize(sr) as List<ConfigEnv>;
            }
        }

        private static string SaveEnvironmentsToXml(List<ConfigEnv> envs)
        {
            //把Enviroment定义保存到xml
            StringBuilder sb = new StringBuilder();
            using (var sw = new StringWriter(sb))
            {
                new XmlSerializer(typeof(List<ConfigEnv>)).Serialize(sw, envs);
            }
            // The returned string is passed to XElement as text content, so it is escaped when
            // saved.
            return sb.ToString();
        }
    }
}
