/*
 * Edits the profile path and the list of servers in Settings.Instance. The constructor fills the
 * grid's drop-down columns from the Consts lists, adds a row for each saved environment and shows
 * the saved profile path. After that, each handled cell edit or row removal rebuilds the whole
 * Environments list from the grid, and each change to the path box writes the path straight back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BeldaDor.Tools.ConfigGen.Core;

namespace BeldaDor.Tools.ConfigGen.UI.Controls
{
    /// <summary>
    /// Profile文件，以及各环境的服务器(AutoGen从这些服务器读取配置文件)
    /// </summary>
    public class Profile : UserControl
    {
        public Profile()
        {
            InitializeComponent();
            Target.DataSource = Consts.Targets;
            DataCenter.DataSource = Consts.DataCenters;
            IISVersion.DataSource = Consts.IISVersions;
            DotNetVersion.DataSource = Consts.DotNetVersions;
            foreach (var env in Settings.Instance.Environments ?? new List<ConfigEnv>())
            {
                // Cell values must follow the column order set in InitializeComponent: EnvName,
                // Target, DataCenter, IISVersion, DotNetVersion, IP.
                dgvEnvs.Rows.Add(env.Name, env.Target, env.DataCenter, env.IISVersion, env.DotNetVersion, env.IP);
            }
            tbxProfilePath.Text = Settings.Instance.ProfilePath;
        }

        // Mono的DataGridView不能给绑定的列表新增行，所以表格不绑定，每次修改后写回设置(窗口关闭时保存)
        private void dgvEnvs_Changed(object sender, EventArgs e)
        {
            // Mono移走新行时也触发RowsRemoved，这时最后一个数据行被当作新行、读不出值，不写回
            if (e is DataGridViewRowsRemovedEventArgs removed && removed.RowIndex >= dgvEnvs.Rows.Count) return;
            // Rebuilds the full list instead of patching one entry, so after each handled change
            // the settings match the grid rows. The new-row placeholder is skipped, and empty
            // cells come back as null strings.
            Settings.Instance.Environments = dgvEnvs.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => new ConfigEnv
            {
                Name = (string)r.Cells["EnvName"].Value,
                Target = (string)r.Cells["Target"].Value,
                DataCenter = (string)r.Cells["DataCenter"].Value,
                IISVersion = (string)r.Cells["IISVersion"].Value,
                DotNetVersion = (string)r.Cells["DotNetVersion"].Value,
                IP = (string)r.Cells["IP"].Value
            }).ToList();
        }

        private void tbxProfilePath_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke, on Browse and when the constructor sets the text, so the
            // setting holds the box's current text, partial paths included.
            Settings.Instance.ProfilePath = tbxProfilePath.Text;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Profile|*.xml" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Setting the text fires TextChanged, which stores the path.
                    tbxProfilePath.Text = dialog.FileName;
                }
            }
        }

        #region Designer
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxProfilePath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.dgvEnvs = new System.Windows.Forms.DataGridView();
            this.EnvName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Target = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DataCenter = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.IISVersion = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DotNetVersion = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEnvs)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.tbxProfilePath);
            this.panel1.Controls.Add(this.btnBrowse);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(804, 38);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Profile文件：";
            // 
            // tbxProfilePath
            // 
            this.tbxProfilePath.Location = new System.Drawing.Point(91, 9);
            this.tbxProfilePath.Name = "tbxProfilePath";
            this.tbxProfilePath.Size = new System.Drawing.Size(500, 21);
            this.tbxProfilePath.TabIndex = 1;
            this.tbxProfilePath.TextChanged += new System.EventHandler(this.tbxProfilePath_TextChanged);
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
            // dgvEnvs
            // 
            this.dgvEnvs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvEnvs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.EnvName, this.Target, this.DataCenter, this.IISVersion, this.DotNetVersion, this.IP});
            this.dgvEnvs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvEnvs.Name = "dgvEnvs";
            this.dgvEnvs.TabIndex = 3;
            this.dgvEnvs.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvEnvs_Changed);
            this.dgvEnvs.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvEnvs_Changed);
            // 
            // EnvName
            // 
            this.EnvName.HeaderText = "环境名";
            this.EnvName.Name = "EnvName";
            // 
            // Target
            // 
            this.Target.HeaderText = "Target";
            this.Target.Name = "Target";
            // 
            // DataCenter
            // 
            this.DataCenter.HeaderText = "DataCenter";
            this.DataCenter.Name = "DataCenter";
            // 
            // IISVersion
            // 
            this.IISVersion.HeaderText = "IIS";
            this.IISVersion.Name = "IISVersion";
            // 
            // DotNetVersion
            // 
            this.DotNetVersion.HeaderText = ".Net";
            this.DotNetVersion.Name = "DotNetVersion";
            // 
            // IP
            // 
            this.IP.HeaderText = "IP";
            this.IP.Name = "IP";
            // 
            // Profile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvEnvs);
            this.Controls.Add(this.panel1);
            this.Name = "Profile";
            this.Size = new System.Drawing.Size(804, 477);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEnvs)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        #region UI Section
        private Panel panel1;
        private Label label1;
        private TextBox tbxProfilePath;
        private Button btnBrowse;
        private DataGridView dgvEnvs;
        private DataGridViewTextBoxColumn EnvName;
        private DataGridViewComboBoxColumn Target;
        private DataGridViewComboBoxColumn DataCenter;
        private DataGridViewComboBoxColumn IISVersion;
        private DataGridViewComboBoxColumn DotNetVersion;
        private DataGridViewTextBoxColumn IP;
        #endregion
    }
}
