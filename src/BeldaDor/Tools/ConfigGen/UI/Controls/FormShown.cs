/*
 * Dialog that shows an original config file read-only beside editable template text, titled with
 * the file's path. OK stores the edited text in Tag and closes with DialogResult.OK. Cancel closes
 * without setting Tag, so callers should read Tag only after an OK result.
 */
using BeldaDor.Tools.ConfigGen.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BeldaDor.Tools.ConfigGen.UI.Controls
{
    /// <summary>
    /// 新生成的模板(可编辑)与原配置文件对照；OK时编辑后的模板放在Tag中
    /// </summary>
    public class FormShown : Form
    {
        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblOriginal;
        private Label lblTemplate;
        private TextBox tbxOriginal;
        private TextBox tbxTemplate;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// configInfo is the template text shown for editing and originalConfig is the file's
        /// current text; only VirtualDir is taken from config.
        /// </summary>
        public FormShown(ConfigFileResult config, string configInfo, string originalConfig)
        {
            InitializeComponent();
            Text = "Template: " + config.VirtualDir;
            tbxTemplate.Text = configInfo;
            tbxOriginal.Text = originalConfig;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Tag is set before Close, so the edited text is still available to the caller once
            // the dialog has closed.
            Tag = tbxTemplate.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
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
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblOriginal = new Label();
            this.lblTemplate = new Label();
            this.tbxOriginal = new TextBox();
            this.tbxTemplate = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.lblOriginal, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblTemplate, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbxOriginal, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tbxTemplate, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnOK, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 1, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel1.Size = new Size(800, 560);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblOriginal
            // 
            this.lblOriginal.Dock = DockStyle.Fill;
            this.lblOriginal.Name = "lblOriginal";
            this.lblOriginal.Text = "原配置文件";
            this.lblOriginal.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblTemplate
            // 
            this.lblTemplate.Dock = DockStyle.Fill;
            this.lblTemplate.Name = "lblTemplate";
            this.lblTemplate.Text = "模板(可编辑)";
            this.lblTemplate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxOriginal
            // 
            this.tbxOriginal.Dock = DockStyle.Fill;
            this.tbxOriginal.Multiline = true;
            this.tbxOriginal.Name = "tbxOriginal";
            this.tbxOriginal.ReadOnly = true;
            this.tbxOriginal.ScrollBars = ScrollBars.Both;
            this.tbxOriginal.WordWrap = false;
            this.tbxOriginal.TabIndex = 1;
            // 
            // tbxTemplate
            // 
            this.tbxTemplate.Dock = DockStyle.Fill;
            this.tbxTemplate.Multiline = true;
            this.tbxTemplate.Name = "tbxTemplate";
            this.tbxTemplate.ScrollBars = ScrollBars.Both;
            this.tbxTemplate.WordWrap = false;
            this.tbxTemplate.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 27);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 27);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // FormShown
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 560);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FormShown";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
