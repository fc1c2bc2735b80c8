using System;
using System.IO;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Resolves the default directory for exported CSV files: the configured backup
    /// directory when it exists, otherwise an Exports folder under application data,
    /// and finally the user's Documents folder.
    /// </summary>
    public static class ExportPathHelper
    {
        private const string AppDataFolderName = "Snooker Manager POS";
        private const string ExportsSubFolderName = "Exports";

        /// <summary>
        /// Tries the configured backup directory, then an app-data Exports folder, then Documents;
        /// each step swallows its own failure so a path is always returned.
        /// </summary>
        public static string GetDefaultExportDirectory(IConfigurationRepository? config)
        {
            try
            {
                string? configured = config?.GetConfigValue("BackupDirectory");
                // A configured directory that no longer exists is skipped rather than created.
                if (!string.IsNullOrWhiteSpace(configured) && Directory.Exists(configured))
                {
                    return configured!;
                }
            }
            catch
            {
            }

            try
            {
                string appData = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    AppDataFolderName,
                    ExportsSubFolderName);
                // Creating the folder here means the returned path exists for a save dialog.
                Directory.CreateDirectory(appData);
                return appData;
            }
            catch
            {
            }

            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }
    }
}
