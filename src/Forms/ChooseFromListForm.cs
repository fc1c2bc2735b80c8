using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// A small prompt: one choice from a list, taken with OK or a double click.
    /// </summary>
    public class ChooseFromListForm : Form
    {
        private IContainer? components;
        private Label lblPrompt = null!;
        private ListBox lstChoices = null!;
        private FlowLayoutPanel flpButtons = null!;
        private Button btnOk = null!;
        private Button btnCancel = null!;

        public ChooseFromListForm(string title, string prompt, IEnumerable choices, Func<object, string>? describe = null)
        {
            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);

            Text = title;
            lblPrompt.Text = prompt;
            // Changes only the shown text; SelectedItem still returns the original object.
            if (describe != null) lstChoices.Format += (s, e) => e.Value = describe(e.ListItem);
            lstChoices.Items.AddRange(choices.Cast<object>().ToArray());
            // The first item is preselected so OK works at once. An empty list leaves nothing
            // selected, and OK then does nothing.
            if (lstChoices.Items.Count > 0) lstChoices.SelectedIndex = 0;

            btnOk.Click += (s, e) => Accept();
            lstChoices.DoubleClick += (s, e) => Accept();
        }

        /// <summary>
        /// The chosen item; null when nothing is chosen.
        /// </summary>
        public object? SelectedItem => lstChoices.SelectedItem;

        private void Accept()
        {
            // With no selection, OK and double click leave the dialog open.
            if (SelectedItem == null) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Asks for one member of the list; null when the operator cancels.
        /// </summary>
        public static Member? ChooseMember(IWin32Window owner, string title, System.Collections.Generic.IEnumerable<Member> members)
        {
            using var form = new ChooseFromListForm(title, "Choose the player:", members, m => ((Member)m).Name);
            // The cast holds because only members were put in the list.
            return form.ShowDialog(owner) == DialogResult.OK ? (Member?)form.SelectedItem : null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblPrompt = new Label();
            lstChoices = new ListBox();
            flpButtons = new FlowLayoutPanel();
            btnOk = new Button();
            btnCancel = new Button();
            flpButtons.SuspendLayout();
            SuspendLayout();
            // 
            // lblPrompt
            // 
            lblPrompt.Dock = DockStyle.Top;
            lblPrompt.Height = 30;
            lblPrompt.Name = "lblPrompt";
            lblPrompt.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lstChoices
            // 
            lstChoices.Dock = DockStyle.Fill;
            lstChoices.FormattingEnabled = true;
            lstChoices.IntegralHeight = false;
            lstChoices.Name = "lstChoices";
            // 
            // flpButtons
            // 
            flpButtons.Controls.Add(btnCancel);
            flpButtons.Controls.Add(btnOk);
            flpButtons.Dock = DockStyle.Bottom;
            flpButtons.FlowDirection = FlowDirection.RightToLeft;
            flpButtons.Height = 50;
            flpButtons.Name = "flpButtons";
            // 
            // btnOk
            // 
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            // 
            // ChooseFromListForm
            // 
            AcceptButton = btnOk;
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(340, 300);
            Controls.Add(lstChoices);
            Controls.Add(lblPrompt);
            Controls.Add(flpButtons);
            Name = "ChooseFromListForm";
            StartPosition = FormStartPosition.CenterParent;
            flpButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
