/*
 * Runs the tool from the command line, choosing an action from the first argument. -u updates the
 * tool through AutoUpgrader, and -g or -ge generates configs with ConfigGenEngine. -ge then copies
 * one environment's output over the project folder, and -p adds the ConfigGen command to a project
 * file. Any other first argument also goes to config generation. Messages go to standard output,
 * and every exception that reaches Run is printed through ShowError, with -1 returned.
 */
using System;
using System.Windows.Forms;
using BeldaDor.Tools.ConfigGen.Core;
using System.IO;

namespace BeldaDor.Tools.ConfigGen.UI
{
    /// <summary>
    /// Run cmd line mode
    /// </summary>
    public class Console
    {
        /// <summary>
        /// Run Cmd Line
        /// </summary>
        /// <param name="args"></param>
        /// <returns>0:success, -1:fail</returns>
        public static int Run(string[] args)
        {
            try
            {
                if (!ValidateArgs(args))
                {
                    return -1;
                }

                string cmd = args[0].ToLower();
                switch (cmd)
                {
                    case "-u":
                        var res = Update(args);
                        if (res == 1)
                        {
                            System.Console.WriteLine("更新成功!");
                        }
                        else if(res == 0)
                        {
                            System.Console.WriteLine("当前版本已经是最新版本!");
                        }  
                        // Update returns 1 when an update was applied, 0 when there was nothing to
                        // do and -1 on failure. The first two both count as success here and map
                        // to 0.
                        return res == -1 ? -1 : 0;
                    case "-ge":
                    case "-g":
                        return GenerateConfig(args);
                    case "-p":
                        return SetProject(args);
                    default:
                        // Unrecognised first arguments still go through GenerateConfig, which
                        // reads the project directory from args[1]. For example, "ConfigGen x
                        // d:\Flight" behaves like -g.
                        return GenerateConfig(args);
                }
            }
            catch (Exception ex)
            {
                ShowError(ex.Message, ex.StackTrace);
                return -1;
            }
        }

        private static int SetProject(string[] args)
        {
            if (args.Length != 2)
            {
                ShowUsage();
                return -1;
            }
            var projectFile = args[1].Trim('"');

            var dec = new ProjectDecorator(projectFile);
            string msg;
            var res = dec.AddConfigGenCommand(out msg);

            if (!res)
            {
                ShowError("设置项目失败：\r\n" + msg);
                return -1;
            }
            return 0;
        }

        private static int GenerateConfig(string[] args)
        {
            if (args.Length < 2)
            {
                ShowUsage();
                return -1;
            }

            // Expected layout is args[1] = project directory, args[2] = environment (default
            // "dev"), args[3] = output folder (default "__ConfigTemp"). Surrounding double quotes
            // are stripped from each argument.
            var projectDir = args[1].Trim('"');
            if (!Directory.Exists(projectDir))
            {
                ShowError("找不到目录" + projectDir);
                return -1;
            }

            var saveFolder = "__ConfigTemp";
            if (args.Length > 3)
            {
                saveFolder = args[3].Trim('"');
            }

            var env = "dev";
            if (args.Length > 2)
            {
                env = args[2].Trim('"');
            }

            var engine = new ConfigGenEngine(projectDir);
            // The engine returns the folder it actually wrote to, and that path is used for the
            // later copy.
            saveFolder = engine.GenerateAllConfigs(null, saveFolder, null);

            System.Console.WriteLine("配置文件生成完毕!");

            if (args[0].ToLower() == "-ge")
            {
                CopyConfigsToProjectFolder(saveFolder, projectDir, env);
            }

            return 0;
        }

        private static void CopyConfigsToProjectFolder(string saveFolder, string projFold, string env)
        {
            var envFold = Path.Combine(saveFolder, env);
            if (!Directory.Exists(envFold))
            {
                var error = string.Format("环境配置文件拷贝失败，请确认开发环境在ConfigProfile中被命名为{0}!", envFold);
                throw new Exception(error);
            }

            var fileNames = Directory.GetFiles(envFold, "*.*", SearchOption.AllDirectories);
            foreach (var file in fileNames)
            {
                // The environment folder prefix is cut off to get a relative path. For example,
                // "out\dev\sub\web.config" under envFold "out\dev" becomes "sub\web.config", which
                // is then placed under the project folder.
                var subPath = file.Substring(envFold.Length).TrimStart('\\', Path.DirectorySeparatorChar);
                var target = Path.Combine(projFold, subPath);
                if (File.Exists(target))
                {
                    // File.Copy with overwrite fails on a read-only target, so that attribute is
                    // cleared first.
                    Utility.RemoveReadOnly(target);
                }
                // Subfolders are not created here, so each relative subfolder must already exist
                // under the project folder.
                File.Copy(file, target, true);
            }
        }

        internal static int Update(string[] args = null)
        {
            string url = null;
            // When a URL is given, the upgrade is forced and exceptions propagate to Run, which
            // prints them with the error prefix. Without a URL, the configured site is used and a
            // failure is printed plainly with -1 returned.
            if (args != null && args.Length > 1)
            {
                url = args[1].Trim('"');
                return AutoUpgrader.Upgrade(url, true);                
            }

            try
            {
                return AutoUpgrader.Upgrade(url);
            }
            catch(Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }

            return -1;
        }

        private static bool ValidateArgs(string[] args)
        {
            if (args.Length < 1)
            {
                ShowUsage();
                return false;
            }
            return true;
        }

        private static void ShowUsage()
        {
            // The usage lines take the executable name from the assembly that contains Program.
            var exe = typeof(Program).Assembly.GetName().Name;
            System.Console.WriteLine("Usage1: " + exe + " -ge ProjectDir");
            System.Console.WriteLine("Example: " + "ConfigGen -ge d:\\Flight");
            System.Console.WriteLine("Usage2: " + exe + " -g ProjectDir");
            System.Console.WriteLine("Example: " + "ConfigGen -g d:\\Flight");
            System.Console.WriteLine("Usage3: " + exe + " -p ProjectFile");
            System.Console.WriteLine("Example: " + "ConfigGen -p d:\\Flight\\Site.csproj");
        }

        public static void ShowError(string message, string details = null)
        {
            System.Console.WriteLine("ConfigGen : error G100: 配置文件生成失败: {0}", message);
            if (!string.IsNullOrWhiteSpace(details))
            {
                System.Console.WriteLine(details);
            }
        }

        public static void ShowWarning(string message)
        {
            System.Console.WriteLine("ConfigGen : Warning G100: 配置文件生成成功但: {0},请确认。", message);
        }
    }
}
