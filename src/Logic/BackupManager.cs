using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Service for creating, saving and cleaning application backups as ZIP archive.
    /// </summary>
    public static class BackupManager
    {
        /// <summary>
        /// Per-user roaming application data; this is the default source folder for every backup
        /// unless a caller passes an override.
        /// </summary>
        private static readonly string AppDataFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Snooker Manager POS");

        /// <summary>
        /// Silent <see cref="INotificationService"/> implementation that logs via
        /// <see cref="ILogger"/> instead of displaying UI.
        /// </summary>
        private sealed class QuietNotifier : INotificationService
        {
            private readonly ILogger _logger;

            public QuietNotifier(ILogger logger)
            {
                _logger = logger;
            }

            public void ShowMessage(string message, string title, NotificationType type)
            {
                if (type == NotificationType.Error)
                    _logger.LogError($"[{title}] {message}");
                else if (type == NotificationType.Warning)
                    _logger.LogWarning($"[{title}] {message}");
            }
        }

        /// <summary>
        /// Opens a folder picker dialog for the user to choose a backup destination,
        /// then persists the selection to the configuration database.
        /// </summary>
        /// <param name="config">Configuration repository for persisting the chosen directory.</param>
        /// <param name="notifier">Notification service for user-facing feedback.</param>
        /// <returns>The selected backup directory path, or <c>null</c> if the user cancelled.</returns>
        /// <exception cref="ArgumentNullException">Thrown when any required parameter is <c>null</c>.</exception>
        public static string? PromptAndSetBackupDirectory(IConfigurationRepository config, INotificationService notifier)
        {
            if (config == null) throw new ArgumentNullException(nameof(config));
            if (notifier == null) throw new ArgumentNullException(nameof(notifier));

            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.Description = "Select a folder to store application backups.";
                // Both conditions are required: an OK result with a blank path would otherwise be
                // saved as the backup directory.
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
                {
                    config.SetConfigValue("BackupDirectory", folderBrowserDialog.SelectedPath);
                    notifier.ShowMessage("Backup directory set to:\n" + folderBrowserDialog.SelectedPath, "Directory Set", NotificationType.Information);
                    return folderBrowserDialog.SelectedPath;
                }
            }
            return null;
        }

        /// <summary>
        /// Performs an automatic daily backup if the configured directory exists and
        /// no backup has been created today yet, then prunes old automatic backups,
        /// keeping the 60 most recent.
        /// </summary>
        /// <param name="backupDir">Target backup directory path.</param>
        /// <param name="dbService">Database service providing the database backup mechanism.</param>
        /// <param name="logger">Logger for error reporting.</param>
        public static void PerformAutomaticBackup(string? backupDir, IDatabaseService dbService, ILogger logger)
        {
            if (dbService == null) throw new ArgumentNullException(nameof(dbService));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            try
            {
                // A missing or unset directory is a silent no-op; automatic backups never create
                // the target folder themselves.
                if (string.IsNullOrEmpty(backupDir) || !Directory.Exists(backupDir))
                    return;

                // One file per local calendar day, e.g. auto-backup_2024-03-07.zip; if that name
                // already exists, the rest of today's automatic run is skipped.
                string todayFilename = $"auto-backup_{DateTime.Now:yyyy-MM-dd}.zip";
                string todayFile = Path.Combine(backupDir, todayFilename);

                if (!File.Exists(todayFile))
                {
                    QuietNotifier quietNotifier = new QuietNotifier(logger);
                    // Pruning runs only after an attempt was made today, so a day with an existing
                    // backup never triggers cleanup.
                    CreateBackup(backupDir, todayFilename, dbService, quietNotifier, logger);
                    CleanupOldBackups(backupDir, logger);
                }
            }
            catch (Exception ex)
            {
                // Any exception is swallowed here so the caller's startup or shutdown flow is
                // never interrupted by a backup failure.
                logger.LogError("Automatic backup failed silently.", ex);
            }
        }

        /// <summary>
        /// Shared backup creation logic used by both the UI command and automatic path.
        /// Creates a ZIP archive containing a snapshot of the SQLite database and app assets.
        /// </summary>
        /// <param name="targetDirectory">Directory to write the backup ZIP into.</param>
        /// <param name="backupFileName">File name for the new backup ZIP.</param>
        /// <param name="dbService">Service that supplies the database backup snapshot.</param>
        /// <param name="notifier">Notification service for user-facing error messages.</param>
        /// <param name="logger">Logger for error and status logging.</param>
        /// <param name="appDataSourceOverride">Optional override for the application data folder path.</param>
        /// <returns><c>true</c> when the backup succeeds; otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException">Thrown when any required parameter is <c>null</c>.</exception>
        public static bool CreateBackup(
            string targetDirectory,
            string backupFileName,
            IDatabaseService dbService,
            INotificationService notifier,
            ILogger logger,
            string? appDataSourceOverride = null)
        {
            if (dbService == null) throw new ArgumentNullException(nameof(dbService));
            if (notifier == null) throw new ArgumentNullException(nameof(notifier));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            string appDataSource = appDataSourceOverride ?? AppDataFolder;
            if (!Directory.Exists(appDataSource))
            {
                notifier.ShowMessage("No application data found to back up.", "Backup Error", NotificationType.Warning);
                return false;
            }

            // The target directory is created on demand here, unlike the automatic path, which
            // bails out when it is missing.
            if (!Directory.Exists(targetDirectory))
            {
                try
                {
                    Directory.CreateDirectory(targetDirectory);
                }
                catch (Exception ex)
                {
                    logger.LogError($"Could not create backup directory '{targetDirectory}'.", ex);
                    notifier.ShowMessage(
                        "Could not create backup directory:\n" + targetDirectory +
                        "\n\nError: " + ex.Message,
                        "Backup Error",
                        NotificationType.Error);
                    return false;
                }
            }

            string zipPath = Path.Combine(targetDirectory, backupFileName);
            // A unique GUID folder keeps concurrent or leftover runs from mixing files in the
            // staging area.
            string tempDir = Path.Combine(Path.GetTempPath(), "SnookerPosBackup_" + Guid.NewGuid().ToString());

            try
            {
                Directory.CreateDirectory(tempDir);

                string dbTempPath = Path.Combine(tempDir, "snooker_pos.db");
                // The database is captured through the service's backup mechanism rather than a
                // file copy, so the archive holds a consistent snapshot even while the database is
                // open.
                dbService.BackupDatabase(dbTempPath);

                DirectoryInfo sourceDir = new DirectoryInfo(appDataSource);
                foreach (var file in sourceDir.GetFiles())
                {
                    string ext = file.Extension.ToLower();
                    // The live database and its WAL/SHM side files are excluded because the
                    // snapshot above already contains their content; copying them would add a
                    // second, possibly inconsistent copy.
                    if (file.Name.Equals("snooker_pos.db", StringComparison.OrdinalIgnoreCase) ||
                        ext == ".db-wal" ||
                        ext == ".db-shm")
                        continue;

                    try
                    {
                        string destFile = Path.Combine(tempDir, file.Name);
                        file.CopyTo(destFile, true);
                    }
                    catch (IOException ex)
                    {
                        // Only IOException, such as a file locked by another process, is tolerated
                        // per file; any other error aborts the whole backup.
                        logger.LogWarning($"Skipped locked file during backup '{file.Name}': {ex.Message}");
                    }
                }

                // ZipFile.CreateFromDirectory throws if the destination exists, so a same-named
                // archive is replaced rather than failing.
                if (File.Exists(zipPath))
                    File.Delete(zipPath);

                ZipFile.CreateFromDirectory(tempDir, zipPath);

                logger.LogInformation("Backup created: " + zipPath);
                return true;
            }
            catch (Exception ex)
            {
                logger.LogError("Backup creation failed.", ex);
                notifier.ShowMessage(
                    "Backup creation failed.\n\nError: " + ex.Message,
                    "Backup Error",
                    NotificationType.Error);
                return false;
            }
            finally
            {
                // Always removes the staging folder, on success or failure; a failed delete is
                // ignored so it cannot mask the backup result.
                if (Directory.Exists(tempDir))
                {
                    try
                    {
                        Directory.Delete(tempDir, true);
                    }
                    catch
                    {
                        // Non-critical cleanup; ignore failure.
                    }
                }
            }
        }

        /// <summary>
        /// Deletes automatic daily backup ZIP files beyond the 60 most recent (by creation time).
        /// </summary>
        /// <param name="backupDirectory">The backup directory to scan for old ZIP files.</param>
        /// <param name="logger">Optional logger for reporting cleanup errors.</param>
        public static void CleanupOldBackups(string backupDirectory, ILogger? logger)
        {
            try
            {
                var files = new DirectoryInfo(backupDirectory)
                    .GetFiles("auto-backup_*.zip")
                    .OrderByDescending(f => f.CreationTime)
                    .ToList();

                if (files.Count > 60)
                {
                    // Keeps the first 60 (newest) and deletes the rest; with 61 files, exactly one
                    // is removed.
                    foreach (var oldFile in files.Skip(60))
                    {
                        oldFile.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failure, even partway through deleting, is only logged, so some old files may
                // remain.
                logger?.LogWarning("Cleanup of old backups failed: " + ex.Message);
            }
        }
    }
}
