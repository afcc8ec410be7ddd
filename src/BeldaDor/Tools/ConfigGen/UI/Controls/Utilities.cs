/*
 * Shows the version and description read from upgrade.xml beside the executable, and runs the same
 * update as the -u command, optionally with a typed address. The version is read once at
 * construction, so a missing upgrade.xml makes the constructor throw. It is read again after each
 * update so that a new version shows.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BeldaDor.Tools.ConfigGen.UI.Controls
{
    /// <summary>
    /// 版本信息和更新(与命令行-u相同)
    /// </summary>
    public class Utilities : UserControl
    {
        public Utilities()
        {
            InitializeComponent();
            ShowVersion();
        }

        private void ShowVersion()
        {
            using (var reader = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "upgrade.xml")))
            {
                var info = new XmlSerializer(typeof(UpgradeInfo)).Deserialize(reader) as UpgradeInfo;
                lblVersion.Text = "版本：" + info.Version;
                tbxDescription.Text = info.VersionDescription;
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                var url = tbxUrl.Text.Trim();
                // A blank address passes null instead of the -u arguments. A result of 1 means
                // updated, 0 means already current, and any other value means failed.
                var res = Console.Update(url.Length == 0 ? null : new[] { "-u", url });
                MessageBox.Show(res == 1 ? "更新成功!" : res == 0 ? "当前版本已经是最新版本!" : "更新失败!");
                ShowVersion();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region Designer
        private void InitializeComponent()
        {
            this.lblVersion = new System.Windows.Forms.Label();
            this.tbxDescription = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxUrl = new System.Windows.Forms.TextBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(5, 12);
            this.lblVersion.Name = "lblVersion";
            // 
            // tbxDescription
            // 
            this.tbxDescription.Location = new System.Drawing.Point(7, 35);
            this.tbxDescription.Multiline = true;
            this.tbxDescription.Name = "tbxDescription";
            this.tbxDescription.ReadOnly = true;
            this.tbxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxDescription.Size = new System.Drawing.Size(665, 150);
            this.tbxDescription.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 200);
            this.label1.Name = "label1";
            this.label1.Text = "更新地址(可选)：";
            // 
            // tbxUrl
            // 
            this.tbxUrl.Location = new System.Drawing.Point(110, 197);
            this.tbxUrl.Name = "tbxUrl";
            this.tbxUrl.Size = new System.Drawing.Size(481, 21);
            this.tbxUrl.TabIndex = 2;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(597, 196);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 3;
            this.btnUpdate.Text = "更新";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // Utilities
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.tbxDescription);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbxUrl);
            this.Controls.Add(this.btnUpdate);
            this.Name = "Utilities";
            this.Size = new System.Drawing.Size(804, 477);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region UI Section
        private Label lblVersion;
        private TextBox tbxDescription;
        private Label label1;
        private TextBox tbxUrl;
        private Button btnUpdate;
        #endregion
    }
}
