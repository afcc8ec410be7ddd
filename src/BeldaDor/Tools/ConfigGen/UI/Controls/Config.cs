/*
 * User control whose button renders every template of the project folder in settings into that
 * folder's __ConfigTemp subfolder, using the chosen profile and listing each written file as it
 * goes.
 */
using System;
using System.Windows.Forms;
using BeldaDor.Tools.ConfigGen.Core;

namespace BeldaDor.Tools.ConfigGen.UI.Controls
{
    /// <summary>
    /// 用Profile生成项目的所有配置文件到__ConfigTemp
    /// </summary>
    public class Config : UserControl
    {
        public Config()
        {
            InitializeComponent();
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            // ProjectFolder is set from the project file path in ProjectSetting; without it the
            // engine has no root.
            if (string.IsNullOrWhiteSpace(Settings.Instance.ProjectFolder))
            {
                MessageBox.Show("请先在Project Setting中选择项目文件！");
                return;
            }
            lbFiles.Items.Clear();
            try
            {
                var engine = new ConfigGenEngine(Settings.Instance.ProjectFolder);
                // An empty ProfilePath makes the engine fall back to ConfigProfile.xml in the
                // project folder. Files listed before an exception stay in the list.
                engine.GenerateAllConfigs(Settings.Instance.ProfilePath, "__ConfigTemp", file => lbFiles.Items.Add(file));
            }
            catch (Exception ex)
            {
                MessageBox.Show("配置文件生成失败：" + ex.Message);
            }
        }

        #region Designer
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.lbFiles = new System.Windows.Forms.ListBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnGenerate);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(804, 38);
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(6, 7);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(120, 24);
            this.btnGenerate.TabIndex = 1;
            this.btnGenerate.Text = "生成配置文件";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // lbFiles
            // 
            this.lbFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbFiles.Name = "lbFiles";
            this.lbFiles.TabIndex = 2;
            // 
            // Config
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbFiles);
            this.Controls.Add(this.panel1);
            this.Name = "Config";
            this.Size = new System.Drawing.Size(804, 477);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #region UI Section
        private Panel panel1;
        private Button btnGenerate;
        private ListBox lbFiles;
        #endregion
    }
}
