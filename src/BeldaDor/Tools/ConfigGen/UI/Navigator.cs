/*
 * Main window whose tab pages are filled on first display. Each tab's Tag names a UserControl type
 * in the BeldaDor.Tools.ConfigGen.UI.Controls namespace, which is created by reflection and docked
 * to fill the page. Settings are saved when the window closes.
 */
using System;
using System.Windows.Forms;

namespace BeldaDor.Tools.ConfigGen.UI
{
    public partial class Navigator : Form
    {
        public Navigator()
        {
            InitializeComponent();
        }

        private void tabFunc_TabIndexChanged(object sender, EventArgs e)
        {
        }

        private void tabFunc_SelectedIndexChanged(object sender, EventArgs e)
        {
            var tab = tabFunc.SelectedTab;
            ShowTab(tab);
        }

        private void Navigator_Load(object sender, EventArgs e)
        {
            ShowTab(tabFunc.TabPages[0]);
        }

        private void ShowTab(TabPage tab)
        {
            if (tab.Controls.Count == 0 && tab.Tag != null)
            {
                // The control is built from and added to the currently selected tab, not the tab
                // argument, so callers must pass the selected tab. A Tag with no matching type
                // leaves type null and the creation call throws.
                var type = GetType().Assembly.GetType("BeldaDor.Tools.ConfigGen.UI.Controls." + tabFunc.SelectedTab.Tag);
                var uc = Activator.CreateInstance(type) as UserControl;
                uc.Dock = DockStyle.Fill;
                tabFunc.SelectedTab.Controls.Add(uc);
            }
        }

        private void Navigator_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.Instance.Save();
        }
    }
}
