/*
 * Lists every .tpl file found anywhere under the project folder from Settings, shows the selected
 * one's text and writes edits back. One handler rebuilds the list and is wired to both Load and
 * VisibleChanged. Each list item is a full path, which selection reads from and Save writes to.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BeldaDor.Tools.ConfigGen.Core;

namespace BeldaDor.Tools.ConfigGen.UI.Controls
{
    /// <summary>
    /// 查看和编辑项目中的模板(*.tpl)
    /// </summary>
    public class Template : UserControl
    {
        public Template()
        {
            InitializeComponent();
        }

        private void Template_Load(object sender, EventArgs e)
        {
            // 打开和每次切换到本页时按当前项目重新列出模板
            if (!Visible)
            {
                return;
            }
            lbTemplates.Items.Clear();
            // Cleared along with the list, so no text from a template of an earlier listing stays
            // in the box.
            tbxContent.Text = "";
            if (!string.IsNullOrWhiteSpace(Settings.Instance.ProjectFolder) && Directory.Exists(Settings.Instance.ProjectFolder))
            {
                lbTemplates.Items.AddRange(Directory.GetFiles(Settings.Instance.ProjectFolder, "*.tpl", SearchOption.AllDirectories));
            }
        }

        private void lbTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbTemplates.SelectedItem != null)
            {
                tbxContent.Text = File.ReadAllText((string)lbTemplates.SelectedItem);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (lbTemplates.SelectedItem == null)
            {
                MessageBox.Show("请选择模板文件！");
                return;
            }
            var file = (string)lbTemplates.SelectedItem;
            Utility.RemoveReadOnly(file);
            // Encoding.UTF8 makes WriteAllText put a byte order mark before the text, whatever
            // encoding the file had before.
            File.WriteAllText(file, tbxContent.Text, Encoding.UTF8);
            MessageBox.Show("保存成功！");
        }

        #region Designer
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.lbTemplates = new System.Windows.Forms.ListBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tbxContent = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(804, 39);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(6, 6);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(97, 24);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lbTemplates
            // 
            this.lbTemplates.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbTemplates.Name = "lbTemplates";
            this.lbTemplates.Size = new System.Drawing.Size(260, 438);
            this.lbTemplates.TabIndex = 1;
            this.lbTemplates.SelectedIndexChanged += new System.EventHandler(this.lbTemplates_SelectedIndexChanged);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 438);
            this.splitter1.TabStop = false;
            // 
            // tbxContent
            // 
            this.tbxContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxContent.Multiline = true;
            this.tbxContent.Name = "tbxContent";
            this.tbxContent.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbxContent.WordWrap = false;
            this.tbxContent.TabIndex = 2;
            // 
            // Template
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbxContent);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.lbTemplates);
            this.Controls.Add(this.panel1);
            this.Name = "Template";
            this.Size = new System.Drawing.Size(804, 477);
            this.Load += new System.EventHandler(this.Template_Load);
            this.VisibleChanged += new System.EventHandler(this.Template_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region UI Section
        private Panel panel1;
        private Button btnSave;
        private ListBox lbTemplates;
        private Splitter splitter1;
        private TextBox tbxContent;
        #endregion
    }
}
