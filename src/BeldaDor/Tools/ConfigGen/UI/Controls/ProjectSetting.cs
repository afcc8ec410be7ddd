/*
 * Picks the project file and adds the ConfigGen pre-build command to it. Each change to the text
 * box, whether typed, browsed or loaded in the constructor, stores the path and its directory in
 * settings. Config uses that directory as the folder to render templates in.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BeldaDor.Tools.ConfigGen.Core;

namespace BeldaDor.Tools.ConfigGen.UI.Controls
{
    /// <summary>
    /// 选择项目文件，并给项目加上生成配置文件的预生成事件
    /// </summary>
    public class ProjectSetting : UserControl
    {
        public ProjectSetting()
        {
            InitializeComponent();
            tbxProjectFile.Text = Settings.Instance.ProjectFile;
        }

        private void tbxProjectFile_TextChanged(object sender, EventArgs e)
        {
            Settings.Instance.ProjectFile = tbxProjectFile.Text;
            // An empty box sets ProjectFolder to null, so Config asks for a project first; for
            // example, C:\src\Web\Web.csproj gives C:\src\Web.
            Settings.Instance.ProjectFolder = tbxProjectFile.Text.Length == 0 ? null : Path.GetDirectoryName(tbxProjectFile.Text);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "C# Project|*.csproj" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    tbxProjectFile.Text = dialog.FileName;
                }
            }
        }

        private void btnAddCommand_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Settings.Instance.ProjectFile))
            {
                MessageBox.Show("请先选择项目文件！");
                return;
            }
            string msg;
            // ProjectDecorator reports failures through msg instead of throwing, so the result
            // only decides whether the failure prefix is added.
            var res = new ProjectDecorator(Settings.Instance.ProjectFile).AddConfigGenCommand(out msg);
            MessageBox.Show(res ? msg : "设置项目失败：\r\n" + msg);
        }

        #region Designer
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tbxProjectFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnAddCommand = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 12);
            this.label1.Name = "label1";
            this.label1.Text = "项目文件：";
            // 
            // tbxProjectFile
            // 
            this.tbxProjectFile.Location = new System.Drawing.Point(91, 9);
            this.tbxProjectFile.Name = "tbxProjectFile";
            this.tbxProjectFile.Size = new System.Drawing.Size(500, 21);
            this.tbxProjectFile.TabIndex = 1;
            this.tbxProjectFile.TextChanged += new System.EventHandler(this.tbxProjectFile_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(597, 8);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "浏览...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnAddCommand
            // 
            this.btnAddCommand.Location = new System.Drawing.Point(91, 40);
            this.btnAddCommand.Name = "btnAddCommand";
            this.btnAddCommand.Size = new System.Drawing.Size(160, 27);
            this.btnAddCommand.TabIndex = 3;
            this.btnAddCommand.Text = "添加ConfigGen预生成命令";
            this.btnAddCommand.UseVisualStyleBackColor = true;
            this.btnAddCommand.Click += new System.EventHandler(this.btnAddCommand_Click);
            // 
            // ProjectSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbxProjectFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnAddCommand);
            this.Name = "ProjectSetting";
            this.Size = new System.Drawing.Size(804, 477);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region UI Section
        private Label label1;
        private TextBox tbxProjectFile;
        private Button btnBrowse;
        private Button btnAddCommand;
        #endregion
    }
}
