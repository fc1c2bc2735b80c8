using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// Creates the first Admin account on a first run or, in reset mode, sets a new password for
    /// the administrator. Users are saved through UserSettingsController, so its rules apply.
    /// </summary>
    public class CreateAdminForm : Form, IUserSettingsView
    {
        private readonly bool _resetPasswordMode;
        private readonly IAppServices _services;
        private readonly UserSettingsController _controller;
        private readonly User? _admin;

        private IContainer? components;
        private TableLayoutPanel tableLayoutPanel1 = null!;
        private Label lblTitle = null!;
        private Label lblUsername = null!;
        private TextBox txtUsername = null!;
        private Label lblPassword = null!;
        private TextBox txtPassword = null!;
        private Button btnSave = null!;
        private Button btnCancel = null!;

        public CreateAdminForm(bool resetPasswordMode, IAppServices services)
        {
            _resetPasswordMode = resetPasswordMode;
            _services = services ?? throw new ArgumentNullException(nameof(services));
            // The controller receives this form as its view, so its refusals reach the operator
            // through Notify.
            _controller = new UserSettingsController(services.Users);

            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);

            if (_resetPasswordMode)
            {
                // Reset targets the first Admin found. With none, _admin stays null and Save
                // refuses.
                _admin = _services.Users.GetAll().FirstOrDefault(u => u.Role == UserRole.Admin);
                // The username is prefilled but editable, and it is passed to UpdateUser with the
                // new password.
                txtUsername.Text = _admin?.Username ?? string.Empty;
                lblTitle.Text = "Set a new administrator password";
            }

            btnSave.Click += (s, e) =>
            {
                if (Save(txtUsername.Text, txtPassword.Text))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
            btnCancel.Click += (s, e) => Close();
        }

        /// <summary>
        /// Saves the account and reports whether it was saved; a refusal has already been shown.
        /// </summary>
        internal bool Save(string username, string password)
        {
            // On a first run a new Admin is added; only the UserAdded outcome counts as saved.
            if (!_resetPasswordMode)
                return _controller.AddUser(username, password, UserRole.Admin, this) == UserSettingsOutcome.UserAdded;

            if (_admin is null)
            {
                Notify("Password Reset", "There is no administrator account to reset.", NotificationType.Error);
                return false;
            }
            // The controller keeps the old hash for a blank password, which would be no reset.
            if (string.IsNullOrWhiteSpace(password))
            {
                Notify("Input Error", "Password must be at least 6 characters long.", NotificationType.Warning);
                return false;
            }
            return _controller.UpdateUser(_admin, username, password, UserRole.Admin, this) == UserSettingsOutcome.UserUpdated;
        }

        /// <summary>
        /// Controller messages go to the app's notification service with title and message swapped
        /// into its order.
        /// </summary>
        public void Notify(string title, string message, NotificationType type) =>
            _services.Notifications.ShowMessage(message, title, type);

        /// <summary>
        /// This form never agrees to delete a user, so any delete the controller asks about is
        /// declined.
        /// </summary>
        public bool ConfirmDelete(string username) => false;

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
            tableLayoutPanel1 = new TableLayoutPanel();
            lblTitle = new Label();
            lblUsername = new Label();
            txtUsername = new TextBox();
            lblPassword = new Label();
            txtPassword = new TextBox();
            btnSave = new Button();
            btnCancel = new Button();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65F));
            tableLayoutPanel1.Controls.Add(lblTitle, 0, 0);
            tableLayoutPanel1.Controls.Add(lblUsername, 0, 1);
            tableLayoutPanel1.Controls.Add(txtUsername, 1, 1);
            tableLayoutPanel1.Controls.Add(lblPassword, 0, 2);
            tableLayoutPanel1.Controls.Add(txtPassword, 1, 2);
            tableLayoutPanel1.Controls.Add(btnSave, 0, 3);
            tableLayoutPanel1.Controls.Add(btnCancel, 1, 3);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            // 
            // lblTitle
            // 
            lblTitle.Anchor = AnchorStyles.None;
            lblTitle.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblTitle, 2);
            lblTitle.Tag = "Header";
            lblTitle.Text = "Create the administrator account";
            // 
            // lblUsername
            // 
            lblUsername.Anchor = AnchorStyles.Right;
            lblUsername.AutoSize = true;
            lblUsername.Text = "Username:";
            // 
            // txtUsername
            // 
            txtUsername.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtUsername.Name = "txtUsername";
            // 
            // lblPassword
            // 
            lblPassword.Anchor = AnchorStyles.Right;
            lblPassword.AutoSize = true;
            lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            txtPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtPassword.Name = "txtPassword";
            txtPassword.UseSystemPasswordChar = true;
            // 
            // btnSave
            // 
            btnSave.Anchor = AnchorStyles.Right;
            btnSave.AutoSize = true;
            btnSave.Name = "btnSave";
            btnSave.Tag = "Accent";
            btnSave.Text = "Save";
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Left;
            btnCancel.AutoSize = true;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            // 
            // CreateAdminForm
            // 
            AcceptButton = btnSave;
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(460, 240);
            Controls.Add(tableLayoutPanel1);
            Name = "CreateAdminForm";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Create Administrator";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
