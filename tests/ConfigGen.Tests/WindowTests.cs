/*
 * Drives the Windows Forms navigator through the Ui helpers and checks the process started by
 * Fixtures.StartExe. State is shared through the Settings.Instance singleton, and closing the
 * window writes that singleton to the settings file that the private LoadSettings reads back.
 * Tests set Settings values before clicking or opening a tab, so their outcome depends on that
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using BeldaDor.Tools.ConfigGen.Core;
using BeldaDor.Tools.ConfigGen.UI;
using Xunit;

namespace ConfigGen.Tests
{
    public class WindowTests
    {
        [Fact]
        public void WindowOpensOnProjectSettingAndEveryTabBuildsItsControl()
        {
            var nav = Ui.Open();
            var tabs = Ui.Find<TabControl>(nav, "tabFunc");
            // The tab selected when the window opens must hold a ProjectSetting control as its
            // first child.
            Assert.Equal("ProjectSetting", tabs.SelectedTab.Controls[0].GetType().Name);
            foreach (TabPage page in tabs.TabPages)
            {
                // Each page's Tag names the type of control that Ui.Tab returns for it.
                Assert.Equal((string)page.Tag, Ui.Tab(nav, (string)page.Tag).GetType().Name);
            }
            nav.Close();
        }

        [Fact]
        public void ProgramWithoutArgumentsKeepsItsWindowOpen()
        {
            using (var p = Fixtures.StartExe(Fixtures.Install(false, null), ""))
            {
                // A window-only start must still be running after 4 seconds. If it has exited, its
                // stdout and stderr become the failure message.
                Assert.False(p.WaitForExit(4000), p.HasExited ? p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd() : "");
                p.Kill();
            }
        }

        [Fact]
        public void ProjectSettingAddsThePreBuildCommandOnlyToAChosenProject()
        {
            var nav = Ui.Open();
            var tab = Ui.Tab(nav, "ProjectSetting");
            Ui.Find<TextBox>(tab, "tbxProjectFile").Text = "";
            // An empty project path gives a single prompt to choose a project file first, before
            // the csproj is touched.
            Assert.Equal(new[] { "请先选择项目文件！" }, Ui.Click(Ui.Find<Button>(tab, "btnAddCommand")));

            var dir = Fixtures.NewFolder();
            var file = Path.Combine(dir, "Site.csproj");
            File.WriteAllText(file, "<Project />");
            Ui.Find<TextBox>(tab, "tbxProjectFile").Text = file;
            var messages = Ui.Click(Ui.Find<Button>(tab, "btnAddCommand"));
            Assert.Contains("ConfigGen.exe", Assert.Single(messages));
            // The added PreBuildEvent passes the project folder via "-ge". The chosen file's
            // folder also becomes Settings.ProjectFolder.
            Assert.Contains("-ge \"$(ProjectDir)\"", XDocument.Load(file).Descendants("PreBuildEvent").Single().Value);
            Assert.Equal(dir, Settings.Instance.ProjectFolder);
            nav.Close();
        }

        [Fact]
        public void ProfileOffersTheListsAndKeepsEnvironmentsInTheSettingsFile()
        {
            var nav = Ui.Open();
            var tab = Ui.Tab(nav, "Profile");
            var grid = Ui.Find<DataGridView>(tab, "dgvEnvs");
            // The Target and IISVersion dropdowns are bound directly to the Consts lists.
            Assert.Equal(Consts.Targets, ((DataGridViewComboBoxColumn)grid.Columns["Target"]).DataSource);
            Assert.Equal(Consts.IISVersions, ((DataGridViewComboBoxColumn)grid.Columns["IISVersion"]).DataSource);
            Ui.Find<TextBox>(tab, "tbxProfilePath").Text = "/tmp/ConfigProfile.xml";
            grid.Rows.Clear();
            foreach (var env in new[] { new[] { "dev", "dev", "10.0.0.1" }, new[] { "prd", "prd", "10.0.0.2" } })
            {
                var row = grid.Rows[grid.Rows.Add()];
                row.Cells["EnvName"].Value = env[0];
                row.Cells["Target"].Value = env[1];
                row.Cells["IP"].Value = env[2];
            }
            nav.Close();

            // The next start loads settings.xml afresh.
            var load = typeof(Settings).GetMethod("LoadSettings", BindingFlags.NonPublic | BindingFlags.Static);
            // LoadSettings is private and static, so it is called through reflection.
            var loaded = (Settings)load.Invoke(null, null);
            Assert.Equal("/tmp/ConfigProfile.xml", loaded.ProfilePath);
            Assert.Equal(new[] { "dev", "prd" }, loaded.Environments.Select(e => e.Name));
            Assert.Equal("10.0.0.2", loaded.Environments[1].IP);

            // Opening the tab on saved environments keeps every one, in order, with its fields.
            Func<ConfigEnv, string> fields = e => string.Join("|", e.Name, e.Target, e.DataCenter, e.IISVersion, e.DotNetVersion, e.IP);
            foreach (var count in new[] { 1, 3 })
            {
                Settings.Instance.Environments = new[] { "prd", "dev", "uat" }.Take(count).Select((name, i) => new ConfigEnv
                {
                    Name = name, Target = name, DataCenter = "SH", IISVersion = "7.5", DotNetVersion = "4.0", IP = "10.0.0." + (i + 1)
                }).ToList();
                var saved = Settings.Instance.Environments.Select(fields).ToList();
                nav = Ui.Open();
                // Opening the tab fills the grid from Settings, and closing the window writes the
                // grid back. Saved must therefore match loaded.
                Ui.Tab(nav, "Profile");
                nav.Close();
                loaded = (Settings)load.Invoke(null, null);
                Assert.Equal(saved, loaded.Environments.Select(fields));
            }
        }

        [Fact]
        public void ConfigTabGeneratesAndListsEveryFile()
        {
            var nav = Ui.Open();
            var tab = Ui.Tab(nav, "Config");
            Settings.Instance.ProjectFolder = null;
            // With no project folder set, generating gives exactly one message.
            Assert.Single(Ui.Click(Ui.Find<Button>(tab, "btnGenerate")));

            Settings.Instance.ProjectFolder = Fixtures.NewProject();
            Settings.Instance.ProfilePath = null;
            // A null ProfilePath must still generate without any message.
            Assert.Empty(Ui.Click(Ui.Find<Button>(tab, "btnGenerate")));
            var listed = Ui.Find<ListBox>(tab, "lbFiles").Items.Cast<string>().ToList();
            // The new project yields four files, and each listed path exists on disk.
            Assert.Equal(4, listed.Count);
            Assert.All(listed, f => Assert.True(File.Exists(f)));
            Assert.Contains(Path.Combine(Settings.Instance.ProjectFolder, "__ConfigTemp", "prd", "admin", "web.config"), listed);
            nav.Close();
        }

        [Fact]
        public void TemplateTabListsShowsAndSavesTheProjectsTemplates()
        {
            var nav = Ui.Open();
            // The folder is set before the tab is opened, so the template list is built from this
            // project. It holds two templates.
            Settings.Instance.ProjectFolder = Fixtures.NewProject();
            var tab = Ui.Tab(nav, "Template");
            var list = Ui.Find<ListBox>(tab, "lbTemplates");
            Assert.Equal(2, list.Items.Count);
            var file = Path.Combine(Settings.Instance.ProjectFolder, "web.config.tpl");
            list.SelectedItem = file;
            var content = Ui.Find<TextBox>(tab, "tbxContent");
            Assert.Equal(File.ReadAllText(file), content.Text);
            content.Text = "<configuration />";
            // Save writes the text box's content back to the selected template file.
            Ui.Click(Ui.Find<Button>(tab, "btnSave"));
            Assert.Equal("<configuration />", File.ReadAllText(file));
            nav.Close();
        }
    }
}
