/*
 * Holds every config file read for one site across all environments and answers lookups over that
 * list: distinct lowercased file paths, distinct environment names, and a single file found by
 * path and environment type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldaDor.Tools.ConfigGen.Core
{
    /// <summary>
    /// 一个站点在所有环境中的配置文件
    /// </summary>
    public class AllConfigResult
    {
        public List<ConfigFileResult> ConfigFileList { get; set; }

        public List<string> ConfigNameList
        {
            get { return ConfigFileList.Select(c => c.VirtualDir.ToLower()).Distinct().ToList(); }
        }

        public List<string> EnvList
        {
            get { return ConfigFileList.Select(c => c.ConfigEnv).Distinct().ToList(); }
        }

        public ConfigFileResult GetConfigByFileNameAndEnvName(string fileName, string envName)
        {
            // Matches on EnvName, which holds the server's Target, not the ConfigEnv names that
            // EnvList returns. Both comparisons ignore case, and if several servers match, the
            // first one read wins.
            return ConfigFileList.FirstOrDefault(c =>
                c.VirtualDir.Equals(fileName, StringComparison.CurrentCultureIgnoreCase) &&
                c.EnvName.Equals(envName, StringComparison.CurrentCultureIgnoreCase));
        }
    }
}
