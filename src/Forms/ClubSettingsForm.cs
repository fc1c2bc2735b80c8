using Snooker_Manager_POS.Logic;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// Edits the club's details that the login, the dashboard and the receipts show: its name,
    /// address, the owner's contact and the contact line.
    /// </summary>
    public class ClubSettingsForm : Form
    {
        private readonly IAppServices _services;

        private IContainer? components;
        private TableLayoutPanel tableLayoutPanel1 = null!;
        private Label lblClubName = null!;
        private TextBox txtClubName = null!;
        private Label lblClubAddress = null!;
        private TextBox txtClubAddress = null!;
        private Label lblClubOwnerContact = null!;
        private TextBox txtClubOwnerContact = null!;
        private Label lblContactInfo = null!;
        private TextBox txtContactInfo = null!;
        private Button btnSave = null!;
        private Button btnCancel = null!;

        public ClubSettingsForm(IAppServices services)
        {
            // The form reads and writes through these services, so it cannot work without them.
            _services = services ?? throw new ArgumentNullException(nameof(services));

            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);

            var club = _services.Configuration.GetClubConfiguration();
            txtClubName.Text = club.ClubName;
            txtClubAddress.Text = club.ClubAddress;
            txtClubOwnerContact.Text = club.ClubOwnerContact;
            txtContactInfo.Text = club.ContactInfo;

            // There is no validation: blank fields are stored, and whitespace-only text becomes an
            // empty string after Trim.
            btnSave.Click += (s, e) =>
            {
                Save();
                DialogResult = DialogResult.OK;
                Close();
            };
            // Closes without saving. A modal form closed this way returns Cancel.
            btnCancel.Click += (s, e) => Close();
        }

        /// <summary>
        /// Stores the four details as the configuration keys that the other screens read.
        /// </summary>
        internal void Save()
        {
            var config = _services.Configuration;
            // These key names must match the ones the other screens read, or the change will not
            // show there.
            config.SetConfigValue("ClubName", txtClubName.Text.Trim());
            config.SetConfigValue("ClubAddress", txtClubAddress.Text.Trim());
            config.SetConfigValue("ClubOwnerContact", txtClubOwnerContact.Text.Trim());
            config.SetConfigValue("ContactInfo", txtContactInfo.Text.Trim());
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
            tableLayoutPanel1 = new TableLayoutPanel();
            lblClubName = new Label();
            txtClubName = new TextBox();
            lblClubAddress = new Label();
            txtClubAddress = new TextBox();
            lblClubOwnerContact = new Label();
            txtClubOwnerContact = new TextBox();
            lblContactInfo = new Label();
            txtContactInfo = new TextBox();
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
            tableLayoutPanel1.Controls.Add(lblClubName, 0, 0);
            tableLayoutPanel1.Controls.Add(txtClubName, 1, 0);
            tableLayoutPanel1.Controls.Add(lblClubAddress, 0, 1);
            tableLayoutPanel1.Controls.Add(txtClubAddress, 1, 1);
            tableLayoutPanel1.Controls.Add(lblClubOwnerContact, 0, 2);
            tableLayoutPanel1.Controls.Add(txtClubOwnerContact, 1, 2);
            tableLayoutPanel1.Controls.Add(lblContactInfo, 0, 3);
            tableLayoutPanel1.Controls.Add(txtContactInfo, 1, 3);
            tableLayoutPanel1.Controls.Add(btnSave, 0, 4);
            tableLayoutPanel1.Controls.Add(btnCancel, 1, 4);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.RowCount = 5;
            for (int row = 0; row < 4; row++) tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            // 
            // labels and boxes
            // 
            lblClubName.Anchor = AnchorStyles.Right;
            lblClubName.AutoSize = true;
            lblClubName.Text = "Club Name:";
            txtClubName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtClubName.Name = "txtClubName";
            lblClubAddress.Anchor = AnchorStyles.Right;
            lblClubAddress.AutoSize = true;
            lblClubAddress.Text = "Address:";
            txtClubAddress.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtClubAddress.Name = "txtClubAddress";
            lblClubOwnerContact.Anchor = AnchorStyles.Right;
            lblClubOwnerContact.AutoSize = true;
            lblClubOwnerContact.Text = "Owner Contact:";
            txtClubOwnerContact.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtClubOwnerContact.Name = "txtClubOwnerContact";
            lblContactInfo.Anchor = AnchorStyles.Right;
            lblContactInfo.AutoSize = true;
            lblContactInfo.Text = "Contact Info:";
            txtContactInfo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtContactInfo.Name = "txtContactInfo";
            // 
            // btnSave
            // 
            btnSave.Anchor = AnchorStyles.Right;
            btnSave.Name = "btnSave";
            btnSave.Tag = "Accent";
            btnSave.Text = "Save";
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Left;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            // 
            // ClubSettingsForm
            // 
            AcceptButton = btnSave;
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(560, 280);
            Controls.Add(tableLayoutPanel1);
            Name = "ClubSettingsForm";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Club Details";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
