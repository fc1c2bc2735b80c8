using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Snooker_Manager_POS.Models
{
    /// <summary>
    /// Audit log entry for tracking user actions in the system.
    /// </summary>
    public class AuditLog
    {
        /// <summary>
        /// Id is only set when the entry is stored; a new object holds zero.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// User ID who performed the action (nullable for system actions).
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Username of the user who performed the action.
        /// </summary>
        public string? Username { get; set; }

        /// <summary>
        /// Type of action performed (e.g., "Login", "Logout", "CreateUser", "UpdateUser", etc.).
        /// </summary>
        public string ActionType { get; set; } = string.Empty;

        /// <summary>
        /// Detailed description of the action.
        /// </summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Timestamp when the action occurred.
        /// </summary>
        public DateTime Timestamp { get; set; } = DateTime.Now;

        /// <summary>
        /// Additional metadata in JSON format (optional).
        /// </summary>
        public string? MetadataJson { get; set; }
    }
}
