/*
 * Writes log lines to one file, appending each line with a local timestamp and a level tag. The
 * constructor resolves the path and tries to create its folder. The three public methods all go
 * through Write, which builds the line and appends it under a lock.
 */
using System;
using System.IO;
using System.Text;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Append-only file logger. Writes timestamped lines to a single log file under
    /// %APPDATA%\Snooker Manager POS\logs. Never throws — logging failures shouldn't
    /// take down the POS.
    /// </summary>
    public sealed class FileLogger : ILogger
    {
        /// <summary>
        /// Fixed at construction; every message from this instance goes to this one file.
        /// </summary>
        private readonly string _logFilePath;
        /// <summary>
        /// The lock only orders writes made through this instance. Two FileLogger objects on the
        /// same path don't coordinate with each other.
        /// </summary>
        private readonly object _writeLock = new object();

        /// <summary>
        /// A null path falls back to the default location under the roaming application-data
        /// folder.
        /// </summary>
        public FileLogger(string? logFilePath = null)
        {
            _logFilePath = logFilePath ?? DefaultLogFilePath();

            try
            {
                string? dir = Path.GetDirectoryName(_logFilePath);
                // A bare file name has no directory part, so nothing is created and the file is
                // written relative to the current directory.
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
            }
            catch
            {
                // Best-effort — if we can't create the folder, subsequent appends will silently fail.
            }
        }

        private static string DefaultLogFilePath()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return Path.Combine(appData, "Snooker Manager POS", "logs", "snooker_pos.log");
        }

        /// <summary>
        /// The level tags are padded to five characters so the message column lines up in the file.
        /// </summary>
        public void LogInformation(string message) => Write("INFO ", message, null);
        public void LogWarning(string message)    => Write("WARN ", message, null);
        public void LogError(string message, Exception? ex = null) => Write("ERROR", message, ex);

        /// <summary>
        /// Produces "yyyy-MM-dd HH:mm:ss.fff | LEVEL | message". With an exception it adds " |
        /// TypeName: message", then the stack trace on the following lines.
        /// </summary>
        private void Write(string level, string message, Exception? ex)
        {
            var sb = new StringBuilder();
            sb.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            sb.Append(" | ");
            sb.Append(level);
            sb.Append(" | ");
            sb.Append(message);

            if (ex != null)
            {
                sb.Append(" | ");
                sb.Append(ex.GetType().Name);
                sb.Append(": ");
                sb.Append(ex.Message);
                if (!string.IsNullOrEmpty(ex.StackTrace))
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(ex.StackTrace);
                }
            }

            try
            {
                lock (_writeLock)
                {
                    // AppendAllText creates the file if it is missing and opens and closes it on
                    // every call, so nothing is left open between writes.
                    File.AppendAllText(_logFilePath, sb.ToString() + Environment.NewLine);
                }
            }
            catch
            {
                // Logging must never throw.
            }
        }
    }
}
