/*
 * Pairs one environment's name with its profile keys and values.
 */
using System.Collections.Generic;

namespace BeldaDor.Tools.ConfigGen.Core
{
    /// <summary>
    /// 一个环境在Profile中的键值
    /// </summary>
    public class ProfileSource
    {
        public string ConfigEnv { get; set; }
        public Dictionary<string, string> ProfileKeyValue { get; set; }
    }
}
