/*
 * Tests the update path end to end, against a package site served by UpdateSite and an install
 * made by Fixtures. Updates are run through the console switch "-u", through automatic upgrade
 * before a "-g" command, and through the Utilities tab. Each check reads the Version element of
 * upgrade.xml in the install folder, plus a file that a Core package unpacks into core. UpdateSite
 * is disposed at the end of each test, and the UI test puts back the upgrade.xml it rewrites.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace ConfigGen.Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// Reads the Version element under the root of the given folder's upgrade.xml, so every
        /// test checks the version that the updater wrote to disk.
        /// </summary>
        static string InstalledVersion(string dir)
        {
            return XDocument.Load(Path.Combine(dir, "upgrade.xml")).Root.Element("Version").Value;
        }

        [Fact]
        public void UpdateCommandUnpacksCoreAndRewritesUpgradeXml()
        {
            using (var site = new UpdateSite())
            {
                site.Publish("9.0", "Core");
                var dir = Fixtures.Install(false, null);
                string output;
                Assert.Equal(0, Fixtures.RunExe(dir, out output, "-u " + site.Url));
                Assert.Contains("更新成功!", output);
                // The Core package carries its own version as the text of this file, so "9.0" here
                // proves the archive was unpacked into core.
                Assert.Equal("9.0", File.ReadAllText(Path.Combine(dir, "core", "说明.txt")));
                Assert.Equal("9.0", InstalledVersion(dir));
            }
        }

        [Fact]
        public void ConfigUpdateOnlyRewritesUpgradeXmlAndNoSiteMeansLatest()
        {
            using (var site = new UpdateSite())
            {
                // A Config package changes only the version record: upgrade.xml becomes 9.0, but
                // no file appears under core.
                site.Publish("9.0", "Config");
                var dir = Fixtures.Install(false, null);
                string output;
                Assert.Equal(0, Fixtures.RunExe(dir, out output, "-u " + site.Url));
                Assert.Equal("9.0", InstalledVersion(dir));
                Assert.False(File.Exists(Path.Combine(dir, "core", "说明.txt")));

                // With no URL and 9.0 already installed, the exit code is 0 and the output says
                // the current version is already the latest.
                Assert.Equal(0, Fixtures.RunExe(dir, out output, "-u"));
                Assert.Contains("当前版本已经是最新版本!", output);
            }
        }

        [Fact]
        public void StartUpdatesToANewerVersionThenRunsTheCommand()
        {
            using (var site = new UpdateSite())
            {
                site.Publish("9.0", "Core");
                var dir = Fixtures.Install(true, site.Url);
                var project = Fixtures.NewProject();
                string output;
                // The environment variable overrides the setting.
                Assert.Equal(0, Fixtures.RunExe(dir, out output, "-g " + project, "false"));
                Assert.Contains("配置文件生成完毕!", output);
                // The first run generated the config, and upgrade.xml still holds 1.0.0, so no
                // upgrade happened.
                Assert.Equal("1.0.0", InstalledVersion(dir));

                // Without the override, the 9.0 on the site triggers the upgrade. The exit code is
                // 1 and the "-g" command is skipped.
                Assert.Equal(1, Fixtures.RunExe(dir, out output, "-g " + project));
                Assert.Contains("ConfigGen自动升级成功!", output);
                Assert.DoesNotContain("配置文件生成完毕!", output);

                // The install is now 9.0, so this third run generates the config normally.
                Assert.Equal(0, Fixtures.RunExe(dir, out output, "-g " + project));
                Assert.Contains("配置文件生成完毕!", output);
            }
        }

        [Fact]
        public void UtilitiesTabShowsTheVersionAndUpdates()
        {
            // Clicking update rewrites the test folder's upgrade.xml, so its text is saved here
            // and written back in finally.
            var upgradeXml = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "upgrade.xml");
            var shipped = File.ReadAllText(upgradeXml);
            var nav = Ui.Open();
            try
            {
                using (var site = new UpdateSite())
                {
                    var tab = Ui.Tab(nav, "Utilities");
                    Assert.Contains(InstalledVersion(System.AppDomain.CurrentDomain.BaseDirectory), Ui.Find<Label>(tab, "lblVersion").Text);
                    var button = Ui.Find<Button>(tab, "btnUpdate");
                    // Ui.Click returns the messages the click raised. At the default URL, the only
                    // message says the version is already the latest.
                    Assert.Equal(new[] { "当前版本已经是最新版本!" }, Ui.Click(button));

                    site.Publish("9.0", "Core", withZip: false);
                    Ui.Find<TextBox>(tab, "tbxUrl").Text = site.Url;
                    // With no zip published, the single message names the site URL.
                    Assert.Contains(site.Url, Assert.Single(Ui.Click(button)));

                    site.Publish("9.0", "Core");
                    Assert.Equal(new[] { "更新成功!" }, Ui.Click(button));
                    Assert.Contains("9.0", Ui.Find<Label>(tab, "lblVersion").Text);
                }
            }
            finally
            {
                nav.Close();
                File.WriteAllText(upgradeXml, shipped);
            }
        }
    }
}
