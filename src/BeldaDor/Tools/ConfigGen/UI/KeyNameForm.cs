/*
 * Dialog for naming a node, with the key shown read-only and an editable name that is preselected
 * for overtyping. Key and KeyName must be set before the form loads. OK only closes the form when
 * a KeyNameSetted handler is attached and returns true.
 */
using System;
using System.Windows.Forms;

namespace BeldaDor.Tools.ConfigGen.UI
{
    /// <summary>
    /// 节点命名后调用；返回false时对话框不关闭。两个参数为null表示取消勾选
    /// </summary>
    public delegate bool KeyNameSetted(TextBox tbName, TextBox tbValue);

    public partial class KeyNameForm : Form
    {
        public string Key { private get; set; }
        public string KeyName { private get; set; }

        public KeyNameForm()
        {
            InitializeComponent();
        }

        public event KeyNameSetted KeyNameSetted;

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no handler attached, OK does nothing. The handler receives both text boxes and
            // can edit them before approving.
            if (KeyNameSetted != null && KeyNameSetted(tbName, tbValue))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void KeyNameForm_Load(object sender, EventArgs e)
        {
            tbName.Text = Key;
            tbValue.Text = KeyName;
            tbValue.SelectAll();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
