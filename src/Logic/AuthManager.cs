/*
 * Keeps process-wide login state: the signed-in user and, in memory only, a per-username count of
 * failed attempts whose keys ignore case. Login refuses locked-out names, then looks the user up
 * among all repository users by case-insensitive name and hands off to VerifyAndRecord.
 * VerifyAndRecord checks the BCrypt hash, sets CurrentUser on success and bumps the failure count
 * otherwise. IsLockedOut and GetRemainingLockout read the same counters, and IsLockedOut also
 * drops expired lockouts.
 */
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    public static class AuthManager
    {
        /// <summary>
        /// Set only by a successful VerifyAndRecord and cleared by Logout; AuditLogger reads it to
        /// stamp records.
        /// </summary>
        public static User? CurrentUser { get; private set; }
        public static bool IsLoggedIn => CurrentUser != null;

        // Brute force protection: a username is locked out for 2 minutes after 5 failed attempts
        private static readonly Dictionary<string, (int Attempts, DateTime LastAttempt)> _failedAttempts
            = new(StringComparer.OrdinalIgnoreCase);
        private const int MaxFailedAttempts = 5;
        private static readonly TimeSpan LockoutDuration = TimeSpan.FromMinutes(2);

        public static bool IsLockedOut(string username)
        {
            if (!_failedAttempts.TryGetValue(username, out var state))
                return false;

            if (state.Attempts >= MaxFailedAttempts)
            {
                // Example: the fifth failure at 10:00:00 UTC; a check at 10:01:30 is locked, but
                // at 10:02:00 the elapsed time equals the duration, the entry is removed, and
                // counting restarts.
                if (DateTime.UtcNow - state.LastAttempt < LockoutDuration)
                    return true;

                _failedAttempts.Remove(username);
            }

            return false;
        }

        public static TimeSpan GetRemainingLockout(string username)
        {
            if (!_failedAttempts.TryGetValue(username, out var state))
                return TimeSpan.Zero;

            if (state.Attempts < MaxFailedAttempts)
                return TimeSpan.Zero;

            // Does not remove expired entries. With 90 seconds elapsed it returns 30 seconds, and
            // it clamps to zero once the window has passed.
            var elapsed = DateTime.UtcNow - state.LastAttempt;
            var remaining = LockoutDuration - elapsed;
            return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
        }

        public static bool Login(string username, string password, IUserRepository users)
        {
            // A refused attempt skips both lookup and verification and is not counted, so the
            // window runs from the last failure that was actually verified.
            if (IsLockedOut(username))
                return false;

            var all = users.GetAll();
            var user = all.FirstOrDefault(u =>
                u.Username != null && u.Username.Equals(username, StringComparison.OrdinalIgnoreCase));

            // Always runs BCrypt verify even for non-existent users — prevents timing-based enumeration
            return VerifyAndRecord(username, password, user);
        }

        private static bool VerifyAndRecord(string username, string password, User? user)
        {
            bool valid;
            if (user != null)
            {
                // Each failure bumps the count and moves LastAttempt to now, so the fifth failure
                // starts the two-minute window, including for names with no matching user.
                valid = BCrypt.Net.BCrypt.Verify(password, user.PasswordHash);
            }
            else
            {
                // Fixed hash whose result is discarded; valid stays false.
                BCrypt.Net.BCrypt.Verify(password, "$2a$11$0000000000000000000000uHECMnz/gLhPOaOHvJFKJkLkU3Iwqu");
                valid = false;
            }

            if (valid)
            {
                CurrentUser = user;
                _failedAttempts.Remove(username);
                return true;
            }

            if (_failedAttempts.TryGetValue(username, out var existing))
            {
                _failedAttempts[username] = (existing.Attempts + 1, DateTime.UtcNow);
            }
            else
            {
                _failedAttempts[username] = (1, DateTime.UtcNow);
            }

            return false;
        }

        public static void Logout()
        {
            // Failed-attempt counters are left untouched.
            CurrentUser = null;
        }

        // Test-only: clears in-memory state between tests. Not exposed in production flows.
        internal static void ResetLockoutState() => _failedAttempts.Clear();
    }
}
