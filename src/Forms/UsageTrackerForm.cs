/*
 * Counts how long the application runs, one minute at a time, from a form that is never visible,
 * and shuts the application when an allowed total is reached. The timer is created already enabled
 * in InitializeComponent. Each tick adds 60 seconds to a persisted counter, then saves the
 * settings and a backup. When the limit is met, it clears activation, warns the operator and
 * closes the main form. Closing this form also closes the main form, so the two end together.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Snooker_Manager_POS.Properties;
using Snooker_Manager_POS.Logic;

namespace Snooker_Manager_POS.Forms
{
    public class UsageTrackerForm : Form
    {
        private readonly Form _mainForm;
        /// <summary>
        /// Seconds added on each tick. This must stay equal to the timer's 60000 ms interval, or
        /// the stored total drifts from real running time.
        /// </summary>
        private const int TickIntervalSeconds = 60;

        private IContainer components = null;
        private System.Windows.Forms.Timer usageTimer;

        public UsageTrackerForm(Form mainDashboardForm)
        {
            InitializeComponent();
            _mainForm = mainDashboardForm;
            this.Load += UsageTrackerForm_Load;
            this.FormClosing += UsageTrackerForm_FormClosing;
            usageTimer.Tick += UsageTimer_Tick;
        }

        private void UsageTrackerForm_Load(object sender, EventArgs e)
        {
            // The form has zero opacity and no taskbar entry. Hiding it on load keeps it off
            // screen while its timer keeps firing.
            this.Hide();
        }

        private void UsageTimer_Tick(object sender, EventArgs e)
        {
            // Increment the counter
            Settings.Default.TotalSecondsUsed = checked(Settings.Default.TotalSecondsUsed + TickIntervalSeconds);
            Settings.Default.Save();
            SettingsBackupService.SaveBackup();

            // With >= the limit trips on the tick that reaches or passes it. For example, with
            // 3600 allowed it trips on the 60th tick (3540 + 60).
            if (Settings.Default.TotalSecondsUsed >= Settings.Default.AllowedUsageSeconds)
            {
                // Disable activation if limit is exceeded
                usageTimer.Stop();
                // The cleared flag is saved and backed up before the message box, so it persists
                // even if the process ends while the dialog is open.
                Settings.Default.IsActivated = false;
                Settings.Default.Save();
                SettingsBackupService.SaveBackup();

                MessageBox.Show("Unauthorized Usage. Please renew your license to continue.", "Usage Limit Exceeded", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // Close the entire application immediately
                _mainForm.Close();
            }
        }

        private void UsageTrackerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This close may itself have been triggered by the main form closing. Calling Close on
            // a disposed form throws ObjectDisposedException.
            if (!_mainForm.IsDisposed)
            {
                _mainForm.Close();
            }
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
            components = new Container();
            usageTimer = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // 
            // usageTimer
            // 
            usageTimer.Enabled = true;
            usageTimer.Interval = 60000;
            // 
            // UsageTrackerForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(229, 125);
            FormBorderStyle = FormBorderStyle.None;
            Name = "UsageTrackerForm";
            Opacity = 0D;
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "mvsc.exe";
            WindowState = FormWindowState.Minimized;
            ResumeLayout(false);
        }
    }
}
