/*
 * Lets a user mark XML attributes in a site's config files as named settings, then writes a .tpl
 * template for each file and one ConfigProfile.xml with each environment's values for those
 * settings. Entering a site name loads every config file through ConfigGet into resultList.
 * Selecting a file builds an owner-drawn tree of its "prd" copy. Checking an attribute leaf asks
 * for a name through KeyNameForm and stores attribute path to name in that file's dictionary in
 * configsAffected. The template button turns each checked, visited file into template text through
 * ConfigParse, saves it once FormShown is accepted, and records the file in configDic. The profile
 * button needs configDic to be non-empty, so templates must come first; it reads each
 * environment's copy of those files by the same attribute paths and renders the values through a
 * VTemplate document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BeldaDor.Tools.ConfigGen.Core;
using System.Xml.XPath;
using System.Xml.Linq;
using System.IO;
using VTemplate.Engine;

namespace BeldaDor.Tools.ConfigGen.UI.Controls
{
    /// <summary>
    /// Keeps the loaded site, the selections for each file and the last template run in fields, so
    /// each handler works on state left by earlier clicks rather than on arguments.
    /// </summary>
    public class AutoGenerator : UserControl
    {
        /// <summary>
        /// 站点信息
        /// </summary>
        AllConfigResult resultList;

        /// <summary>
        /// 一个站点可能存在多个配置文件有差异配置
        /// </summary>
        Dictionary<string, ConfigSettings> configsAffected = new Dictionary<string, ConfigSettings>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// Pairs a file's production config with the selections made for it. ConfigFile is set only
        /// once a "prd" copy is found, and entries whose ConfigFile is still null are skipped by
        /// btnTemplate_Click.
        /// </summary>
        class ConfigSettings
        {
            public ConfigFileResult ConfigFile { get; set; }

            /// <summary>
            /// Keys are attribute paths from GetXPath and values are the names typed in the naming
            /// dialog. The same instance is reached through configItems and configDic, so an edit
            /// made through one is seen by the others.
            /// </summary>
            public Dictionary<string, string> ConfigItems { get; set; }
        }

        //ConfigItems
        Dictionary<string, string> configItems;

        /// <summary>
        /// Filled by btnTemplate_Click with the lower-cased virtual path and selections of each
        /// accepted file, and cleared at the start of each such run; btnProfile_Click reads only
        /// the files listed here.
        /// </summary>
        readonly Dictionary<string, Dictionary<string, string>> configDic = new Dictionary<string, Dictionary<string, string>>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Root element of the file last loaded into the tree, replaced on each load.
        /// </summary>
        XElement xmlInfo;

        public AutoGenerator()
        {
            InitializeComponent();
        }

        void AutoGenerator_Load(object sender, EventArgs e)
        {
        }

        private void lvConfigFile_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Selecting the ticked item raises lvConfigFile_SelectedIndexChanged, so ticking a
            // file also loads its tree; with MultiSelect off, any earlier selection is dropped.
            e.Item.Selected = true;
        }

        /// <summary>
        /// Gets the config.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnGetConfig_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbSiteName.Text))
            {
                MessageBox.Show("请输入站点名称!");
                return;
            }
            // Cleared before the lookup so that a failed or empty lookup leaves no files from an
            // earlier site listed.
            lvConfigFile.Items.Clear();
            try
            {
                ConfigGet configGet = new ConfigGet();
                resultList = configGet.getConfigsByAppName(tbSiteName.Text);
                if (resultList == null)
                {
                    MessageBox.Show("该站点没有Config文件，请确认！");
                }
                else
                {
                    // The sort key is text: the part count followed by the path. For example
                    // "\web.config" splits into two parts and gives "2\web.config", while
                    // "\sub\web.config" gives "3\sub\web.config", so the shallower file is listed
                    // first.
                    foreach (var file in resultList.ConfigNameList.OrderBy(r => r.Split('\\').Length + r))
                    {
                        lvConfigFile.Items.Add(file);//把Config文件路径添加到listView中
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("获取Config文件出错，如下所示：" + ex.Message);
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the lvConfigFile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void lvConfigFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            tvXml.Nodes.Clear();
            // An empty selection leaves the tree blank, because it was cleared just above.
            if (lvConfigFile.SelectedItems.Count <= 0)
            {
                return;
            }

            InitialTreeNode(lvConfigFile.SelectedItems[0].Text);
        }

        /// <summary>
        /// Initials the tree node.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        void InitialTreeNode(string fileName)
        {
            ConfigSettings settings;
            // The settings for a file are looked up or created here, so selections survive
            // switching between files. The lookup ignores case.
            if (configsAffected.ContainsKey(fileName))
            {
                settings = configsAffected[fileName];
            }
            else
            {
                settings = new ConfigSettings()
                {
                    ConfigItems = new Dictionary<string, string>()
                };

                configsAffected.Add(fileName, settings);
            }

            // From here on configItems is the current file's selections, read by ParseXElement and
            // changed by keyname_KeyNameSetted.
            configItems = settings.ConfigItems;

            // Mono's grid maps its column to the list's Name only when its own DataSource is set,
            // and fails when the list changes under it, so it lets go while the list is replaced.
            dgKey.DataSource = null;
            bindingSourceKeyValue.DataSource = null;
            // Each selection becomes a row whose Name is the chosen name, the property the grid's
            // only column is bound to.
            bindingSourceKeyValue.DataSource = configItems.Select(a => new { Name = a.Value, Value = "$" + a.Value }).ToList();
            dgKey.DataSource = bindingSourceKeyValue;

            // Only the "prd" copy is shown and templated. If there is none, the tree stays empty
            // and ConfigFile keeps its earlier value (null for a new entry), so the template
            // button skips the file.
            ConfigFileResult config = this.resultList.GetConfigByFileNameAndEnvName(fileName, "prd");
            if (config == null)
            {
                MessageBox.Show("获取不到生产环境" + fileName + "文件！");
                return;
            }

            settings.ConfigFile = config;

            InitialByConfig(config);
        }

        private void InitialByConfig(ConfigFileResult config)
        {
            tvXml.Nodes.Clear();
            // The root is labelled with the virtual path and has no Tag, so treeView_DrawNode
            // gives it the expander box once it has a child.
            var rootNode = new TreeNode(config.VirtualDir);
            rootNode.Expand();//展开根节点

            // An empty file gives just the root node; any other content must parse as XML, or
            // XDocument.Parse throws out of this handler.
            if (config.FileContent != string.Empty)
            {
                xmlInfo = XDocument.Parse(config.FileContent).Root;//配置文件进行序列
                ParseXElement(xmlInfo, rootNode);//将配置文件的信息添加到根节点下
            }
            tvXml.Nodes.Add(rootNode);
        }

        /// <summary>
        /// Adds one node for the element under ptn, recursing into the child elements. The element
        /// node is labelled like an opening tag with its attributes: &lt;add key="a"/&gt; becomes
        /// "&lt;add  key="a" &gt;". Each attribute becomes a checkable leaf labelled "key(a)".
        /// </summary>
        private void ParseXElement(XElement element, TreeNode ptn)
        {
            var tn = new TreeNode();
            //遍历该节点的所有属性
            string text = "<" + element.Name.LocalName + " ";
            foreach (var a in element.Attributes())
            {
                // The default namespace declaration gets no leaf and is left out of the label.
                if (!a.Name.LocalName.Equals("xmlns", StringComparison.CurrentCultureIgnoreCase))//如果不是命名空间
                {
                    var xpath = a.GetXPath();
                    TreeNode treenode = new TreeNode();
                    treenode.Text = string.Format("{0}({1})", a.Name.LocalName, a.Value);
                    treenode.Name = a.Name.LocalName;
                    // A non-null Tag marks a leaf as an attribute; tvXml_AfterCheck,
                    // keyname_KeyNameSetted and treeView_DrawNode all tell leaves from elements
                    // this way.
                    treenode.Tag = xpath;
                    // The attribute's value, which keyname_KeyNameSetted also puts back into the
                    // dialog when it rejects an entry.
                    treenode.ToolTipText = a.Value;
                    // Reopening a file shows its earlier selections as ticked.
                    if (configItems.ContainsKey(xpath))
                    {
                        treenode.Checked = true;
                    }
                    text += " " + a.Name.LocalName + "=\"" + a.Value + "\" ";
                    tn.Nodes.Add(treenode);
                }
            }
            text += ">";
            tn.Text = text;
            //遍历该节点的所有子节点
            foreach (var child in element.Elements())
            {
                ParseXElement(child, tn);
            }
            //将父节点添加到TreeView，展示出来
            if (ptn != null)
            {
                ptn.Nodes.Add(tn);
            }
            // Elements with children start expanded, so the whole file is visible on load.
            if (element.HasElements)//如果含有子节点，则展开该节点
            {
                tn.Expand();
            }
        }

        /// <summary>
        /// Draws dotted connector lines for every node, and fully draws element nodes that have
        /// children, with a plus/minus box. All other nodes are left to default drawing. barX
        /// starts 3 pixels left of the node text.
        /// </summary>
        private void treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            Pen p = new Pen(Color.Gray, 1);
            Pen p2 = new Pen(Color.Gray, 1);
            TreeNode tn = e.Node;
            var barX = tn.Bounds.X - 3;
            p2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            e.Graphics.DrawLine(p2, barX, tn.Bounds.Top + tn.Bounds.Height / 2 + 1, barX - 10, tn.Bounds.Top + tn.Bounds.Height / 2 + 1);

            // The vertical connector at barX-9 covers only the lower half for the first root node,
            // only the upper half for the last visible node, and the full height otherwise.
            if (tn.NextVisibleNode != null)
            {
                if (tn.TreeView.Nodes[0] == tn)
                    e.Graphics.DrawLine(p2, barX - 9, tn.Bounds.Bottom, barX - 9, tn.Bounds.Bottom - tn.Bounds.Height / 2 - 1);
                else
                {
                    e.Graphics.DrawLine(p2, barX - 9, tn.Bounds.Top, barX - 9, tn.Bounds.Bottom);
                }
            }
            else
            {
                e.Graphics.DrawLine(p2, barX - 9, tn.Bounds.Top, barX - 9, tn.Bounds.Top + tn.Bounds.Height / 2 + 2);
            }

            int nodelevel = tn.Level;
            var currentNode = new TreeNode();
            if (nodelevel != 0)
            {
                currentNode = tn.Parent;//先移位到已知的当前节点的父节点
                while (nodelevel > 0)
                {
                    if (currentNode.NextNode != null)
                    {
                        // Because tn.Bounds.X - barX is 3, the x offset is the ancestor's X minus
                        // 12. That is the column where the ancestor drew its own connector, so the
                        // line links it to its next sibling.
                        e.Graphics.DrawLine(p2,
                                                currentNode.Bounds.X - (tn.Bounds.X - barX + 9),
                                                    currentNode.Bounds.Bottom,
                                                        currentNode.Bounds.X - (tn.Bounds.X - barX + 9),
                                                            currentNode.NextNode.Bounds.Top);
                    }
                    currentNode = currentNode.Parent;
                    nodelevel--;
                }
            }

            // barX is now tn.Bounds.X - 12, the connector column that the expander box is placed
            // against.
            barX -= 9;

            // Element nodes have no Tag. Only those with children are drawn here, the root
            // included; childless elements and attribute leaves use default drawing.
            if (e.Node.Tag == null && e.Node.Nodes.Count > 0)
            {
                Color backColor = e.Node.BackColor;
                Color foreColor = e.Node.ForeColor;
                if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
                {
                    backColor = SystemColors.Highlight;
                    foreColor = SystemColors.HighlightText;
                }
                else if ((e.State & TreeNodeStates.Hot) == TreeNodeStates.Hot)
                {
                    backColor = SystemColors.HotTrack;
                    foreColor = SystemColors.HighlightText;
                }
                using (SolidBrush bgbrush = new SolidBrush(backColor))
                {
                    e.Graphics.FillRectangle(bgbrush, e.Node.Bounds);
                }
                TextRenderer.DrawText(e.Graphics, e.Node.Text, tvXml.Font, e.Node.Bounds, foreColor, backColor);

                if ((e.State & TreeNodeStates.Focused) == TreeNodeStates.Focused)
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, e.Node.Bounds, foreColor, backColor);
                }
                // For text starting at X, the 8x8 box spans X-18 to X-10 and sits 4 pixels below
                // the node's top.
                Rectangle rect = new Rectangle(barX - 4 - 2, tn.Bounds.Y + 4, 8, 8);
                using (SolidBrush backBrush = new SolidBrush(tn.TreeView.BackColor))
                {
                    // Filling with the tree's background hides the dotted lines under the box
                    // before its solid border is drawn.
                    e.Graphics.FillRectangle(backBrush, rect.Left, rect.Top, 9, 9);
                }
                p2.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                e.Graphics.DrawRectangle(p2, rect);
                e.Graphics.DrawLine(p, rect.Left + 2, rect.Top + 4, rect.Right - 2, rect.Top + 4);
                // A vertical stroke turns the minus into a plus while the node is collapsed.
                if (!tn.IsExpanded)
                    e.Graphics.DrawLine(p, rect.Left + 4, rect.Top + 2, rect.Left + 4, rect.Top + 6);
                // Setting DrawDefault to false stops the system from drawing over the custom
                // rendering.
                e.DrawDefault = false;
            }
            else
            {
                e.DrawDefault = true;
            }
            p.Dispose();
            p2.Dispose();
        }

        private void lvConfigFile_DoubleClick(object sender, EventArgs e)
        {
            // Needs a loaded site with files and a selected item.
            if (resultList == null || resultList.ConfigFileList.Count == 0 || lvConfigFile.SelectedItems.Count == 0)
            {
                return;
            }
            string selectedFileName = lvConfigFile.SelectedItems[0].Text;

            // Collects the selected file's copies from every environment by matching the
            // lower-cased VirtualDir against the item text as it stands, and shows them in a modal
            // FormConfigShow.
            List<ConfigFileResult> configList = resultList.ConfigFileList.FindAll(i => i.VirtualDir.ToLower() == selectedFileName);
            using (Form frm = new FormConfigShow(configList) { StartPosition = FormStartPosition.CenterScreen })
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Callback from KeyNameForm; it also gets (null, null) when an attribute leaf is unticked.
        /// The naming dialog's text boxes are passed in, and the selection is stored or removed for
        /// the tree's selected node. Returns false after rejecting the entry, with focus back on
        /// the value box.
        /// </summary>
        private bool keyname_KeyNameSetted(TextBox tbName, TextBox tbValue)
        {
            var node = tvXml.SelectedNode;

            // The removal path relies on tvXml_AfterCheck having made the unticked leaf the
            // selected node.
            if (tbName == null || tbValue == null)
            {
                var xPath = node.Tag as string;
                if (configItems.ContainsKey(xPath))
                {
                    configItems.Remove(xPath);
                }
            }
            else if (node.Nodes.Count == 0 && node.Name == tbName.Text && node.Tag != null)//属性节点
            {
                // The typed text is stored as the setting's name, keyed by the attribute path.
                var xPath = node.Tag as string;
                var path = tbValue.Text;
                if (node.Checked)
                {
                    if (tbValue.Text.Length == 0)
                    {
                        MessageBox.Show("值不能为空！");
                        tbValue.Text = node.ToolTipText;
                        tbValue.Focus();
                        return false;
                    }
                    // Names must be unique within a file. A repeated name would also give the same
                    // profile key, and GetProfileData keeps only the first one.
                    if (configItems.ContainsValue(path))
                    {
                        MessageBox.Show(path + "已经存在！");
                        tbValue.Text = node.ToolTipText;
                        tbValue.Focus();
                        return false;
                    }
                    // Stores a new entry, or replaces the name if the path was already stored.
                    if (!configItems.ContainsKey(xPath))
                    {
                        configItems.Add(xPath, path);
                    }
                    else
                    {
                        configItems[xPath] = path;
                    }
                }
                else
                {
                    if (configItems.ContainsKey(xPath))
                    {
                        configItems.Remove(xPath);
                    }
                }

                // Both boxes are emptied only after a leaf matching the name box was handled; if
                // the name does not match, nothing is stored but true is still returned.
                tbName.Text = tbValue.Text = "";
            }

            // Rebinds the grid in the same order as InitialTreeNode, so the name list reflects the
            // change.
            dgKey.DataSource = null;
            bindingSourceKeyValue.DataSource = null;
            bindingSourceKeyValue.DataSource = configItems.Select(a => new { Name = a.Value, Value = "$" + a.Value }).ToList();
            dgKey.DataSource = bindingSourceKeyValue;

            tvXml.Focus();
            return true;
        }

        private void tvXml_AfterCheck(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e.Node;
            // The node is selected first, because keyname_KeyNameSetted reads tvXml.SelectedNode
            // rather than taking the node.
            tvXml.SelectedNode = node;
            if (node.Nodes.Count == 0 && node.Tag != null)//如果是属性
            {
                if (node.Checked)
                {
                    using (var keyNameForm = new KeyNameForm() { Key = node.Name, KeyName = node.Name })
                    {
                        keyNameForm.KeyNameSetted += keyname_KeyNameSetted;
                        if (keyNameForm.ShowDialog(this) != DialogResult.OK)
                        {
                            // Unticking raises AfterCheck again with Checked false, which reaches
                            // the removal branch below and drops any entry that was stored.
                            node.Checked = false;
                        }
                    }
                }
                else
                {
                    // Element nodes never get here, as they carry no Tag.
                    keyname_KeyNameSetted(null, null);
                }
            }
        }

        private void btnConfigView_Click(object sender, EventArgs e)
        {
            // Same lookup as lvConfigFile_DoubleClick: the selected file's copies from every
            // environment, shown modally.
            if (resultList == null || resultList.ConfigFileList.Count == 0 || lvConfigFile.SelectedItems.Count == 0)
            {
                return;
            }
            string selectedFileName = lvConfigFile.SelectedItems[0].Text;

            List<ConfigFileResult> configList = resultList.ConfigFileList.FindAll(i => i.VirtualDir.ToLower() == selectedFileName);
            using (Form frm = new FormConfigShow(configList) { StartPosition = FormStartPosition.CenterScreen })
            {
                frm.ShowDialog();
            }
        }

        //Create config tpl
        private void btnTemplate_Click(object sender, EventArgs e)
        {
            string projcetPath = tbxProPath.Text;
            if (projcetPath == string.Empty)
            {
                MessageBox.Show("请指定项目目录！");
                return;
            }

            if (lvConfigFile.CheckedItems.Count == 0)
            {
                MessageBox.Show("请选择需要生成模板的Config文件！");
                return;
            }

            // Only files accepted in this run count for the next btnProfile_Click.
            configDic.Clear();

            // A warning only; generation continues either way.
            WarnIfMultiVersionsFoundInPrd();

            //获取选择生成模板的文件路径
            var filePaths = from ListViewItem fs in lvConfigFile.CheckedItems
                            select fs.Text;

            bool anychanged = false;
            //模板内容
            foreach (var item in configsAffected)
            {
                if (item.Value == null || item.Value.ConfigFile == null)
                    continue;

                // Of the files opened in this session, only those ticked in the list are
                // templated; filePaths is re-evaluated against the ticked items on each check,
                // ignoring case.
                if (filePaths.Contains(item.Value.ConfigFile.VirtualDir, StringComparer.CurrentCultureIgnoreCase))
                {
                    // tbxProPath ends with a backslash, so the path is built by concatenation: a
                    // project path plus "\web.config" gives the file's place under the project.
                    string path = projcetPath + item.Value.ConfigFile.VirtualDir;
                    // The file name without extension, such as "web", becomes the prefix passed to
                    // CreateTemplateStr; btnProfile_Click derives the same prefix for its keys.
                    string orginalCfgFileNameWithoutExt = Path.GetFileNameWithoutExtension(path);
                    // The original markup, declaration included, is shown next to the template in
                    // FormShown.
                    string originalConfig = GetXmlWithDeclaration(item.Value.ConfigFile.xml.Document);

                    ConfigParse configParse = new ConfigParse(item.Value.ConfigFile.xml);
                    string configInfo = configParse.CreateTemplateStr(item.Value.ConfigItems, orginalCfgFileNameWithoutExt);

                    Form frm = new FormShown(item.Value.ConfigFile, configInfo, originalConfig);
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        anychanged = true;
                        // On OK the form's Tag holds the template text to write, which may differ
                        // from configInfo.
                        SaveTplFile(path, frm.Tag.ToString());

                        // configDic is keyed by the lower-cased virtual path of each file. The first
                        // entry for a path is kept for the rest of this run.
                        if (!configDic.ContainsKey(item.Value.ConfigFile.VirtualDir.ToLower()))
                        {
                            configDic.Add(item.Value.ConfigFile.VirtualDir.ToLower(), item.Value.ConfigItems);
                        }
                    }
                    frm.Dispose();
                }
            }

            // The message appears only if at least one file was saved.
            if (anychanged)
            {
                MessageBox.Show("Template文件生成成功！");
            }
        }

        /// <summary>
        /// Wrap configuration of current node into XML configuration, including the XML declaration part.
        /// </summary>
        /// <param name="xDocument"></param>
        /// <returns></returns>
        private string GetXmlWithDeclaration(XDocument xDocument)
        {
            // XDocument.ToString leaves out the declaration. If reparsing its output finds none,
            // the declaration is put back on its own line before the markup, so the text keeps a
            // line like <?xml version="1.0"?>.
            var configStr = xDocument.ToString();
            if (xDocument.Declaration != null)
            {
                XDocument checkDoc = XDocument.Parse(configStr);
                if (checkDoc.Declaration == null)
                {
                    return xDocument.Declaration + Environment.NewLine + configStr;
                }
            }

            return configStr;
        }

        /// <summary>
        /// 查找生产环境下是否有多个IIS版本或.Net版本共存，如果有则警告用户
        /// </summary>
        private void WarnIfMultiVersionsFoundInPrd()
        {
            if (resultList == null || resultList.ConfigFileList == null)
                return;

            // Builds one "IIS_NET" pair per prd file, lower-cased; two files with different pairs,
            // such as "7.5_4.0" and "8.5_4.0", count as two and raise the warning.
            var lstPrdVersions = resultList.ConfigFileList.Where(f => f.EnvName.Equals("prd", StringComparison.CurrentCultureIgnoreCase))
                           .Select(f => (f.IISVersioin + "_" + f.NetVersion).ToLower()).ToList();

            if (lstPrdVersions.Distinct().Count() > 1)
            {
                MessageBox.Show("生产环境中有多个IIS版本或.Net版本，请注意必要时可使用vt:if语法来区分不同版本，详见Q&A");
            }
        }

        /// <summary>
        /// Saves the TPL file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="content">The content.</param>
        public void SaveTplFile(string filePath, string content)
        {
            // Creates the folder if needed and writes content next to filePath with ".tpl" added,
            // never overwriting an existing file.
            int i = 1;
            string dir = Path.GetDirectoryName(filePath);

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            string tplFilePath = filePath + ".tpl";
            // The suffixes pile up: if "web.config.tpl" exists the next try is "web.config_1.tpl",
            // then "web.config_1_2.tpl".
            while (File.Exists(tplFilePath))
            {
                filePath = filePath + "_" + i.ToString();
                tplFilePath = filePath + ".tpl";
                ++i;
            }

            // Encoding.UTF8 makes File.WriteAllText write a byte order mark.
            File.WriteAllText(tplFilePath, content, Encoding.UTF8);
        }

        /// <summary>
        /// Gets the profile data.
        /// </summary>
        /// <param name="config">The config.</param>
        /// <param name="element">The element.</param>
        /// <param name="keyValue">The key value.</param>
        /// <param name="keyPrefix">The key prefix.</param>
        private void GetProfileData(Dictionary<string, string> config, XElement element, Dictionary<string, string> keyValue, string keyPrefix)
        {
            // Walks the element and every descendant. For each attribute whose path is a selection
            // in config, it adds the attribute's value under "prefix_name".
            if (element != null)
            {
                //遍历该节点的所有属性
                foreach (var a in element.Attributes())
                {
                    // Selections are looked up by the attribute's path, as the tree and the naming
                    // dialog store them.
                    string xpath = a.GetXPath();
                    if (config.ContainsKey(xpath))
                    {
                        try
                        {
                            // For prefix "web" and the name "DbConn" the key is "web_DbConn". If
                            // the key is already taken, Add throws and the exception is swallowed,
                            // so the first value found is kept.
                            keyValue.Add(string.Format("{0}_{1}", keyPrefix, config[xpath]), a.Value);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                //遍历该节点的所有子节点
                foreach (var child in element.Elements())
                {
                    GetProfileData(config, child, keyValue, keyPrefix);
                }
            }
        }

        /// <summary>
        /// Creates the profile.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnProfile_Click(object sender, EventArgs e)
        {
            string projectPath = tbxProPath.Text;
            if (projectPath == string.Empty)
            {
                MessageBox.Show("请指定项目目录！");
                return;
            }

            if (lvConfigFile.CheckedItems.Count == 0)
            {
                MessageBox.Show("请选择Config文件！");
                return;
            }

            // configDic is filled only by btnTemplate_Click, so a profile can be made only after a
            // template run in which at least one file was accepted.
            if (configDic.Count == 0)
            {
                MessageBox.Show("请先生成Template文件！");
                return;
            }

            #region 生成profile参数
            var config = resultList.ConfigFileList;

            List<ProfileSource> envs = new List<ProfileSource>();
            // One ProfileSource is built per environment, holding the merged values of every
            // templated file in that environment.
            foreach (var envname in resultList.EnvList)
            {
                var psource = new ProfileSource() { ConfigEnv = envname };
                Dictionary<string, string> profileDictionry = new Dictionary<string, string>();
                // Matches the environment with ConfigEnv and the file with the lower-cased virtual
                // path used as configDic's key.
                var envcollection = config.FindAll(i => i.ConfigEnv == envname && configDic.ContainsKey(i.VirtualDir.ToLower()));
                foreach (var i in envcollection)
                {
                    string path = projectPath + i.VirtualDir;
                    // The prefix is derived exactly as in btnTemplate_Click, so the keys follow
                    // the same file-name prefix.
                    string prefix = Path.GetFileNameWithoutExtension(path);
                    GetProfileData(configDic[i.VirtualDir.ToLower()], i.xml, profileDictionry, prefix);
                }
                psource.ProfileKeyValue = profileDictionry;
                envs.Add(psource);
            }

            // The profile layout comes from a template file under the application's base
            // directory, which receives the list as "envs".
            var datapath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Core\\NewConfigProfile.xml.tpl");
            TemplateDocument doc = new TemplateDocument(datapath, Encoding.UTF8);
            doc.SetValue("envs", envs);

            StringBuilder sb = new StringBuilder();

            using (StringWriter sw = new StringWriter(sb))
            {
                doc.Render(sw);
                sw.Flush();
            }
            string profileContent = sb.ToString();

            int suffix = 1;
            string profilePath = projectPath + "ConfigProfile.xml";
            string outPutFilename = Path.GetFileNameWithoutExtension(profilePath);
            // Like SaveTplFile, suffixes pile up: "ConfigProfile.xml", then "ConfigProfile_1.xml",
            // then "ConfigProfile_1_2.xml".
            while (File.Exists(profilePath))
            {
                outPutFilename = outPutFilename + "_" + suffix.ToString();
                profilePath = projectPath + outPutFilename + ".xml";
                ++suffix;
            }
            File.WriteAllText(profilePath, profileContent, Encoding.UTF8);
            MessageBox.Show("ConfigProfile.xml 文件生成成功！");
            #endregion
        }

        private void btnProPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The trailing backslash lets file paths and "ConfigProfile.xml" be joined by
                    // plain concatenation; the box itself is disabled, so only this dialog sets
                    // it.
                    tbxProPath.Text = dialog.SelectedPath + "\\";
                }
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which holds bindingSourceKeyValue, before
        /// the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer
        /// <summary>
        /// Builds the layout. It makes tvXml a checkbox tree drawn entirely by treeView_DrawNode,
        /// sets dgKey to show only the Name column through bindingSourceKeyValue, and wires the
        /// list, tree and button handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnConfigView = new System.Windows.Forms.Button();
            this.btnProPath = new System.Windows.Forms.Button();
            this.tbxProPath = new System.Windows.Forms.TextBox();
            this.btnGetConfig = new System.Windows.Forms.Button();
            this.tbSiteName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnProfile = new System.Windows.Forms.Button();
            this.btnTemplate = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.tvXml = new System.Windows.Forms.TreeView();
            this.panel4 = new System.Windows.Forms.Panel();
            this.dgKey = new System.Windows.Forms.DataGridView();
            this.Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSourceKeyValue = new System.Windows.Forms.BindingSource(this.components);
            this.lvConfigFile = new System.Windows.Forms.ListView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceKeyValue)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnConfigView);
            this.panel1.Controls.Add(this.btnProPath);
            this.panel1.Controls.Add(this.tbxProPath);
            this.panel1.Controls.Add(this.btnGetConfig);
            this.panel1.Controls.Add(this.tbSiteName);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(819, 38);
            this.panel1.TabIndex = 0;
            // 
            // btnConfigView
            // 
            this.btnConfigView.Location = new System.Drawing.Point(597, 7);
            this.btnConfigView.Name = "btnConfigView";
            this.btnConfigView.Size = new System.Drawing.Size(82, 23);
            this.btnConfigView.TabIndex = 10;
            this.btnConfigView.Text = "ConfigView";
            this.btnConfigView.UseVisualStyleBackColor = true;
            this.btnConfigView.Click += new System.EventHandler(this.btnConfigView_Click);
            // 
            // btnProPath
            // 
            this.btnProPath.Location = new System.Drawing.Point(302, 8);
            this.btnProPath.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.btnProPath.Name = "btnProPath";
            this.btnProPath.Size = new System.Drawing.Size(75, 21);
            this.btnProPath.TabIndex = 9;
            this.btnProPath.Text = "项目目录";
            this.btnProPath.UseVisualStyleBackColor = true;
            this.btnProPath.Click += new System.EventHandler(this.btnProPath_Click);
            // 
            // tbxProPath
            // 
            this.tbxProPath.Enabled = false;
            this.tbxProPath.Location = new System.Drawing.Point(383, 8);
            this.tbxProPath.Name = "tbxProPath";
            this.tbxProPath.Size = new System.Drawing.Size(208, 21);
            this.tbxProPath.TabIndex = 8;
            // 
            // btnGetConfig
            // 
            this.btnGetConfig.Location = new System.Drawing.Point(221, 8);
            this.btnGetConfig.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.btnGetConfig.Name = "btnGetConfig";
            this.btnGetConfig.Size = new System.Drawing.Size(75, 21);
            this.btnGetConfig.TabIndex = 7;
            this.btnGetConfig.Text = "获取Config";
            this.btnGetConfig.UseVisualStyleBackColor = true;
            this.btnGetConfig.Click += new System.EventHandler(this.btnGetConfig_Click);
            // 
            // tbSiteName
            // 
            this.tbSiteName.Location = new System.Drawing.Point(91, 9);
            this.tbSiteName.Name = "tbSiteName";
            this.tbSiteName.Size = new System.Drawing.Size(125, 21);
            this.tbSiteName.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "请输入站点名：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnProfile);
            this.panel2.Controls.Add(this.btnTemplate);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 559);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(819, 39);
            this.panel2.TabIndex = 1;
            // 
            // btnProfile
            // 
            this.btnProfile.Location = new System.Drawing.Point(122, 7);
            this.btnProfile.Name = "btnProfile";
            this.btnProfile.Size = new System.Drawing.Size(94, 23);
            this.btnProfile.TabIndex = 6;
            this.btnProfile.Text = "生成Profile";
            this.btnProfile.UseVisualStyleBackColor = true;
            this.btnProfile.Click += new System.EventHandler(this.btnProfile_Click);
            // 
            // btnTemplate
            // 
            this.btnTemplate.Location = new System.Drawing.Point(6, 6);
            this.btnTemplate.Name = "btnTemplate";
            this.btnTemplate.Size = new System.Drawing.Size(97, 24);
            this.btnTemplate.TabIndex = 5;
            this.btnTemplate.Text = "生成Template";
            this.btnTemplate.UseVisualStyleBackColor = true;
            this.btnTemplate.Click += new System.EventHandler(this.btnTemplate_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.splitter2);
            this.panel3.Controls.Add(this.tvXml);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.lvConfigFile);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 38);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(819, 521);
            this.panel3.TabIndex = 3;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter2.Location = new System.Drawing.Point(661, 0);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(3, 521);
            this.splitter2.TabIndex = 8;
            this.splitter2.TabStop = false;
            // 
            // tvXml
            // 
            this.tvXml.CheckBoxes = true;
            this.tvXml.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvXml.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.tvXml.FullRowSelect = true;
            this.tvXml.Location = new System.Drawing.Point(139, 0);
            this.tvXml.Name = "tvXml";
            this.tvXml.ShowLines = false;
            this.tvXml.Size = new System.Drawing.Size(525, 521);
            this.tvXml.TabIndex = 7;
            this.tvXml.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvXml_AfterCheck);
            this.tvXml.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeView_DrawNode);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.dgKey);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(664, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(155, 521);
            this.panel4.TabIndex = 6;
            // 
            // dgKey
            // 
            this.dgKey.AllowUserToAddRows = false;
            this.dgKey.AllowUserToDeleteRows = false;
            this.dgKey.AutoGenerateColumns = false;
            this.dgKey.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgKey.ColumnHeadersVisible = false;
            this.dgKey.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Key});
            this.dgKey.Cursor = System.Windows.Forms.Cursors.Default;
            this.dgKey.DataSource = this.bindingSourceKeyValue;
            this.dgKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgKey.Location = new System.Drawing.Point(0, 0);
            this.dgKey.MultiSelect = false;
            this.dgKey.Name = "dgKey";
            this.dgKey.ReadOnly = true;
            this.dgKey.RowHeadersVisible = false;
            this.dgKey.RowTemplate.Height = 23;
            this.dgKey.Size = new System.Drawing.Size(155, 521);
            this.dgKey.TabIndex = 21;
            // 
            // Key
            // 
            this.Key.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Key.DataPropertyName = "Name";
            this.Key.FillWeight = 47.71573F;
            this.Key.HeaderText = "名称";
            this.Key.Name = "Key";
            this.Key.ReadOnly = true;
            // 
            // lvConfigFile
            // 
            this.lvConfigFile.CheckBoxes = true;
            this.lvConfigFile.Dock = System.Windows.Forms.DockStyle.Left;
            this.lvConfigFile.FullRowSelect = true;
            this.lvConfigFile.Location = new System.Drawing.Point(0, 0);
            this.lvConfigFile.MultiSelect = false;
            this.lvConfigFile.Name = "lvConfigFile";
            this.lvConfigFile.Size = new System.Drawing.Size(139, 521);
            this.lvConfigFile.TabIndex = 3;
            this.lvConfigFile.UseCompatibleStateImageBehavior = false;
            this.lvConfigFile.View = System.Windows.Forms.View.List;
            this.lvConfigFile.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvConfigFile_ItemChecked); 
            this.lvConfigFile.SelectedIndexChanged += new System.EventHandler(this.lvConfigFile_SelectedIndexChanged);
            this.lvConfigFile.DoubleClick += new System.EventHandler(this.lvConfigFile_DoubleClick);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 556);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(819, 3);
            this.splitter1.TabIndex = 4;
            this.splitter1.TabStop = false;
            // 
            // AutoGenerator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "AutoGenerator";
            this.Size = new System.Drawing.Size(819, 598);
            this.Load += new System.EventHandler(this.AutoGenerator_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceKeyValue)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region UI Section
        /// <summary>
        /// Container for non-visual components, created in InitializeComponent and disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Label label1;
        private TextBox tbSiteName;
        private Button btnGetConfig;
        private Button btnProPath;
        private Panel panel2;
        private Panel panel3;
        private Splitter splitter1;
        private ListView lvConfigFile;
        private Button btnProfile;
        private Button btnTemplate;
        private BindingSource bindingSourceKeyValue;
        private TextBox tbxProPath;
        private Splitter splitter2;
        private Panel panel4;
        private TreeView tvXml;
        private DataGridView dgKey;
        private DataGridViewTextBoxColumn Key;
        private Button btnConfigView;
        #endregion
    }
}
