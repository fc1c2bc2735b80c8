using Newtonsoft.Json.Linq;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Properties;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// Asks for a licence key and has the licence portal check it for this machine. The dialog
    /// ends with OK only once the portal answers "valid" and the licence is stored.
    /// </summary>
    public class Activation : Form
    {
        /// <summary>
        /// One client is shared by every Activation dialog, so connections are reused instead of
        /// opened per check.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        private IContainer? components;
        private TableLayoutPanel tableLayoutPanel1 = null!;
        private Label lblTitle = null!;
        private Label lblKey = null!;
        private TextBox txtLicenseKey = null!;
        private Button btnActivate = null!;
        private Button btnExit = null!;

        public Activation()
        {
            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);
            btnActivate.Click += BtnActivate_Click;
            btnExit.Click += (s, e) => Close();
        }

        private async void BtnActivate_Click(object? sender, EventArgs e)
        {
            // Disabled while the check runs so a second click cannot start a second request; the
            // finally turns it back on even if the check throws.
            btnActivate.Enabled = false;
            try
            {
                if (await ActivateAsync(txtLicenseKey.Text.Trim()))
                {
                    // ExpiryDate is read only after ActivateAsync has stored it.
                    MessageBox.Show($"The licence is active until {Settings.Default.ExpiryDate:d}.", "Activated", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            finally
            {
                btnActivate.Enabled = true;
            }
        }

        /// <summary>
        /// Asks the portal about the key. A valid answer is stored as LoginForm stores it; any other
        /// answer, or no answer, is shown to the operator and leaves the licence as it was.
        /// </summary>
        internal async Task<bool> ActivateAsync(string key)
        {
            var notifications = AppServices.Default.Notifications;
            if (string.IsNullOrWhiteSpace(key))
            {
                notifications.ShowMessage("Please enter your licence key.", "Activation", NotificationType.Warning);
                return false;
            }

            JObject json;
            try
            {
                // PortalURL must end with a slash, since the path is appended directly. Key and
                // hardware id are escaped so characters like '&' cannot split the query.
                string url = $"{Settings.Default.PortalURL}api/check_license.php?key={Uri.EscapeDataString(key)}&hwid={Uri.EscapeDataString(LoginForm.GetHardwareId())}";
                HttpResponseMessage response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                // The body is decrypted before parsing. An empty or blank result counts as a
                // failed request and ends in the catch below.
                string? responseBody = EncryptionHelper.Decrypt(await response.Content.ReadAsStringAsync());
                if (string.IsNullOrWhiteSpace(responseBody))
                    throw new Exception("Empty or invalid response from authentication server (decryption failed).");
                json = JObject.Parse(responseBody);
            }
            catch (Exception ex)
            {
                notifications.ShowMessage($"Could not reach the licence server. Please check your internet connection.\n\nError: {ex.Message}", "Activation Failed", NotificationType.Error);
                return false;
            }

            // A missing status becomes empty, and anything but exactly "valid" is refused.
            string status = (string?)json["status"] ?? string.Empty;
            if (status != "valid")
            {
                notifications.ShowMessage((string?)json["message"] ?? "The licence key was refused.", $"Status: {status}", NotificationType.Error);
                return false;
            }

            var data = json["data"]!;
            // A missing or unreadable expiry falls back to 30 days from now.
            if (!DateTime.TryParse(data["expires_on"]?.ToString(), out DateTime expiry)) expiry = DateTime.Now.AddDays(30);
            // Days become seconds: 30 days is 30 × 86400 = 2592000, the same as the fallback.
            long limitSecs = long.TryParse(data["allowed_usage_days"]?.ToString(), out long days) ? days * 24L * 3600L : 2592000;
            Settings.Default.IsActivated = true;
            Settings.Default.LicenseKey = key;
            Settings.Default.ExpiryDate = expiry;
            // The grant counts from the seconds already used: 1000 used plus 2592000 stores
            // 2593000.
            Settings.Default.AllowedUsageSeconds = Settings.Default.TotalSecondsUsed + limitSecs;
            Settings.Default.LastKnownTime = DateTime.UtcNow;
            Settings.Default.Save();
            SettingsBackupService.SaveBackup();
            return true;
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
            lblTitle = new Label();
            lblKey = new Label();
            txtLicenseKey = new TextBox();
            btnActivate = new Button();
            btnExit = new Button();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            tableLayoutPanel1.Controls.Add(lblTitle, 0, 0);
            tableLayoutPanel1.Controls.Add(lblKey, 0, 1);
            tableLayoutPanel1.Controls.Add(txtLicenseKey, 1, 1);
            tableLayoutPanel1.Controls.Add(btnActivate, 0, 2);
            tableLayoutPanel1.Controls.Add(btnExit, 1, 2);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            // 
            // lblTitle
            // 
            lblTitle.Anchor = AnchorStyles.None;
            lblTitle.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblTitle, 2);
            lblTitle.Tag = "Header";
            lblTitle.Text = "Activate Snooker Manager POS";
            // 
            // lblKey
            // 
            lblKey.Anchor = AnchorStyles.Right;
            lblKey.AutoSize = true;
            lblKey.Text = "Licence key:";
            // 
            // txtLicenseKey
            // 
            txtLicenseKey.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtLicenseKey.Name = "txtLicenseKey";
            // 
            // btnActivate
            // 
            btnActivate.Anchor = AnchorStyles.Right;
            btnActivate.AutoSize = true;
            btnActivate.Name = "btnActivate";
            btnActivate.Tag = "Accent";
            btnActivate.Text = "Activate";
            // 
            // btnExit
            // 
            btnExit.Anchor = AnchorStyles.Left;
            btnExit.AutoSize = true;
            btnExit.Name = "btnExit";
            btnExit.Text = "Exit";
            // 
            // Activation
            // 
            AcceptButton = btnActivate;
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(520, 220);
            Controls.Add(tableLayoutPanel1);
            Name = "Activation";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Licence Activation";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
