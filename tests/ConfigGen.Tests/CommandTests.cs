/*
 * Runs the command-line verbs in process against fresh sample projects. This covers -g and -ge
 * generation per environment and -p editing of a project file. With the real executable under
 * Mono, it also checks that the program stops when it is not in its install folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ConfigGen.Tests
{
    public class CommandTests
    {
        [Fact]
        public void GenerateWritesEveryEnvironmentWithItsValues()
        {
            var dir = Fixtures.NewProject();
            string output;
            Assert.Equal(0, Fixtures.Run(out output, "-g", dir));
            Assert.Contains("配置文件生成完毕!", output);
            var dev = XDocument.Load(Path.Combine(dir, "__ConfigTemp", "dev", "web.config"));
            // The profile stores a&amp;b&quot;c. Parsing the output back gives a&b"c only if the
            // generated attribute was escaped again.
            Assert.Equal("a&b\"c", (string)dev.Root.Element("db").Attribute("value"));
            var prd = XDocument.Load(Path.Combine(dir, "__ConfigTemp", "prd", "admin", "web.config"));
            Assert.Equal("prd-db", (string)prd.Root.Element("x").Attribute("v"));
        }

        [Fact]
        public void GenerateRefusesMissingFolderAndArguments()
        {
            string output;
            Assert.Equal(-1, Fixtures.Run(out output, "-g", "/no/such/folder"));
            Assert.Contains("ConfigGen : error G100", output);
            Assert.Equal(-1, Fixtures.Run(out output, "-g"));
            Assert.Contains("Usage1", output);
        }

        [Fact]
        public void GenerateAndCopyPutsTheEnvironmentsFilesIntoTheProject()
        {
            var dir = Fixtures.NewProject();
            string output;
            // -ge also puts prd's output into the project itself. admin/web.config already existed
            // as an empty configuration, so it must be overwritten.
            Assert.Equal(0, Fixtures.Run(out output, "-ge", dir, "prd"));
            Assert.Contains("prd-db", File.ReadAllText(Path.Combine(dir, "web.config")));
            Assert.Contains("prd-db", File.ReadAllText(Path.Combine(dir, "admin", "web.config")));

            Assert.Equal(-1, Fixtures.Run(out output, "-ge", dir, "uat"));
            Assert.Contains("ConfigGen : error G100", output);
            Assert.Contains("uat", output);
        }

        [Fact]
        public void SetProjectAddsThePreBuildEventOnceAndKeepsTheOldOne()
        {
            var file = Path.Combine(Fixtures.NewFolder(), "Site.csproj");
            File.WriteAllText(file, "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><PropertyGroup><PreBuildEvent>echo old</PreBuildEvent></PropertyGroup></Project>");
            // The file is made read-only before both runs, and each run must still return 0.
            File.SetAttributes(file, FileAttributes.ReadOnly);
            string output;
            Assert.Equal(0, Fixtures.Run(out output, "-p", file));
            Assert.Equal(0, Fixtures.Run(out output, "-p", file));
            var events = XDocument.Load(file).Descendants().Where(e => e.Name.LocalName == "PreBuildEvent").ToList();
            Assert.Single(events);
            Assert.Contains("echo old", events[0].Value);
            // After two runs, exactly one line calls ConfigGen.exe -ge on $(ProjectDir), so the
            // second run added nothing.
            Assert.Single(events[0].Value.Split('\n'), l => l.Contains("ConfigGen.exe\" -ge \"$(ProjectDir)\""));

            Assert.Equal(-1, Fixtures.Run(out output, "-p", file + ".missing"));
            Assert.Contains("设置项目失败", output);
        }

        [Fact]
        public void StartOutsideTheInstallFolderStops()
        {
            var dir = Fixtures.NewProject();
            string output;
            // The test output folder's config keeps the install check that Fixtures.Install turns
            // off, so the program stops before generating anything.
            Assert.NotEqual(0, Fixtures.RunExe(AppDomain.CurrentDomain.BaseDirectory, out output, "-g " + dir));
            Assert.Contains("程序没有正确安装", output);
            Assert.False(Directory.Exists(Path.Combine(dir, "__ConfigTemp")));
        }
    }
}
