using System;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Lightweight leveled logger contract. Abstracts console/file/silent so transaction
    /// helpers and shared infrastructure can log without taking a direct dependency on a
    /// concrete sink. Resolved through <see cref="IAppServices.Logger"/> at runtime.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Implementations are expected to be callable from anywhere without throwing.
        /// </summary>
        void LogInformation(string message);
        void LogWarning(string message);
        void LogError(string message, Exception? ex = null);
    }

    /// <summary>
    /// No-op logger. Useful as a default fallback when the application has not yet wired
    /// up a real logger sink.
    /// </summary>
    public sealed class NullLogger : ILogger
    {
        /// <summary>
        /// Stateless, so one shared instance is enough.
        /// </summary>
        public static readonly NullLogger Instance = new NullLogger();
        public void LogInformation(string message) { }
        public void LogWarning(string message) { }
        public void LogError(string message, Exception? ex = null) { }
    }
}
