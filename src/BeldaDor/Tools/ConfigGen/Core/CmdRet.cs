/*
 * Command result codes: OK is 0, OKWithUpdate is 1.
 */
namespace BeldaDor.Tools.ConfigGen.Core
{
    /// <summary>
    /// 命令返回值
    /// </summary>
    public enum CmdRet
    {
        OK = 0,
        OKWithUpdate = 1
    }
}
