/*
 * One server row from the Profile grid, kept in settings and read by ConfigGet to find that
 * server's site files.
 */
namespace BeldaDor.Tools.ConfigGen.Core
{
    /// <summary>
    /// 某环境的一台服务器
    /// </summary>
    public class ConfigEnv
    {
        /// <summary>
        /// Profile中的环境名，多台服务器可以同名
        /// </summary>
        public string Name { get; set; }
        public string Target { get; set; }
        public string DataCenter { get; set; }
        public string IISVersion { get; set; }
        public string DotNetVersion { get; set; }
        /// <summary>
        /// Fills the {0} slot of the siteFolder path format in ConfigGet.
        /// </summary>
        public string IP { get; set; }
    }
}
