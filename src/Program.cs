using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

using Microsoft.Win32;
using System.IO;
using System.Management;
using Snooker_Manager_POS.Models;
using System.Configuration;
using Newtonsoft.Json.Linq;

namespace Snooker_Manager_POS
{
    static class Program
    {
        /// <summary>
        /// One shared client, reused for every license check.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, otherwise WinForms throws
            // InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);

            RunApplicationFlow();
        }

        private static void RunApplicationFlow()
        {
            try
            {
                // Runs first because every later step reads Properties.Settings.
                if (!EnsureConfigurationHealthy())
                {
                    // Relaunch the process so settings can be recreated safely.
                    Application.Restart();
                    // Restart launches a new instance, and Exit stops this one so no further
                    // startup code runs here.
                    Environment.Exit(0);
                    return;
                }

                // Check DB integrity before starting
                if (!DatabaseService.PerformIntegrityCheck(DatabaseService.GetDefaultDatabasePath(), out string err))
                {
                    MessageBox.Show($"CRITICAL ERROR: The database appears to be corrupted.\n\nDetails: {err}\n\nThis may have happened due to a power failure. Please contact support or restore from a recent backup.", 
                        "Database Startup Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning from here ends the application without opening any window.
                    return;
                }

                // ══════════════════════════════════════════════════════
                //  COMPOSITION ROOT — the only place wiring is done.
                // ══════════════════════════════════════════════════════
                // ── Step 1: Create concrete service instances ──
                IDatabaseService db;
                // A missing TerminalMode means Standalone. Any value other than "Terminal"
                // (case-insensitive) also uses the local database.
                string terminalMode = ConfigurationManager.AppSettings["TerminalMode"] ?? "Standalone";
                if (terminalMode.Equals("Terminal", StringComparison.OrdinalIgnoreCase))
                {
                    // Falls back to a local server address when ServerUrl is not configured.
                    string serverUrl = ConfigurationManager.AppSettings["ServerUrl"] ?? "http://localhost:5000";
                    db = new RemoteDatabaseService(serverUrl);
                }
                else
                {
                    DatabaseService.CloseAllConnections(); // release WAL / shm file locks before use
                    db = new DatabaseService();
                }

                ILogger logger = new FileLogger();
                INotificationService notifications = new MessageBoxNotificationService();
                IAppServices services = new AppServices(db, notifications, logger);

                // Register globally so WinForms event handlers can call AppServices.Instance
                AppServices.SetDefault(services);

                // Run Settings Upgrade to keep existing configurations
                services.Configuration.MigrateSettingsIfNeeded();

                // ── Step 2: Apply defaults for config keys and theme — AFTER db is ready ──
                services.Configuration.EnsureConfigDefaults();
                // Falls back to the Light theme when no theme is stored.
                AppTheme.Initialize(services.Configuration.GetConfigValue("Theme") ?? "Light");

                // ── Step 3: Configure shared services — AFTER DB config is loaded ──
                PrintingLogic.Configure(notifications, logger);

                logger.LogInformation($"Composition root initialised. Mode: {terminalMode}");

                // ══════════════════════════════════════════════════════
                //  APPLICATION FLOW
                // ══════════════════════════════════════════════════════
                BackupManager.PerformAutomaticBackup(
                    services.Configuration.GetConfigValue("BackupDirectory"), db, logger);

                // Check license or show activation form
                if (!IsLicenseValid().GetAwaiter().GetResult())
                {
                    using (Activation activationForm = new Activation())
                    {
                        // Any result other than OK, including closing the dialog, ends the
                        // application.
                        if (activationForm.ShowDialog() != DialogResult.OK)
                        {
                            return; // Exit app if not activated
                        }
                    }
                }

                // Check for users. If none exist, create the first Admin.
                var users = services.Users.GetAll();
                // The check looks for an Admin specifically, so existing users of other roles
                // still trigger first-time setup.
                if (!users.Any(u => u.Role == UserRole.Admin))
                {
                    MessageBox.Show("Welcome to Snooker POS! As this is the first run, you must create an administrator account.", "First-Time Setup", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    using (var createAdminForm = new CreateAdminForm(false, services))
                    {
                        if (createAdminForm.ShowDialog() != DialogResult.OK)
                        {
                            return; // Exit app if setup is not completed
                        }
                        users = services.Users.GetAll(); // reload after admin created
                    }

                    // Prompt for backup path if not configured
                    if (string.IsNullOrEmpty(services.Configuration.GetConfigValue("BackupDirectory")))
                    {
                        // The backup folder is asked for only during this first-admin setup.
                        // Otherwise it is read from configuration.
                        MessageBox.Show("To protect your data, please select a default folder for automatic daily backups.", "Setup Backups", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        BackupManager.PromptAndSetBackupDirectory(services.Configuration, notifications);
                    }
                }

                // Each pass shows the login screen. Cancelling login ends the loop and the
                // application.
                while (true)
                {
                    using (var loginForm = new LoginForm())
                    {
                        if (loginForm.ShowDialog() != DialogResult.OK)
                        {
                            break;
                        }

                        var dashboard = new DashboardForm(services);
                        // Shown non-modally beside the dashboard, and disposed when this pass of
                        // the loop ends.
                        using var tracker = new UsageTrackerForm(dashboard);
                        tracker.Show();
                        // Blocks until the dashboard closes. Each login starts a fresh message
                        // loop.
                        Application.Run(dashboard);

                        // Closing the dashboard while still logged in ends the application;
                        // after a logout the login screen is shown again.
                        if (AuthManager.IsLoggedIn)
                        {
                            // Logout runs before leaving so no login state remains.
                            AuthManager.Logout();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception reaching here is shown with its stack trace, then Main returns and
                // the process ends.
                MessageBox.Show($"FATAL APPLICATION ERROR: {ex.Message}\n\nStack Trace:\n{ex.StackTrace}", 
                    "Application Crash", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static async Task<bool> IsLicenseValid()
        {
            // Returns false without a message; the caller then shows the activation form.
            if (!Properties.Settings.Default.IsActivated) return false;

            // 1. Check Usage Time (Local Limit)
            if (Properties.Settings.Default.TotalSecondsUsed >= Properties.Settings.Default.AllowedUsageSeconds)
            {
                // Uses >=, so reaching exactly the allowed seconds already counts as expired.
                MessageBox.Show("Usage time limit exceeded. Please renew your license.", "License Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            DateTime lastKnown = Properties.Settings.Default.LastKnownTime;
            // Both values are UTC, because LastKnownTime is stored from DateTime.UtcNow below.
            DateTime currentLocalTime = DateTime.UtcNow;

            // 2. Anti-Tamper: Check if system clock was moved back
            if (currentLocalTime < lastKnown)
            {
                // Fails whenever the clock reads earlier than the last successful check.
                MessageBox.Show("System clock tampering detected. Please set your computer's date and time correctly and connect to the internet to re-validate.", "License Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // 3. Fetch Time (Network or Fallback)
            DateTime networkDate;
            try
            {
                // Fetch actual UTC time from the license portal
                string url = Properties.Settings.Default.PortalURL + "api/get_time.php";
                // Built by plain concatenation, so PortalURL must end with "/".
                string json = await client.GetStringAsync(url);
                JObject data = JObject.Parse(json);
                // Only the date is kept, so expiry is compared by whole days.
                networkDate = ((DateTime)data["current_utc_date"]).Date;
            }
            catch
            {
                // If network connectivity is lost, do not block the user.
                // We fallback to the local UTC clock.
                MessageBox.Show("You are not Connected to The internet. Please Connect to the internet, Other wise software can crash out.", "Network Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Any failure (network, bad JSON, missing field) falls back to the local UTC date.
                // Validation continues after the warning.
                networkDate = currentLocalTime.Date;
            }

            // 4. Compare Dates and Update Timestamp if returning date forward
            DateTime expiry = Properties.Settings.Default.ExpiryDate.Date;
            // Inclusive comparison: expiry on the 10th passes on the 10th and fails on the 11th.
            if (expiry >= networkDate)
            {
                // Update the High-Water Mark in UTC
                Properties.Settings.Default.LastKnownTime = DateTime.UtcNow;
                // Saved before the backup is written, so the backup holds the new LastKnownTime.
                Properties.Settings.Default.Save();
                // Keep a checksummed XML backup so corruption can be detected and recovered
                SettingsBackupService.SaveBackup();
                return true;
            }

            // An expired license returns false without a message, and LastKnownTime is left
            // unchanged.
            return false;
        }

        // ──────────────────────────────────────────────
        //  Settings Corruption Recovery
        // ──────────────────────────────────────────────
        /// <summary>
        /// Checks whether the Settings file is readable. If it's corrupt (e.g. after a power
        /// outage), deletes the bad file and tries to restore it from a backup.
        /// Returns false if a restart is needed so the caller can abort.
        /// </summary>
        private static bool EnsureConfigurationHealthy()
        {
            try
            {
                // Accessing any settings property triggers deserialization of the config file.
                // A corrupted user config file throws ConfigurationErrorsException here.
                _ = Properties.Settings.Default.IsActivated;
                return true;
            }
            catch (ConfigurationErrorsException ex)
            {
                // Find the corrupted file path from the exception or inner exception
                string badFile = null;

                // The file name may sit on the outer exception or on a nested configuration
                // exception.
                if (!string.IsNullOrEmpty(ex.Filename))
                    badFile = ex.Filename;
                else if (ex.InnerException is ConfigurationErrorsException inner && !string.IsNullOrEmpty(inner.Filename))
                    badFile = inner.Filename;

                // Best-effort delete of the corrupt file so we have a clean start
                if (!string.IsNullOrEmpty(badFile) && File.Exists(badFile))
                {
                    // A failed delete is ignored; reload and restore are still attempted.
                    try { File.Delete(badFile); } catch { /* ignore */ }
                }

                // After deleting, try a force reload
                try
                {
                    // Reload drops values already read, so the next access reads from disk again.
                    Properties.Settings.Default.Reload();
                }
                catch { /* will recreate on next access */ }

                // Try to restore from our protected backup
                if (SettingsBackupService.TryRestoreFromBackup())
                {
                    MessageBox.Show(
                        "Your settings file was corrupted due to a power outage or system crash.\n\n" +
                        "All your settings have been automatically restored from a backup.\n\n" +
                        "Your club name, billing modes, backup directory, printer, license, " +
                        "and all other configuration have been recovered. No action needed.",
                        "Settings Restored — Power Outage Recovery",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    // True lets startup continue in this process with the restored values.
                    return true;
                }

                // No backup available (first run after reboot, or manual delete)
                MessageBox.Show(
                    "Your settings file was corrupted (power outage) and no backup was available.\n\n" +
                    "The application will restart with default settings.\n\n" +
                    "Your business data (tables, sessions, members, billing history) is safe.\n\n" +
                    "After restart you will need to reconfigure:\n" +
                    "  • Club name and contact info\n" +
                    "  • Backup directory\n" +
                    "  • Printer settings\n" +
                    "  • Theme and billing mode\n\n" +
                    "This only happens once. Settings will be backed up going forward.",
                    "Settings Recovery — Power Outage",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                // False makes the caller restart the process with default settings.
                return false;
            }
        }
    }
}
