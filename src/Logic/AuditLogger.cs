/*
 * Turns business events into AuditLog records and hands each one to
 * IAuditRepository.InsertAuditLog. Log stamps the record with whatever user AuthManager currently
 * holds and with local time, and serializes an optional metadata object to JSON with Newtonsoft;
 * LogSystemAction does the same without a user. The named convenience methods only build a
 * description string and an anonymous metadata object and pass them to Log. A failed insert is
 * swallowed, so the caller's operation carries on without an audit row.
 */
using Snooker_Manager_POS;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

using Newtonsoft.Json;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Centralized audit logging for all business-critical POS Core actions.
    /// Auto-captures the currently logged-in user from AuthManager.
    /// </summary>
    public class AuditLogger
    {
        /// <summary>
        /// Storage target; each record built in this class goes through its InsertAuditLog.
        /// </summary>
        private readonly IAuditRepository _audit;

        public AuditLogger(IAuditRepository audit)
        {
            _audit = audit;
        }

        /// <summary>
        /// Log a user action with automatic user context.
        /// </summary>
        public void Log(string actionType, string description, object? metadata = null)
        {
            // Reads AuthManager.CurrentUser at call time: with nobody logged in, UserId is null
            // and Username becomes "System", the same as a system action. Metadata is serialized
            // before the try below, so only the insert itself is guarded.
            var log = new AuditLog
            {
                UserId        = AuthManager.CurrentUser?.Id,
                Username      = AuthManager.CurrentUser?.Username ?? "System",
                ActionType    = actionType,
                Description   = description,
                Timestamp     = DateTime.Now,
                MetadataJson  = metadata != null ? JsonConvert.SerializeObject(metadata) : null
            };

            try { _audit.InsertAuditLog(log); }
            catch { /* Never interrupt main workflow */ }
        }

        /// <summary>
        /// Log a system-level action (no user context, e.g., auto-timeout).
        /// </summary>
        public void LogSystemAction(string actionType, string description, object? metadata = null)
        {
            // Ignores CurrentUser entirely, so the record reads as System even while someone is
            // logged in.
            var log = new AuditLog
            {
                UserId       = null,
                Username     = "System",
                ActionType   = actionType,
                Description  = description,
                Timestamp    = DateTime.Now,
                MetadataJson = metadata != null ? JsonConvert.SerializeObject(metadata) : null
            };

            try { _audit.InsertAuditLog(log); }
            catch { /* Never interrupt main workflow */ }
        }

        // ---- Convenience methods for specific actions ----

        public void LogLogin(string username, bool success)
        {
            // Goes through Log, so the stored user is whoever AuthManager holds at that moment:
            // called after a successful Login, it carries the new user; after a failure, it
            // carries the previous user or System.
            Log(success ? "Login" : "LoginFailed", success ? "User '" + username + "' logged in" : "Failed login attempt for '" + username + "'");
        }

        public void LogSettingsChange(string settingName, string oldValue, string newValue)
        {
            // Metadata serializes to a JSON object with the keys setting, oldValue and newValue.
            Log("SettingsChange", "Setting '" + settingName + "' changed", new { setting = settingName, oldValue, newValue });
        }

        public void LogCreditWaive(string memberName, decimal amount, string reason)
        {
            // F2 gives two decimals in the current culture, so an amount of 12.5 reads "Waived
            // 12.50 for ..."; the unrounded decimal also goes into the metadata.
            Log("CreditWaive", "Waived " + amount.ToString("F2") + " for '" + memberName + "': " + reason, new { member = memberName, amount, reason });
        }

        public void LogPayment(string playerName, decimal amount, string paymentType)
        {
            Log("Payment", "Payment of " + amount.ToString("F2") + " (" + paymentType + ") from '" + playerName + "'", new { player = playerName, amount, paymentType });
        }

        public void LogSessionEnd(string playerName, string tableName)
        {
            Log("SessionEnd", "Session ended for '" + playerName + "' on '" + tableName + "'");
        }

        public void LogPriceChange(string itemType, string itemName, decimal oldPrice, decimal newPrice)
        {
            // Example: a price moving from 5 to 6.5 reads "price changed from 5.00 to 6.50".
            Log("PriceChange", itemType + " '" + itemName + "' price changed from " + oldPrice.ToString("F2") + " to " + newPrice.ToString("F2"), new { itemType, itemName, oldPrice, newPrice });
        }
    }
}
