/*
 * One config file read from one server, as ConfigGet builds it. It carries that server's
 * environment name, type, IP and versions, the file's path under the site, its raw text and its
 * parsed root.
 */
using System.Xml.Linq;

namespace BeldaDor.Tools.ConfigGen.Core
{
    /// <summary>
    /// 某环境某台服务器上的一个配置文件
    /// </summary>
    public class ConfigFileResult
    {
        /// <summary>
        /// 环境名
        /// </summary>
        public string ConfigEnv { get; set; }
        /// <summary>
        /// 环境类型，如prd
        /// </summary>
        public string EnvName { get; set; }
        public string IP { get; set; }
        public string IISVersioin { get; set; }
        public string NetVersion { get; set; }
        /// <summary>
        /// 站点下的路径，如\web.config
        /// </summary>
        public string VirtualDir { get; set; }
        public string FileContent { get; set; }
        /// <summary>
        /// Root element parsed from FileContent at read time, so it matches the raw text.
        /// </summary>
        public XElement xml { get; set; }
    }
}
