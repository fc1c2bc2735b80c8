/*
 * Stores player sessions in a PlayerSessions table through Dapper. Each session is kept as
 * separate columns used for filtering and as a JSON copy used to rebuild the object. Write methods
 * take an optional transaction: with one they run on its connection and leave opening and disposal
 * to the caller, and without one they open and dispose a fresh connection from the factory. Every
 * read goes through DeserializeSessions, which rebuilds sessions from the JSON and then overlays
 * the Status and EndTime columns, so column-only changes such as Delete's cancellation show up.
 * Times are stored as round-trip strings and compared as text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Newtonsoft.Json;

#nullable enable

namespace Snooker_Manager_POS.Logic.Repositories
{
    /// <summary>
    /// The class holds no state beyond the connection factory, so each call gets its own connection
    /// unless a transaction supplies one.
    /// </summary>
    public sealed class SessionRepository : ISessionRepository
    {
        /// <summary>
        /// Called once per operation that has no transaction; the method that asked for the
        /// connection opens and disposes it.
        /// </summary>
        private readonly Func<IDbConnection> _connectionFactory;

        public SessionRepository(Func<IDbConnection> connectionFactory)
        {
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
        }

        public void Insert(PlayerSession session, IDbTransaction? transaction = null)
        {
            if (session == null) throw new ArgumentNullException(nameof(session));

            // With a transaction, its connection is reused and is not opened here; otherwise a new
            // connection is made and disposed below.
            var conn = transaction?.Connection ?? _connectionFactory();
            // An incoming session counts as active when it has no EndTime and its Status is null,
            // empty or "Active"; a Held session skips the duplicate check.
            var isIncomingActive = !session.EndTime.HasValue && (string.IsNullOrEmpty(session.Status) || session.Status == "Active");
            // INSERT OR REPLACE replaces any existing row that conflicts on a unique key instead
            // of failing.
            var sql = @"
                INSERT OR REPLACE INTO PlayerSessions (SessionId, TableId, PlayerName, StartTime, EndTime, TotalAmount, IsPaid, Status, SessionJson)
                VALUES (@SessionId, @TableId, @PlayerName, @StartTime, @EndTime, @TotalAmount, @IsPaid, @Status, @SessionJson);
            ";

            if (transaction == null)
            {
                using (conn)
                {
                    conn.Open();
                    Execute(conn, null);
                }
            }
            else
            {
                Execute(conn, transaction);
            }

            // This local function serves both connection paths, so the duplicate check and the
            // write share one connection and transaction.
            void Execute(IDbConnection conn, IDbTransaction? tx)
            {
                if (isIncomingActive && !string.IsNullOrWhiteSpace(session.PlayerName))
                {
                    // Counts other open rows for the same name whose Status is null or Active. The
                    // session's own SessionId is excluded, so re-inserting the same session
                    // passes.
                    var dupCount = conn.ExecuteScalar<long>(
                        @"SELECT COUNT(*) FROM PlayerSessions
                          WHERE PlayerName = @PlayerName AND EndTime IS NULL
                            AND (Status IS NULL OR Status = 'Active')
                            AND SessionId <> @SessionId;",
                        new { session.PlayerName, session.SessionId }, transaction: tx);
                    // A count of 1, for example, means another open row already holds this name,
                    // and nothing is written.
                    if (dupCount > 0)
                    {
                        throw new InvalidOperationException(
                            $"Player '{session.PlayerName}' already has an active session.");
                    }
                }

                // Times are written as round-trip ("o") strings and a missing EndTime as SQL NULL,
                // which the EndTime IS NULL filters in the reads rely on.
                conn.Execute(sql, new
                {
                    session.SessionId,
                    session.TableId,
                    session.PlayerName,
                    StartTime = session.StartTime.ToString("o"),
                    EndTime = session.EndTime.HasValue ? session.EndTime.Value.ToString("o") : (object)DBNull.Value,
                    session.TotalAmount,
                    session.IsPaid,
                    session.Status,
                    SessionJson = JsonConvert.SerializeObject(session)
                }, tx);
            }
        }

        public void Update(PlayerSession session, IDbTransaction? transaction = null)
        {
            if (session == null) throw new ArgumentNullException(nameof(session));

            // Runs before the write so it sees the stored row as it was; it catches its own
            // exceptions and cannot stop the update.
            DiagnoseDisappear(session, transaction);

            var conn = transaction?.Connection ?? _connectionFactory();
            var sql = @"
                UPDATE PlayerSessions
                SET TableId = @TableId, PlayerName = @PlayerName, StartTime = @StartTime, EndTime = @EndTime,
                    TotalAmount = @TotalAmount, IsPaid = @IsPaid, Status = @Status, SessionJson = @SessionJson
                WHERE SessionId = @SessionId;
            ";
            if (transaction == null)
            {
                using (conn)
                {
                    conn.Open();
                    Execute(conn, null);
                }
            }
            else
            {
                Execute(conn, transaction);
            }

            void Execute(IDbConnection conn, IDbTransaction? tx)
            {
                // Overwrites every column from the object, including the JSON copy, so afterwards
                // the row matches the session.
                var affected = conn.Execute(sql, new
                {
                    session.SessionId,
                    session.TableId,
                    session.PlayerName,
                    StartTime = session.StartTime.ToString("o"),
                    EndTime = session.EndTime.HasValue ? session.EndTime.Value.ToString("o") : (object)DBNull.Value,
                    session.TotalAmount,
                    session.IsPaid,
                    session.Status,
                    SessionJson = JsonConvert.SerializeObject(session)
                }, tx);

                // Update never creates a row: a SessionId with no stored row gives 0 affected rows
                // and an exception.
                if (affected == 0)
                {
                    throw new InvalidOperationException($"Update: session {session.SessionId} not found. No rows were updated.");
                }
            }
        }

        /// <summary>
        /// Reads the stored Status and EndTime only when the incoming session is ending, meaning it
        /// has an EndTime or a Status other than null, empty, Active or Held. It returns nothing
        /// and changes no data.
        /// </summary>
        private void DiagnoseDisappear(PlayerSession incoming, IDbTransaction? transaction)
        {
            try
            {
                var terminal = (incoming.EndTime.HasValue) ||
                    (!string.IsNullOrEmpty(incoming.Status) && incoming.Status != "Active" && incoming.Status != "Held");
                if (!terminal) return;

                var conn = transaction?.Connection ?? _connectionFactory();
                var open = transaction == null;
                if (open) conn.Open();
                try
                {
                    // A missing row yields a default tuple whose Status is null, which the next
                    // check treats as nothing to act on.
                    var current = conn.QueryFirstOrDefault<(string? Status, string? EndTime)>(
                        "SELECT Status, EndTime FROM PlayerSessions WHERE SessionId = @Id;",
                        new { Id = incoming.SessionId }, transaction: transaction);

                    // True only when the stored row is still open (no EndTime, Status Active or
                    // Held) while the incoming copy is ending.
                    var providerTerminal = current.Status is null
                        ? false
                        : ((string.IsNullOrEmpty(current.EndTime)) &&
                           (current.Status == "Active" || current.Status == "Held"));
                    if (!providerTerminal) return;

                    _ = new System.Diagnostics.StackTrace(2, fNeedFileInfo: false);
                }
                finally
                {
                    // Only a connection opened by this method is disposed; a transaction's
                    // connection stays with the caller.
                    if (open) conn.Dispose();
                }
            }
            catch { /* diagnostics must never break the Update path */ }
        }

        /// <summary>
        /// The row is kept and marked Cancelled, with the current local time as its EndTime. It
        /// drops out of the active queries but still appears in GetAll and the range queries.
        /// SessionJson is left as it was, so reads depend on the column overlay in
        /// DeserializeSessions.
        /// </summary>
        public void Delete(Guid sessionId, IDbTransaction? transaction = null)
        {
            var conn = transaction?.Connection ?? _connectionFactory();
            var sql = "UPDATE PlayerSessions SET Status = 'Cancelled', EndTime = @EndTime WHERE SessionId = @SessionId;";
            if (transaction == null)
            {
                using (conn)
                {
                    conn.Open();
                    conn.Execute(sql, new { SessionId = sessionId, EndTime = DateTime.Now.ToString("o") });
                }
            }
            else
            {
                conn.Execute(sql, new { SessionId = sessionId, EndTime = DateTime.Now.ToString("o") }, transaction);
            }
        }

        /// <summary>
        /// Held sessions are excluded here; GetHeld returns them.
        /// </summary>
        public List<PlayerSession> GetAllActive()
        {
            // Rows with a NULL Status are included here, as Insert treats a null Status as
            // active.
            var sql = "SELECT SessionJson, Status, EndTime FROM PlayerSessions WHERE EndTime IS NULL AND (Status IS NULL OR Status != 'Held');";
            return DeserializeSessions(sql);
        }

        public List<PlayerSession> GetAll()
        {
            var sql = "SELECT SessionJson, Status, EndTime FROM PlayerSessions;";
            return DeserializeSessions(sql);
        }

        public List<PlayerSession> GetHeld()
        {
            var sql = "SELECT SessionJson, Status, EndTime FROM PlayerSessions WHERE Status = 'Held' AND EndTime IS NULL;";
            return DeserializeSessions(sql);
        }

        /// <summary>
        /// Both bounds are inclusive and are compared as text against stored round-trip strings.
        /// These sort in time order only when both sides share the same DateTime kind and offset.
        /// </summary>
        public List<PlayerSession> GetByEndTimeRange(DateTime from, DateTime to)
        {
            var fromStr = from.ToString("o");
            var toStr = to.ToString("o");
            var sql = "SELECT SessionJson, Status, EndTime FROM PlayerSessions WHERE EndTime IS NOT NULL AND EndTime >= @From AND EndTime <= @To;";
            return DeserializeSessions(sql, new { From = fromStr, To = toStr });
        }

        public List<PlayerSession> GetByTimestampRange(DateTime from, DateTime to)
        {
            var fromStr = from.ToString("o");
            var toStr = to.ToString("o");
            // Sessions that ended inside the range OR still active and started inside it.
            var sql = "SELECT SessionJson, Status, EndTime FROM PlayerSessions WHERE (EndTime IS NOT NULL AND EndTime >= @From AND EndTime <= @To) OR (EndTime IS NULL AND StartTime >= @From AND StartTime <= @To);";
            return DeserializeSessions(sql, new { From = fromStr, To = toStr });
        }

        /// <summary>
        /// NOCASE makes the name match ignore ASCII case. When several open rows match, the first
        /// one the query returns is used, in no set order.
        /// </summary>
        public PlayerSession? GetActiveByPlayerName(string playerName)
        {
            var sql = "SELECT SessionJson, Status, EndTime FROM PlayerSessions WHERE PlayerName = @Name COLLATE NOCASE AND EndTime IS NULL AND (Status IS NULL OR Status != 'Held');";
            return DeserializeSessions(sql, new { Name = playerName }).FirstOrDefault();
        }

        public List<PlayerSession> GetActiveByTableId(int tableId)
        {
            var sql = "SELECT SessionJson, Status, EndTime FROM PlayerSessions WHERE TableId = @TableId AND EndTime IS NULL AND (Status IS NULL OR Status != 'Held');";
            return DeserializeSessions(sql, new { TableId = tableId });
        }

        /// <summary>
        /// Any open row for the name that is not Held counts, including statuses other than Active.
        /// </summary>
        public bool IsPlayerActive(string playerName)
        {
            using var conn = _connectionFactory();
            conn.Open();
            var sql = "SELECT COUNT(*) FROM PlayerSessions WHERE PlayerName = @PlayerName AND EndTime IS NULL AND (Status IS NULL OR Status != 'Held');";
            return conn.ExecuteScalar<long>(sql, new { PlayerName = playerName }) > 0;
        }

        /// <summary>
        /// All rows are loaded and the connection is closed before any JSON is parsed.
        /// </summary>
        private List<PlayerSession> DeserializeSessions(string sql, object? parameters = null)
        {
            List<(string? SessionJson, string? Status, string? EndTime)> rows;
            using (var conn = _connectionFactory())
            {
                conn.Open();
                rows = conn.Query<(string? SessionJson, string? Status, string? EndTime)>(sql, parameters).ToList();
            }

            var results = new List<PlayerSession>();
            foreach (var row in rows)
            {
                // Rows with no JSON cannot be rebuilt and are skipped without notice, as are rows
                // whose JSON fails to parse.
                if (string.IsNullOrEmpty(row.SessionJson)) continue;
                try
                {
                    var session = JsonConvert.DeserializeObject<PlayerSession>(row.SessionJson);
                    if (session != null)
                    {
                        // A blank name becomes "Unknown" in the returned object only; the stored
                        // row is not changed.
                        if (string.IsNullOrEmpty(session.PlayerName))
                            session.PlayerName = "Unknown";
                        // The column value takes precedence over the JSON copy, because Delete
                        // changes only the columns.
                        if (!string.IsNullOrEmpty(row.Status))
                        {
                            session.Status = row.Status;
                        }
                        // A stored EndTime that fails to parse leaves the JSON value in place,
                        // while an empty one clears it, so the object agrees with the IS NULL
                        // filters.
                        if (!string.IsNullOrEmpty(row.EndTime) && DateTime.TryParse(row.EndTime, out var end))
                        {
                            session.EndTime = end;
                        }
                        else if (string.IsNullOrEmpty(row.EndTime))
                        {
                            session.EndTime = null;
                        }
                        results.Add(session);
                    }
                }
                catch (JsonException)
                {
                    // Skip corrupt session data rather than crash.
                }
            }
            return results;
        }
    }
}
