/*
 * Authenticates an operator, but first, when a license key has been saved, checks that key online
 * against the portal. BtnLogin_Click drives the whole flow in order: it validates the name, runs
 * the online license check (or an offline fallback guarded by a clock check), checks lockout and
 * credentials, writes an audit entry, may open a cash shift, and then closes with DialogResult.OK.
 * A valid license response is written into Settings.Default and the configuration service, then
 * saved and backed up. The forgot-password link compares a typed key with the saved one before
 * opening the admin reset form.
 */
using Newtonsoft.Json.Linq;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Helper;
using Snooker_Manager_POS.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Http;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    public partial class LoginForm : Form
    {
        /// <summary>
        /// Set once in the constructor; every handler reaches configuration, users, shifts and the
        /// audit logger through it.
        /// </summary>
        private readonly IAppServices _services;

        private IContainer? components;
        private TableLayoutPanel tableLayoutPanel1 = null!;
        private PictureBox pictureBox1 = null!;
        private Label lblTitle = null!;
        private Label label2 = null!;
        private TextBox txtUsername = null!;
        private Button btnLogin = null!;
        private TextBox txtPassword = null!;
        private Label label3 = null!;
        private LinkLabel linkForgotPassword = null!;
        private Label lblFooter = null!;

        /// <summary>
        /// Static, so every instance of the form and every click reuses one HttpClient for license
        /// checks.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public LoginForm(IAppServices? services = null)
        {
            InitializeComponent();

            // Null coalescing keeps the no-arg / designer ctor working.
            _services = services ?? AppServices.Default;

            // Runs after InitializeComponent, so the controls it may restyle already exist.
            ThemeManager.ApplyThemeToForm(this);

            // The footer shows ContactInfo. A valid license response can overwrite that value, and
            // the new text shows the next time the form is built. A missing value gives an empty
            // footer.
            lblFooter.Text = _services.Configuration.GetConfigValue("ContactInfo", null) ?? string.Empty;

            // Only these two handlers are wired here; the Enter-key handlers are wired in
            // InitializeComponent.
            btnLogin.Click += BtnLogin_Click;
            linkForgotPassword.LinkClicked += LinkForgotPassword_LinkClicked;
        }

        /// <summary>
        /// Async void click handler. The button stays disabled and the title changed for the whole
        /// run, and both are restored in finally. It returns without closing the form on an invalid
        /// name, a rejected license, a clock rollback, a lockout or wrong credentials.
        /// </summary>
        private async void BtnLogin_Click(object? sender, EventArgs e)
        {
            // Only the username is trimmed, so leading or trailing spaces in the password still
            // count.
            string username = txtUsername.Text.Trim();
            string password = txtPassword.Text;

            // The name is checked before any network or lockout work, so a rejected name triggers
            // neither.
            if (!InputValidators.IsAlphaAndSpaces(username))
            {
                MessageBox.Show("Username may only contain letters, digits, hyphens, parentheses and spaces (no quotes).", "Invalid Username", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtUsername.Focus();
                return;
            }

            btnLogin.Enabled = false;
            this.Text = "Logging in... Verifying License...";

            try
            {
            // Online license verification
            string? savedKey = Settings.Default.LicenseKey;
            // The online check runs only when a key has been saved. With no key, the flow goes
            // straight to the lockout and credential checks.
            if (!string.IsNullOrWhiteSpace(savedKey))
            {
                string hwid = GetHardwareId();
                // Key and hardware id are URL-escaped. The path is appended directly to PortalURL,
                // so that setting must end with a slash.
                string url = $"{Settings.Default.PortalURL}api/check_license.php?key={Uri.EscapeDataString(savedKey)}&hwid={Uri.EscapeDataString(hwid)}";
                try
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    response.EnsureSuccessStatusCode();
                    // The body is decrypted before parsing. An empty result becomes an exception,
                    // so it falls into the offline catch below instead of failing inside JSON
                    // parsing.
                    string responseBody = EncryptionHelper.Decrypt(await response.Content.ReadAsStringAsync());
                    if (string.IsNullOrWhiteSpace(responseBody))
                    {
                        throw new Exception("Empty or invalid response from authentication server (decryption failed).");
                    }
                    JObject json = JObject.Parse(responseBody);

                    string validityStatus = (string)json["status"]!;
                    string message = (string)json["message"]!;

                    // Any status other than "valid", including a missing one, takes the rejection
                    // branch.
                    if (validityStatus == "valid")
                    {
                        // Update license details
                        var data = json["data"]!;
                        // The casts throw when a field is missing or of the wrong type, which
                        // sends the whole check to the offline catch, even though some values may
                        // already be set.
                        Settings.Default.ExpiryDate = (DateTime)data["expires_on"]!;
                        _services.Configuration.SetConfigValue("ClubName", (string)data["club_name"]!);
                        _services.Configuration.SetConfigValue("ClubOwnerContact", (string)data["client_phone"]!);
                        _services.Configuration.SetConfigValue("ClubAddress", (string)data["client_city"]!);
                        if (!DateTime.TryParse(data?["expires_on"]?.ToString(), out DateTime exp)) exp = DateTime.Now.AddDays(30);
                        // The allowance is a ceiling on the running usage counter: the new value
                        // is TotalSecondsUsed plus the granted days in seconds. For example, 10
                        // days gives 10*24*3600 = 864,000 s added. A missing or non-numeric
                        // allowed_usage_days grants 2,592,000 s.
                        long limitSecs;
                        if (long.TryParse(data?["allowed_usage_days"]?.ToString(), out long parsedDays)) limitSecs = parsedDays * 24L * 3600L;
                        else limitSecs = 2592000; // 30 days in seconds
                        Settings.Default.AllowedUsageSeconds = Settings.Default.TotalSecondsUsed + limitSecs;
                        // is_pro is stored as the JSON token's text form.
                        _services.Configuration.SetConfigValue("IsPro", data["is_pro"]!.ToString());
                        if (data["developer_info"] != null)
                        {
                            // ContactInfo is replaced only when the response carries
                            // developer_info.
                            _services.Configuration.SetConfigValue("ContactInfo", (string)data["developer_info"]!);
                        }
                        // Saving first and then backing up keeps the backup in step with the new
                        // license values.
                        Settings.Default.Save();
                        SettingsBackupService.SaveBackup();
                    }
                    else
                    {
                        // A rejected license sets the usage allowance to zero. The zero is
                        // persisted and backed up before the server's message is shown, and login
                        // stops.
                        Settings.Default.AllowedUsageSeconds = 0;
                        Settings.Default.Save();
                        SettingsBackupService.SaveBackup();
                        MessageBox.Show(message, $"Status: {validityStatus}", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Offline mode: check for clock tampering
                    if (Settings.Default.LastKnownTime != default)
                    {
                        // Reached on any failure above: network, non-success status, decryption,
                        // parsing or missing fields. Login is blocked only when the clock is more
                        // than five minutes behind the last recorded UTC time. For example, with
                        // LastKnownTime at 12:00, a clock reading 11:54 blocks and 11:56 passes. A
                        // default LastKnownTime skips the check.
                        if (DateTime.UtcNow < Settings.Default.LastKnownTime.AddMinutes(-5))
                        {
                            MessageBox.Show("System clock appears to have been tampered with. Please correct your system date and time or connect to the internet for license verification.", "Clock Tampering Detected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }

                    // Login then continues on the cached settings, and the warning includes the
                    // exception text.
                    MessageBox.Show($"Could not verify license status online. Please check your internet connection. The application will continue using cached information.\n\nError: {ex.Message}", "Offline Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Lockout is checked after licensing and before credentials, so a locked-out name
            // never reaches Login.
            if (AuthManager.IsLockedOut(username))
            {
                TimeSpan remaining = AuthManager.GetRemainingLockout(username);
                MessageBox.Show($"Account temporarily locked due to too many failed attempts. Try again in {remaining.Minutes}m {remaining.Seconds}s.", "Account Locked", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtPassword.Clear();
                return;
            }

            // The shift step below reads AuthManager.CurrentUser after this call and skips when it
            // is null.
            if (AuthManager.Login(username, password, _services.Users))
            {
                _services.CreateAuditLogger().LogLogin(username, true);
                // Open the operator's shift (with a cash drop) if shifts are enabled and none is open.
                try
                {
                    // Opening the shift is best-effort: the empty catch swallows any failure here,
                    // and login still succeeds.
                    var cfg = _services.Configuration.GetClubConfiguration();
                    if (cfg.ShiftsEnabled)
                    {
                        var u = AuthManager.CurrentUser;
                        if (u != null && !_services.Shifts.HasActiveShift(u.Id))
                        {
                            decimal startFloat = 0m;
                            if (cfg.CashReconciliationEnabled)
                            {
                                string? input = Microsoft.VisualBasic.Interaction.InputBox(
                                    "Enter the starting cash in drawer (or 0 to skip):",
                                    "Start Shift — Cash Count",
                                    "0");
                                // Cancelled or unparsable input leaves the float at 0, and
                                // negatives are clamped. For example, "-50" gives 0 and "125.5"
                                // gives 125.5 under the current culture.
                                if (!string.IsNullOrEmpty(input) && decimal.TryParse(input, out decimal v))
                                    startFloat = Math.Max(0m, v);
                            }
                            // The typed name is stored when the user record has no username.
                            _services.Shifts.Insert(u.Id, u.Username ?? username, startFloat);
                        }
                    }
                }
                catch { /* ignore */ }

                // The caller that showed this dialog reads OK as a successful login.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                _services.CreateAuditLogger().LogLogin(username, false);
                MessageBox.Show("Invalid username or password.", "Login Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtPassword.Clear();
                txtUsername.Focus();
                txtUsername.SelectAll();
            }
            }
            finally
            {
                // Runs on every exit from the try, including the early returns for a rejected
                // license, clock rollback and lockout.
                btnLogin.Enabled = true;
                this.Text = "Login";
            }
        }

        private void LinkForgotPassword_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            string? key = Microsoft.VisualBasic.Interaction.InputBox("To reset the admin password, please enter your full software license key:", "Admin Password Reset", "");
            if (string.IsNullOrWhiteSpace(key)) return;

            // This is an exact string comparison with the saved key. Blank input has already
            // returned, so a blank saved key can never match.
            if (key == Settings.Default.LicenseKey)
            {
                MessageBox.Show("License key verified. You can now reset the administrator password.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The reset form is disposed by the using block once its dialog closes. The
                // success message depends only on its returning OK.
                using (var resetForm = new CreateAdminForm(resetPasswordMode: true, _services))
                {
                    resetForm.Text = "Reset Admin Password";
                    if (resetForm.ShowDialog() == DialogResult.OK)
                    {
                        MessageBox.Show("Admin password has been reset successfully. Please log in with the new credentials.", "Password Reset", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                MessageBox.Show("The license key entered is incorrect. Password reset failed.", "Verification Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A stable identifier of this machine for the licence portal: a hash of the machine id that
        /// the operating system keeps (the Windows MachineGuid, or /etc/machine-id elsewhere), so it
        /// survives reinstalls of the program.
        /// </summary>
        internal static string GetHardwareId()
        {
            string? machineId = null;
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // The 64-bit registry view is requested so a 32-bit process reads the same
                    // MachineGuid as a 64-bit one.
                    using var key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)
                        .OpenSubKey(@"SOFTWARE\Microsoft\Cryptography");
                    machineId = key?.GetValue("MachineGuid") as string;
                }
                else if (System.IO.File.Exists("/etc/machine-id"))
                {
                    machineId = System.IO.File.ReadAllText("/etc/machine-id").Trim();
                }
            }
            catch { /* fall back to the machine name below */ }

            // The machine name is used when nothing was read, for example when the registry read
            // fails or a non-Windows system has no /etc/machine-id.
            if (string.IsNullOrEmpty(machineId)) machineId = Environment.MachineName;
            byte[] hash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(machineId));
            // Only the first 16 of the 32 hash bytes are used, giving 32 uppercase hex characters
            // once the dashes are removed.
            return BitConverter.ToString(hash, 0, 16).Replace("-", string.Empty);
        }

        private void txtUsername_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtPassword.Focus();
                // Suppressing the key press keeps the Enter key from also being handled by the
                // text box.
                e.SuppressKeyPress = true;
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Pressing Enter in the password box runs the same login handler as the button.
                BtnLogin_Click(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 2-column, 7-row table: logo and title in percent rows, then four fixed 40-pixel
        /// rows for username, password, forgot link and login button, and the footer in a final
        /// percent row. It also wires the Enter-key handlers for both text boxes.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginForm));
            tableLayoutPanel1 = new TableLayoutPanel();
            pictureBox1 = new PictureBox();
            lblTitle = new Label();
            label2 = new Label();
            txtUsername = new TextBox();
            btnLogin = new Button();
            txtPassword = new TextBox();
            label3 = new Label();
            linkForgotPassword = new LinkLabel();
            lblFooter = new Label();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 39.871796F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60.128204F));
            tableLayoutPanel1.Controls.Add(pictureBox1, 0, 0);
            tableLayoutPanel1.Controls.Add(lblTitle, 0, 1);
            tableLayoutPanel1.Controls.Add(label2, 0, 2);
            tableLayoutPanel1.Controls.Add(txtUsername, 1, 2);
            tableLayoutPanel1.Controls.Add(btnLogin, 0, 5);
            tableLayoutPanel1.Controls.Add(txtPassword, 1, 3);
            tableLayoutPanel1.Controls.Add(label3, 0, 3);
            tableLayoutPanel1.Controls.Add(linkForgotPassword, 0, 4);
            tableLayoutPanel1.Controls.Add(lblFooter, 0, 6);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(10, 10);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 7;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            tableLayoutPanel1.Size = new Size(780, 430);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = AnchorStyles.None;
            tableLayoutPanel1.SetColumnSpan(pictureBox1, 2);
            pictureBox1.ErrorImage = Resources.IxviVio_Main_Logo;
            pictureBox1.Image = Resources.IxviVio_Main_Logo;
            pictureBox1.InitialImage = Resources.IxviVio_Main_Logo;
            pictureBox1.Location = new Point(340, 13);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(100, 82);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // lblTitle
            // 
            lblTitle.Anchor = AnchorStyles.None;
            lblTitle.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblTitle, 2);
            lblTitle.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblTitle.Location = new Point(315, 124);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(150, 21);
            lblTitle.TabIndex = 1;
            lblTitle.Tag = "Header";
            lblTitle.Text = "IxviVio";
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Location = new Point(242, 174);
            label2.Name = "label2";
            label2.Size = new Size(66, 15);
            label2.TabIndex = 2;
            label2.Text = "Username: ";
            // 
            // txtUsername
            // 
            txtUsername.Anchor = AnchorStyles.Left;
            txtUsername.Location = new Point(314, 170);
            txtUsername.Name = "txtUsername";
            txtUsername.Size = new Size(182, 23);
            txtUsername.TabIndex = 3;
            txtUsername.KeyDown += txtUsername_KeyDown;
            // 
            // btnLogin
            // 
            btnLogin.Anchor = AnchorStyles.None;
            btnLogin.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(btnLogin, 2);
            btnLogin.Location = new Point(345, 285);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new Size(90, 34);
            btnLogin.TabIndex = 5;
            btnLogin.Text = "Login";
            btnLogin.UseVisualStyleBackColor = true;
            // 
            // txtPassword
            // 
            txtPassword.Anchor = AnchorStyles.Left;
            txtPassword.Location = new Point(314, 210);
            txtPassword.Name = "txtPassword";
            txtPassword.Size = new Size(182, 23);
            txtPassword.TabIndex = 3;
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.KeyDown += txtPassword_KeyDown;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new Point(245, 214);
            label3.Name = "label3";
            label3.Size = new Size(63, 15);
            label3.TabIndex = 2;
            label3.Text = "Password: ";
            // 
            // linkForgotPassword
            // 
            linkForgotPassword.Anchor = AnchorStyles.None;
            linkForgotPassword.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(linkForgotPassword, 2);
            linkForgotPassword.LinkColor = Color.FromArgb(192, 255, 255);
            linkForgotPassword.Location = new Point(340, 254);
            linkForgotPassword.Name = "linkForgotPassword";
            linkForgotPassword.Size = new Size(100, 15);
            linkForgotPassword.TabIndex = 6;
            linkForgotPassword.TabStop = true;
            linkForgotPassword.Text = "Forgot Password?";
            // 
            // lblFooter
            // 
            lblFooter.Anchor = AnchorStyles.None;
            lblFooter.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblFooter, 2);
            lblFooter.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFooter.Location = new Point(315, 365);
            lblFooter.Name = "lblFooter";
            lblFooter.Size = new Size(150, 21);
            lblFooter.TabIndex = 1;
            lblFooter.Tag = "SubHeader";
            lblFooter.Text = "IxviVio";
            // 
            // LoginForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(tableLayoutPanel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "LoginForm";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Login";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
        }
    }
}
