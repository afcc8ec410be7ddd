namespace BeldaDor.Tools.ConfigGen.UI
{
    partial class Navigator
    {
        private System.ComponentModel.IContainer components = null;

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
            this.tabFunc = new System.Windows.Forms.TabControl();
            this.tbProject = new System.Windows.Forms.TabPage();
            this.tpProfile = new System.Windows.Forms.TabPage();
            this.tpConfig = new System.Windows.Forms.TabPage();
            this.tpTemplate = new System.Windows.Forms.TabPage();
            this.tpCreate = new System.Windows.Forms.TabPage();
            this.tpUtility = new System.Windows.Forms.TabPage();
            this.tabFunc.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabFunc
            // 
            this.tabFunc.Controls.Add(this.tbProject);
            this.tabFunc.Controls.Add(this.tpProfile);
            this.tabFunc.Controls.Add(this.tpConfig);
            this.tabFunc.Controls.Add(this.tpTemplate);
            this.tabFunc.Controls.Add(this.tpCreate);
            this.tabFunc.Controls.Add(this.tpUtility);
            this.tabFunc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabFunc.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.tabFunc.Location = new System.Drawing.Point(0, 0);
            this.tabFunc.Name = "tabFunc";
            this.tabFunc.SelectedIndex = 0;
            this.tabFunc.Size = new System.Drawing.Size(812, 507);
            this.tabFunc.TabIndex = 0;
            this.tabFunc.SelectedIndexChanged += new System.EventHandler(this.tabFunc_SelectedIndexChanged);
            this.tabFunc.TabIndexChanged += new System.EventHandler(this.tabFunc_TabIndexChanged);
            // 
            // tbProject
            // 
            this.tbProject.Location = new System.Drawing.Point(4, 26);
            this.tbProject.Name = "tbProject";
            this.tbProject.Size = new System.Drawing.Size(804, 477);
            this.tbProject.TabIndex = 2;
            this.tbProject.Tag = "ProjectSetting";
            this.tbProject.Text = "Project Setting";
            this.tbProject.UseVisualStyleBackColor = true;
            // 
            // tpProfile
            // 
            this.tpProfile.Location = new System.Drawing.Point(4, 26);
            this.tpProfile.Name = "tpProfile";
            this.tpProfile.Padding = new System.Windows.Forms.Padding(3);
            this.tpProfile.Size = new System.Drawing.Size(804, 477);
            this.tpProfile.TabIndex = 1;
            this.tpProfile.Tag = "Profile";
            this.tpProfile.Text = "Profile";
            this.tpProfile.UseVisualStyleBackColor = true;
            // 
            // tpConfig
            // 
            this.tpConfig.Location = new System.Drawing.Point(4, 26);
            this.tpConfig.Name = "tpConfig";
            this.tpConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tpConfig.Size = new System.Drawing.Size(804, 477);
            this.tpConfig.TabIndex = 0;
            this.tpConfig.Tag = "Config";
            this.tpConfig.Text = "Config";
            this.tpConfig.UseVisualStyleBackColor = true;
            // 
            // tpTemplate
            // 
            this.tpTemplate.Location = new System.Drawing.Point(4, 26);
            this.tpTemplate.Name = "tpTemplate";
            this.tpTemplate.Padding = new System.Windows.Forms.Padding(3);
            this.tpTemplate.Size = new System.Drawing.Size(804, 477);
            this.tpTemplate.TabIndex = 3;
            this.tpTemplate.Tag = "Template";
            this.tpTemplate.Text = "Template";
            this.tpTemplate.UseVisualStyleBackColor = true;
            // 
            // tpCreate
            // 
            this.tpCreate.Location = new System.Drawing.Point(4, 26);
            this.tpCreate.Name = "tpCreate";
            this.tpCreate.Padding = new System.Windows.Forms.Padding(3);
            this.tpCreate.Size = new System.Drawing.Size(804, 477);
            this.tpCreate.TabIndex = 4;
            this.tpCreate.Tag = "AutoGenerator";
            this.tpCreate.Text = "AutoGen";
            this.tpCreate.UseVisualStyleBackColor = true;
            // 
            // tpUtility
            // 
            this.tpUtility.Location = new System.Drawing.Point(4, 26);
            this.tpUtility.Name = "tpUtility";
            this.tpUtility.Size = new System.Drawing.Size(804, 477);
            this.tpUtility.TabIndex = 5;
            this.tpUtility.Tag = "Utilities";
            this.tpUtility.Text = "Utilities";
            this.tpUtility.UseVisualStyleBackColor = true;
            // 
            // Navigator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 507);
            this.Controls.Add(this.tabFunc);
            this.MinimumSize = new System.Drawing.Size(810, 500);
            this.Name = "Navigator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ConfigGen";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Navigator_FormClosed);
            this.Load += new System.EventHandler(this.Navigator_Load);
            this.tabFunc.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabFunc;
        private System.Windows.Forms.TabPage tpConfig;
        private System.Windows.Forms.TabPage tpProfile;
        private System.Windows.Forms.TabPage tbProject;
        private System.Windows.Forms.TabPage tpTemplate;
        private System.Windows.Forms.TabPage tpCreate;
        private System.Windows.Forms.TabPage tpUtility;
    }
}
