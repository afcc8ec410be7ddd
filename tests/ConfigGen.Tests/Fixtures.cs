/*
 * Builds throwaway inputs and runs the program for the tests. It makes GUID-named folders under
 * cgtest in the temp folder, a sample project, an in-process runner that captures Console.Out, an
 * installer that copies the program with edited settings into a folder of its own, and a launcher
 * for the executable under Mono. Tests run one at a time, as the assembly attribute below sets,
 * because Run swaps the process-wide Console.Out and the tests share Settings.Instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Cmd = BeldaDor.Tools.ConfigGen.UI.Console;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConfigGen.Tests
{
    static class Fixtures
    {
        public static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "cgtest", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A project with two environments and two templates, one in a subfolder.</summary>
        public static string NewProject()
        {
            var dir = NewFolder();
            Directory.CreateDirectory(Path.Combine(dir, "admin"));
            // Both environments define web_Db and both templates use it. The dev value holds an
            // escaped ampersand and quote.
            File.WriteAllText(Path.Combine(dir, "ConfigProfile.xml"),
                "<ConfigProfile><Environment name=\"dev\"><add key=\"web_Db\" value=\"a&amp;b&quot;c\" /></Environment>" +
                "<Environment name=\"prd\"><add key=\"web_Db\" value=\"prd-db\" /></Environment></ConfigProfile>");
            File.WriteAllText(Path.Combine(dir, "web.config.tpl"), "<configuration><db value=\"{$:web_Db}\" /></configuration>");
            File.WriteAllText(Path.Combine(dir, "admin", "web.config.tpl"), "<configuration><x v=\"{$:web_Db}\" /></configuration>");
            // Only the admin folder has a web.config beforehand; the root has none.
            File.WriteAllText(Path.Combine(dir, "admin", "web.config"), "<configuration />");
            return dir;
        }

        /// <summary>Runs a typed command in process; returns its exit code and what it printed.</summary>
        public static int Run(out string output, params string[] args)
        {
            var old = System.Console.Out;
            var sw = new StringWriter();
            System.Console.SetOut(sw);
            try
            {
                return Cmd.Run(args);
            }
            finally
            {
                // Restored and read in finally, so a throwing command still leaves the console as
                // it was.
                System.Console.SetOut(old);
                output = sw.ToString();
            }
        }

        /// <summary>
        /// A copy of the program in a folder of its own, its install check off (it is not in the
        /// install folder), its auto update set, and UpdateSiteUrl in upgrade.xml.
        /// </summary>
        public static string Install(bool autoUpdate, string updateSiteUrl)
        {
            var from = AppDomain.CurrentDomain.BaseDirectory;
            var dir = NewFolder();
            // Only these four files are copied, and File.Copy throws if any of them is missing
            // from the test output folder.
            foreach (var file in new[] { "ConfigGen.exe", "DotNetZip.dll", "VTemplate.dll", "upgrade.xml" })
            {
                File.Copy(Path.Combine(from, file), Path.Combine(dir, file));
            }
            var config = XDocument.Load(Path.Combine(from, "ConfigGen.exe.config"));
            // Single throws unless exactly one add element carries the key. The bool is written as
            // True or False.
            config.Descendants("add").Single(a => (string)a.Attribute("key") == "checkInitDirectory").SetAttributeValue("value", "false");
            config.Descendants("add").Single(a => (string)a.Attribute("key") == "configGenAutoUpdate").SetAttributeValue("value", autoUpdate.ToString());
            config.Save(Path.Combine(dir, "ConfigGen.exe.config"));
            var upgrade = XDocument.Load(Path.Combine(dir, "upgrade.xml"));
            // A null address is written as an empty element.
            upgrade.Descendants("UpdateSiteUrl").Single().Value = updateSiteUrl ?? "";
            upgrade.Save(Path.Combine(dir, "upgrade.xml"));
            return dir;
        }

        /// <summary>Starts ConfigGen.exe of the given folder under Mono, as the program starts for real.</summary>
        public static Process StartExe(string folder, string args, string autoUpdateVariable = null)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "ConfigGen.exe") + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // Always set, to empty when none is given, so the child never inherits the test
            // process's own value.
            info.EnvironmentVariables["ConfigGenAutoUpdate"] = autoUpdateVariable ?? "";
            return Process.Start(info);
        }

        public static int RunExe(string folder, out string output, string args, string autoUpdateVariable = null)
        {
            using (var p = StartExe(folder, args, autoUpdateVariable))
            {
                // All of standard output comes before all of standard error, whatever order they
                // were written in.
                output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
