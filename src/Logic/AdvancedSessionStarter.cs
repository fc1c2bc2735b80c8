using System;
using System.Data;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Result of the busy-check guarding an advanced-game start.
    /// </summary>
    public readonly struct AdvancedStartResult
    {
        /// <summary>
        /// When IsOk is true, BlockReason is null; when blocked, it holds the message.
        /// </summary>
        public bool IsOk { get; }

        /// <summary>Human-readable message shown when the start is blocked; null when OK.</summary>
        public string BlockReason { get; }

        private AdvancedStartResult(bool ok, string reason)
        {
            IsOk = ok;
            BlockReason = reason;
        }

        public static AdvancedStartResult Ok() => new AdvancedStartResult(true, null);
        public static AdvancedStartResult Blocked(string reason) => new AdvancedStartResult(false, reason);
    }

    public static class AdvancedSessionStarter
    {
        /// <summary>
        /// Decides whether the player picked as an advanced-game opponent is free to
        /// start one, and explains it when she is not.
        /// </summary>
        public static AdvancedStartResult Validate(Member opponent, ISessionRepository sessions)
        {
            if (opponent == null) throw new ArgumentNullException(nameof(opponent));
            if (sessions == null) throw new ArgumentNullException(nameof(sessions));

            // Players with a blank name are not checked.
            if (!string.IsNullOrWhiteSpace(opponent.Name) && sessions.IsPlayerActive(opponent.Name))
            {
                return AdvancedStartResult.Blocked(
                    $"'{opponent.Name}' is already playing on another table. End or " +
                    "finalize their existing session before starting an advanced game " +
                    "with them.");
            }
            return AdvancedStartResult.Ok();
        }

        /// <summary>
        /// Persists both brand-new advanced-mode sessions AND the just-flipped table
        /// status in a single transaction, so a failure midway can never leave a
        /// table in use without sessions (or sessions without a table status) behind.
        /// Both <paramref name="session1"/> and <paramref name="session2"/> must
        /// already be fully built before this is called.
        /// </summary>
        public static void InsertSessionsAtomic(
            PlayerSession session1,
            PlayerSession session2,
            SnookerTable table,
            IDatabaseService db,
            ISessionRepository sessions)
        {
            if (session1 == null) throw new ArgumentNullException(nameof(session1));
            if (session2 == null) throw new ArgumentNullException(nameof(session2));
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (db == null) throw new ArgumentNullException(nameof(db));
            if (sessions == null) throw new ArgumentNullException(nameof(sessions));

            using (IDbConnection conn = db.GetConnection())
            {
                // The connection is opened here before the transaction starts; the cancel path in
                // AdvancedGameProcessor does not do this.
                conn.Open();
                using (IDbTransaction txn = conn.BeginTransaction())
                {
                    try
                    {
                        sessions.Insert(session1, txn);
                        sessions.Insert(session2, txn);

                        // The status is set on the caller's table before the commit, and the catch
                        // sets it back to Available when the commit fails.
                        table.Status = SnookerTableStatus.InUse;
                        // The update is bound to the transaction through txn; the connection
                        // factory is only passed in for the repository's own use.
                        var txnTableRepo = new TableRepository(db.GetConnection, sessions);
                        txnTableRepo.Update(table, txn);

                        txn.Commit();
                    }
                    catch
                    {
                        // A failure during rollback is swallowed so that the original exception is
                        // the one rethrown.
                        try { txn.Rollback(); } catch { }
                        table.Status = SnookerTableStatus.Available;
                        throw;
                    }

                    // Only mutate the in-memory model AFTER the DB commit succeeds.
                    // Add (not replace) so sessions already in this list are preserved.
                    if (table.ActiveSessions == null)
                    {
                        // When this throws, the database already holds the committed sessions
                        // while the in-memory table does not list them.
                        throw new InvalidOperationException(
                            $"SnookerTable '{table.Id}' has a null ActiveSessions collection; cannot register new sessions.");
                    }
                    table.ActiveSessions.Add(session1);
                    table.ActiveSessions.Add(session2);
                }
            }
        }
    }
}
