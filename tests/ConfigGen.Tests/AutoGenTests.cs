/*
 * Drives the AutoGenerator tab end to end. Fake published copies of site "demo" are read back per
 * environment, and chosen attributes are named as keys. Templates and ConfigProfile.xml are then
 * written into a project, and the -g command must rebuild each environment's files from them. A
 * second test checks the refusals for a blank or unknown site and for empty or duplicate key
 * names.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BeldaDor.Tools.ConfigGen.Core;
using BeldaDor.Tools.ConfigGen.UI;
using Xunit;

namespace ConfigGen.Tests
{
    public class AutoGenTests
    {
        const string Servers = "/tmp/cgtest/servers";

        /// <summary>Site "demo" on a dev and a prd server, each with \web.config and \admin\web.config of its own values.</summary>
        static void PublishSite()
        {
            // Each environment's copy sits in a folder named by the IP that the Settings entry
            // below gives it. Settings.Instance is shared state, and both tests here reset it by
            // calling this method.
            foreach (var env in new[] { "dev", "prd" })
            {
                var site = Path.Combine(Servers, env == "dev" ? "10.0.0.1" : "10.0.0.2", "demo");
                Directory.CreateDirectory(Path.Combine(site, "admin"));
                File.WriteAllText(Path.Combine(site, "web.config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<configuration><database server=\"" + env + "-db\" catalog=\"" + env + "-cat\" /></configuration>");
                File.WriteAllText(Path.Combine(site, "admin", "web.config"), "<configuration><mail host=\"" + env + "-mail\" /></configuration>");
            }
            Settings.Instance.Environments = new List<ConfigEnv>
            {
                new ConfigEnv { Name = "dev", Target = "dev", IP = "10.0.0.1" },
                new ConfigEnv { Name = "prd", Target = "prd", IP = "10.0.0.2" }
            };
        }

        /// <summary>Ticks the attribute and answers the naming dialog with each name in turn; returns the refusals.</summary>
        static List<string> Tick(Control tab, string attribute, params string[] names)
        {
            // Single requires exactly one tree node keyed by the attribute name, searched through
            // all levels. The returned list holds the text of each message box the naming shows.
            var node = Ui.Find<TreeView>(tab, "tvXml").Nodes.Find(attribute, true).Single();
            return Ui.Do(() => node.Checked = true, form =>
            {
                foreach (var name in names)
                {
                    Ui.Find<TextBox>(form, "tbValue").Text = name;
                    Ui.Find<Button>(form, "btnOK").PerformClick();
                    Application.DoEvents();
                }
                // If every name was refused, the dialog is still open, so Cancel closes it and Do
                // can return.
                if (form.Visible) Ui.Find<Button>(form, "btnCancel").PerformClick();
            });
        }

        static void Select(Control tab, string file)
        {
            Ui.Find<ListView>(tab, "lvConfigFile").Items.Cast<ListViewItem>().Single(i => i.Text == file).Checked = true;
            Application.DoEvents();
        }

        [Fact]
        public void SiteConfigsBecomeTemplatesAndAProfileThatGiveTheOriginalsBack()
        {
            PublishSite();
            var project = Fixtures.NewFolder();
            var nav = Ui.Open();
            var tab = Ui.Tab(nav, "AutoGenerator");
            Ui.Find<TextBox>(tab, "tbSiteName").Text = "demo";
            Assert.Empty(Ui.Click(Ui.Find<Button>(tab, "btnGetConfig")));
            // Files are listed by their path under the site folder with a leading backslash, root
            // file first.
            Assert.Equal(new[] { "\\web.config", "\\admin\\web.config" }, Ui.Find<ListView>(tab, "lvConfigFile").Items.Cast<ListViewItem>().Select(i => i.Text));

            Select(tab, "\\web.config");
            Assert.Empty(Tick(tab, "server", "Db"));
            Select(tab, "\\admin\\web.config");
            Assert.Empty(Tick(tab, "host", "Mail"));
            Assert.Equal("Mail", Ui.Find<DataGridView>(tab, "dgKey").Rows[0].Cells[0].Value);

            Ui.Find<TextBox>(tab, "tbxProPath").Text = project + "\\";
            var shown = new List<string>();
            // Generating templates opens one dialog per file, each accepted with OK, and then
            // shows one success message.
            Assert.Equal(new[] { "Template文件生成成功！" }, Ui.Click(Ui.Find<Button>(tab, "btnTemplate"), form =>
            {
                shown.Add(form.Text);
                Ui.Find<Button>(form, "btnOK").PerformClick();
            }));
            Assert.Equal(2, shown.Count);
            Assert.Contains("{$:web_Db}", File.ReadAllText(Path.Combine(project, "web.config.tpl")));
            // The key prefix is web_ for the admin file too, the same as for the root file.
            Assert.Contains("{$:web_Mail}", File.ReadAllText(Path.Combine(project, "admin", "web.config.tpl")));

            Assert.Equal(new[] { "ConfigProfile.xml 文件生成成功！" }, Ui.Click(Ui.Find<Button>(tab, "btnProfile")));
            string viewed = null;
            Ui.Click(Ui.Find<Button>(tab, "btnConfigView"), form => { viewed = Ui.Find<Label>(form, "lblIP").Text; form.Close(); });
            // The viewer reports the last selected file as read from the dev server's IP.
            Assert.Equal("\\admin\\web.config from 10.0.0.1", viewed);
            nav.Close();

            string output;
            Assert.Equal(0, Fixtures.Run(out output, "-g", project));
            foreach (var env in new[] { "dev", "prd" })
            {
                var web = XDocument.Load(Path.Combine(project, "__ConfigTemp", env, "web.config"));
                Assert.Equal(env + "-db", (string)web.Root.Element("database").Attribute("server"));
                // catalog was never ticked, so the templates keep its literal text. The expected
                // value prd-cat in both outputs shows that this text came from the prd copy.
                Assert.Equal("prd-cat", (string)web.Root.Element("database").Attribute("catalog"));
                var admin = XDocument.Load(Path.Combine(project, "__ConfigTemp", env, "admin", "web.config"));
                Assert.Equal(env + "-mail", (string)admin.Root.Element("mail").Attribute("host"));
            }
        }

        [Fact]
        public void AutoGenRefusesMissingSitesAndBadNames()
        {
            PublishSite();
            var nav = Ui.Open();
            var tab = Ui.Tab(nav, "AutoGenerator");
            var get = Ui.Find<Button>(tab, "btnGetConfig");
            Ui.Find<TextBox>(tab, "tbSiteName").Text = "";
            Assert.Equal(new[] { "请输入站点名称!" }, Ui.Click(get));
            Ui.Find<TextBox>(tab, "tbSiteName").Text = "nosuchsite";
            Assert.Equal(new[] { "该站点没有Config文件，请确认！" }, Ui.Click(get));

            Ui.Find<TextBox>(tab, "tbSiteName").Text = "demo";
            Ui.Click(get);
            Select(tab, "\\web.config");
            Assert.Empty(Tick(tab, "server", "Db"));
            // The empty name is refused first, then Db, which the server attribute already took.
            // After both refusals, Tick cancels the dialog.
            Assert.Equal(new[] { "值不能为空！", "Db已经存在！" }, Tick(tab, "catalog", "", "Db"));
            Assert.False(Ui.Find<TreeView>(tab, "tvXml").Nodes.Find("catalog", true).Single().Checked);
            // Neither refusal added a key or left catalog ticked, so the grid still holds only
            // Db's row.
            Assert.Equal(1, Ui.Find<DataGridView>(tab, "dgKey").Rows.Count);
            nav.Close();
        }
    }
}
