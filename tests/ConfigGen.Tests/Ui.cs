using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BeldaDor.Tools.ConfigGen.UI;

namespace ConfigGen.Tests
{
    /// <summary>Drives the real window: opens Navigator, picks tabs, clicks buttons and answers the dialogs they open.</summary>
    static class Ui
    {
        public static Navigator Open()
        {
            var nav = new Navigator();
            nav.Show();
            Application.DoEvents();
            return nav;
        }

        /// <summary>Selects the tab whose Tag names the control and returns the control Navigator created on it.</summary>
        public static Control Tab(Navigator nav, string tag)
        {
            var tabs = Find<TabControl>(nav, "tabFunc");
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => (string)p.Tag == tag);
            Application.DoEvents();
            return tabs.SelectedTab.Controls[0];
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true)[0];
        }

        public static List<string> Click(Button button, Action<Form> onDialog = null)
        {
            return Do(button.PerformClick, onDialog);
        }

        /// <summary>
        /// Does the action and returns the texts of the message boxes shown meanwhile (each one
        /// closed); any other modal form is handed to onDialog.
        /// </summary>
        public static List<string> Do(Action action, Action<Form> onDialog = null)
        {
            var messages = new List<string>();
            var seen = new HashSet<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && seen.Add(f)).ToList())
                    {
                        var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text != null)
                        {
                            messages.Add((string)text.GetValue(form));
                            form.Close();
                        }
                        else if (onDialog != null)
                        {
                            // Outside the tick, so that message boxes the dialog opens are closed too.
                            var dialog = form;
                            dialog.BeginInvoke(new Action(() => onDialog(dialog)));
                        }
                    }
                };
                timer.Start();
                action();
            }
            Application.DoEvents();
            return messages;
        }
    }
}
