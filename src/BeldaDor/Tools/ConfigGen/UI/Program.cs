/*
 * Startup for ConfigGen: it checks that the executable runs from the expected install folder,
 * loads shared constants from upgrade.xml into Consts, and can run a self-update first, then hands
 * off to the command line or to a Windows Forms window. The steps run in a fixed order, so the
 * install check and the Consts values are in place before the update check and the dispatch. If an
 * update succeeds, the process ends without running the requested command.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using System.Xml.Serialization;
using BeldaDor.Tools.ConfigGen.Core;
using System.Runtime.InteropServices;

namespace BeldaDor.Tools.ConfigGen.UI
{
    public class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // 功能1：检查是否已正确安装(可选)
            CheckInstalled();

            // 功能2：加载设置文件
            LoadSettings();

            // 功能3：自动升级功能(可选)
            // 如果发生了升级，更新完毕后直接返回！
            bool bCheckUpdate = false;
            // The app setting is read first and the environment variable second, so a set
            // environment value wins. bool.TryParse sets the flag to false when it fails, so an
            // environment value such as "yes" turns updating off even if the app setting is
            // "true".
            var autoUpdateSetting = ConfigurationManager.AppSettings["configGenAutoUpdate"];
            if(!string.IsNullOrWhiteSpace(autoUpdateSetting))
            {
                bool.TryParse(autoUpdateSetting, out bCheckUpdate);
            }
            var autoUpdateVariable = System.Environment.GetEnvironmentVariable("ConfigGenAutoUpdate");
            if(!string.IsNullOrWhiteSpace(autoUpdateVariable))
            {
                bool.TryParse(autoUpdateVariable, out bCheckUpdate);
            }
            // Because of short-circuiting, Update is called only when the flag is true. Any result
            // other than OKWithUpdate falls through to normal dispatch.
            if (bCheckUpdate && Console.Update(null) == (int)CmdRet.OKWithUpdate)
            {
                // Having arguments means console mode, so success is reported on stdout instead of
                // in a dialog.
                if(args.Length > 0)
                    System.Console.WriteLine("ConfigGen自动升级成功!");
                else
                    MessageBox.Show("ConfigGen自动升级成功!");
                return (int)CmdRet.OKWithUpdate;
            }

            // 功能4：根据参数的不同，分发给不同的功能
            if (args.Length > 0)
            {
                //命令行 ConfigGen -f Project.xml
                return Console.Run(args);
            }
            else
            {
                //窗体
                // kernel32的FreeConsole只在Windows上有
                if (System.Environment.OSVersion.Platform == PlatformID.Win32NT)
                    FreeConsole();
                // This runs after the console has been released, before any form exists.
                // SetCompatibleTextRenderingDefault must be called before the first window is
                // created.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Navigator());
                return (int)CmdRet.OK;
            }
        }

        /// <summary>
        /// This P/Invoke detaches the process from its console. It is only called when the platform
        /// is Win32NT.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern bool FreeConsole();

        private static void CheckInstalled()
        {
            // The check defaults to on. Unparsable setting text makes TryParse return false, which
            // turns the check off.
            bool bCheckInit = true;
            var checkInitSetting = ConfigurationManager.AppSettings["checkInitDirectory"];
            if(!string.IsNullOrWhiteSpace(checkInitSetting))
            {
                bool.TryParse(checkInitSetting, out bCheckInit);
            }
            // Trailing backslashes are trimmed and case is ignored, so "C:\Tools\" and "c:\tools"
            // count as equal.
            if (bCheckInit &&
                !AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\').Equals(Consts.ConfigGenInstallFolder.TrimEnd('\\'), StringComparison.CurrentCultureIgnoreCase))
            {
                // Both full paths are printed so the mismatch is visible before the error dialog.
                System.Console.WriteLine(Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory));
                System.Console.WriteLine(Path.GetFullPath(Consts.ConfigGenInstallFolder));
                Console.ShowError("程序没有正确安装，请将ConfigGen.exe安装到以下目录：" + Consts.ConfigGenInstallFolder, null);
                // The throw stops Main after the dialog, so nothing later in startup runs.
                throw new Exception("程序没有正确安装，请将ConfigGen.exe安装到以下目录：" + Consts.ConfigGenInstallFolder);
            }
        }

        private static void LoadSettings()
        {
            string upgradeXml = "upgrade.xml";
            // upgrade.xml is read from the executable's folder, not the working directory. If it
            // is missing, OpenRead throws.
            string configfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, upgradeXml);
            UpgradeInfo info;
            using (var fr = File.OpenRead(configfile))
            {
                info = new XmlSerializer(typeof(UpgradeInfo)).Deserialize(fr) as UpgradeInfo;
            }

            // Only the first Consts entry is used. Lists split on commas and drop empty entries,
            // so "a,,b," gives ["a","b"].
            Consts.UpdateSiteUrl = info.Consts[0].UpdateSiteUrl;
            Consts.Targets = info.Consts[0].Targets.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Consts.IISVersions = info.Consts[0].IISVersions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Consts.DotNetVersions = info.Consts[0].DotNetVersions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Consts.DataCenters = info.Consts[0].DataCenters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Consts.Mandatory = info.Consts[0].Mandatory.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // SpecialConfigs is optional. When it is empty, Consts.SpecialConfigs keeps its
            // previous value, whereas the other lists are split unconditionally.
            if(!string.IsNullOrEmpty(info.Consts[0].SpecialConfigs))
            {
                Consts.SpecialConfigs = info.Consts[0].SpecialConfigs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }
    }
}
