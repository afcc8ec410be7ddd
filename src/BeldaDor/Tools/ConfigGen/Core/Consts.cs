/*
 * Holds process-wide values: lists filled elsewhere, which Profile binds to its grid drop-downs,
 * and two fixed paths, the ConfigGen folder under common application data and settings.xml beside
 * the executable.
 */
using System;
using System.IO;

namespace BeldaDor.Tools.ConfigGen.Core
{
    /// <summary>
    /// 全局常量：安装目录、设置文件，以及从upgrade.xml加载的列表
    /// </summary>
    public static class Consts
    {
        public static string UpdateSiteUrl { get; set; }
        public static string[] Targets { get; set; }
        public static string[] IISVersions { get; set; }
        public static string[] DotNetVersions { get; set; }
        public static string[] DataCenters { get; set; }
        public static string[] Mandatory { get; set; }
        public static string[] SpecialConfigs { get; set; }

        /// <summary>
        /// Ends in a separator so ProjectDecorator can append ConfigGen.exe directly.
        /// </summary>
        public static readonly string ConfigGenInstallFolder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ConfigGen") + Path.DirectorySeparatorChar;

        public static readonly string SettingsFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.xml");
    }
}
