/*
 * Shows generated config files in a window, one per environment chosen from a drop-down. The
 * constructor keeps one result per ConfigEnv, sorts them by that name and binds them to the combo
 * box. RefreshView then copies the selected result's directory, IP and file content into the label
 * and text box, once at construction and again on each selection change.
 */
using BeldaDor.Tools.ConfigGen.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BeldaDor.Tools.ConfigGen.UI.Controls
{
    public class FormConfigShow : Form
    {
        private IContainer components = null;
        private ComboBox cbxEnvList;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox tbxFileContent;
        private Label lblIP;
        public FormConfigShow(List<ConfigFileResult> list)
        {
            InitializeComponent();

            // Bound items are KeyValuePair entries: Key is shown, and Value is what SelectedValue
            // returns.
            cbxEnvList.DisplayMember = "Key";
            cbxEnvList.ValueMember = "Value";

            var pairs = list
                .Select(a => new KeyValuePair<string, ConfigFileResult>(a.ConfigEnv, a))
                .ToList();
            // Sorted keys give an alphabetical drop-down; a repeated environment keeps only its
            // first result.
            var dict = new SortedDictionary<string, ConfigFileResult>();
            pairs.ForEach(a =>
                {
                    if (!dict.ContainsKey(a.Key))
                    {
                        dict.Add(a.Key, a.Value);
                    }
                });

            cbxEnvList.DataSource = dict.ToList();

            RefreshView();
        }

        private void cbxEnvList_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshView();
        }

        private void RefreshView()
        {
            var configFileResult = cbxEnvList.SelectedValue as ConfigFileResult;
            // An empty list leaves no selection, so the label keeps its designer text.
            if (configFileResult == null)
            {
                return;
            }
            lblIP.Text = string.Format("{0} from {1}", configFileResult.VirtualDir, configFileResult.IP);
            tbxFileContent.Text = configFileResult.FileContent;
        }

        private void FormConfigShow_Load(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cbxEnvList = new ComboBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tbxFileContent = new TextBox();
            this.lblIP = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxEnvList
            // 
            this.cbxEnvList.Dock = DockStyle.Fill;
            this.cbxEnvList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxEnvList.FormattingEnabled = true;
            this.cbxEnvList.Location = new Point(3, 3);
            this.cbxEnvList.Name = "cbxEnvList";
            this.cbxEnvList.Size = new Size(194, 20);
            this.cbxEnvList.TabIndex = 0;
            this.cbxEnvList.SelectedIndexChanged += new EventHandler(this.cbxEnvList_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.cbxEnvList, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbxFileContent, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblIP, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(478, 478);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // tbxFileContent
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.tbxFileContent, 2);
            this.tbxFileContent.Dock = DockStyle.Fill;
            this.tbxFileContent.Location = new Point(3, 33);
            this.tbxFileContent.Multiline = true;
            this.tbxFileContent.Name = "tbxFileContent";
            this.tbxFileContent.ReadOnly = true;
            this.tbxFileContent.ScrollBars = ScrollBars.Both;
            this.tbxFileContent.Size = new Size(472, 442);
            this.tbxFileContent.TabIndex = 2;
            // 
            // lblIP
            // 
            this.lblIP.AutoSize = true;
            this.lblIP.Dock = DockStyle.Fill;
            this.lblIP.Location = new Point(203, 0);
            this.lblIP.Name = "lblIP";
            this.lblIP.Size = new Size(272, 30);
            this.lblIP.TabIndex = 3;
            this.lblIP.Text = "label1";
            this.lblIP.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // FormConfigShow
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(478, 478);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FormConfigShow";
            this.Text = "Config View";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.FormConfigShow_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
