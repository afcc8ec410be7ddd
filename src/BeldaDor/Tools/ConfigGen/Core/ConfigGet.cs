/*
 * Collects a site's config files from every configured server. For each environment in settings,
 * it formats the siteFolder app setting with the server IP and site name and skips folders that
 * don't exist. It then reads every *.config file below the folder into a ConfigFileResult tagged
 * with that server's details. It returns null, not an empty result, when nothing was found.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BeldaDor.Tools.ConfigGen.UI;

namespace BeldaDor.Tools.ConfigGen.Core
{
    /// <summary>
    /// 从各环境的服务器读取站点的配置文件
    /// </summary>
    public class ConfigGet
    {
        public AllConfigResult getConfigsByAppName(string site)
        {
            var list = new List<ConfigFileResult>();
            foreach (var env in Settings.Instance.Environments ?? new List<ConfigEnv>())
            {
                // siteFolder: {0} = 服务器IP, {1} = 站点名
                var folder = string.Format(ConfigurationManager.AppSettings["siteFolder"], env.IP, site);
                if (!Directory.Exists(folder))
                {
                    continue;
                }
                foreach (var file in Directory.GetFiles(folder, "*.config", SearchOption.AllDirectories))
                {
                    var content = File.ReadAllText(file);
                    // VirtualDir drops the folder prefix and always starts with one backslash; for
                    // example, folder D:\site and file D:\site\bin\app.config give
                    // \bin\app.config. A file that isn't well-formed XML makes Parse throw, which
                    // ends the whole read.
                    list.Add(new ConfigFileResult
                    {
                        ConfigEnv = env.Name,
                        EnvName = env.Target,
                        IP = env.IP,
                        IISVersioin = env.IISVersion,
                        NetVersion = env.DotNetVersion,
                        VirtualDir = "\\" + file.Substring(folder.Length).Replace('/', '\\').TrimStart('\\'),
                        FileContent = content,
                        xml = XDocument.Parse(content).Root
                    });
                }
            }
            return list.Any() ? new AllConfigResult { ConfigFileList = list } : null;
        }
    }
}
