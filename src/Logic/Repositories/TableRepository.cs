/*
 * Maps snooker table records between the SnookerTables table and SnookerTable objects through
 * Dapper, and fills each loaded table's active sessions from the session repository. The write
 * methods share one pattern: with a caller's transaction they run on that transaction's connection
 * and leave opening and disposal to its owner; without one they open and dispose a connection of
 * their own. Reads skip archived rows, except GetByExactName, and fetch sessions outside their own
 * connection's using block.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Repositories
{
    public sealed class TableRepository : ITableRepository
    {
        private readonly Func<IDbConnection> _connectionFactory;
        /// <summary>
        /// Source of the active sessions that GetAll, GetByName and GetById append to each table's
        /// ActiveSessions.
        /// </summary>
        private readonly ISessionRepository _sessions;

        public TableRepository(Func<IDbConnection> connectionFactory, ISessionRepository sessions)
        {
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
            _sessions = sessions ?? throw new ArgumentNullException(nameof(sessions));
        }

        public void Insert(SnookerTable table, IDbTransaction? transaction = null)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            // The factory is called only when no transaction is given, so the transaction branch
            // never creates a connection of its own.
            var connection = transaction?.Connection ?? _connectionFactory();
            
            // CurrentSessionJson is always written as NULL and GameCategory as its integer value;
            // unlike Update, StartTime comes straight from the table object.
            const string sql = "INSERT INTO SnookerTables (TableName, Status, StartTime, IsSpecial, GameCategory, CurrentSessionJson) " +
                       "VALUES (@Name, @Status, @StartTime, @IsSpecial, @GameCategory, NULL);";
            if (transaction == null)
            {
                using (connection)
                {
                    connection.Open();
                    connection.Execute(sql, new { table.Name, table.Status, table.StartTime, table.IsSpecial, GameCategory = (int)table.GameCategory });
                }
            }
            else
            {
                connection.Execute(sql, new { table.Name, table.Status, table.StartTime, table.IsSpecial, GameCategory = (int)table.GameCategory }, transaction);
            }
        }

        public void Update(SnookerTable table, IDbTransaction? transaction = null)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            var connection = transaction?.Connection ?? _connectionFactory();
            // StartTime is derived from the sessions, not from table.StartTime: the earliest
            // session start, or NULL when none are active. For example, sessions that began at
            // 14:05 and 14:20 store 14:05.
            DateTime? startTime = table.ActiveSessions.Any() ? table.ActiveSessions.Min(s => s.StartTime) : (DateTime?)null;
            const string sql = "UPDATE SnookerTables SET TableName = @Name, Status = @Status, StartTime = @StartTime, IsSpecial = @IsSpecial, GameCategory = @GameCategory, CurrentSessionJson = NULL WHERE Id = @Id;";
            if (transaction == null)
            {
                using (connection)
                {
                    connection.Open();
                    connection.Execute(sql, new { table.Id, table.Name, table.Status, StartTime = startTime, table.IsSpecial, GameCategory = (int)table.GameCategory });
                }
            }
            else
            {
                connection.Execute(sql, new { table.Id, table.Name, table.Status, StartTime = startTime, table.IsSpecial, GameCategory = (int)table.GameCategory }, transaction);
            }
        }

        public void Archive(int id, IDbTransaction? transaction = null)
        {
            var connection = transaction?.Connection ?? _connectionFactory();
            // The row is kept but hidden from the IsArchived = 0 reads, and its name gets
            // '_Archived_' plus the current time as year, month, day, hour, minute and second
            // digits from SQLite's strftime. The row then no longer holds its old name, so
            // GetByExactName, which ignores IsArchived, stops matching it under that name.
            const string sql = "UPDATE SnookerTables SET IsArchived = 1, TableName = TableName || '_Archived_' || strftime('%Y%m%d%H%M%S', 'now') WHERE Id = @Id;";
            if (transaction == null)
            {
                using (connection)
                {
                    connection.Open();
                    connection.Execute(sql, new { Id = id });
                }
            }
            else
            {
                connection.Execute(sql, new { Id = id }, transaction);
            }
        }

        public void Delete(int id, IDbTransaction? transaction = null)
        {
            var connection = transaction?.Connection ?? _connectionFactory();
            // Removes the row outright; rows in PlayerSessions or AdvancedMatchHistoryEntries that
            // refer to this Id are not touched here, and HasHistory reports whether any exist.
            const string sql = "DELETE FROM SnookerTables WHERE Id = @Id;";
            if (transaction == null)
            {
                using (connection)
                {
                    connection.Open();
                    connection.Execute(sql, new { Id = id });
                }
            }
            else
            {
                connection.Execute(sql, new { Id = id }, transaction);
            }
        }

        public List<SnookerTable> GetAll()
        {
            // All active sessions are read in one call before the connection opens, then matched
            // to tables in memory; sessions whose TableId matches no non-archived table are left
            // out of the result.
            var allSessions = _sessions.GetAllActive();
            List<SnookerTable> tables;
            using (var connection = _connectionFactory())
            {
                connection.Open();
                const string sql = "SELECT Id, TableName as Name, Status, StartTime, IsSpecial, GameCategory FROM SnookerTables WHERE IsArchived = 0;";
                tables = connection.Query<SnookerTable>(sql).ToList();
            }
            foreach (var table in tables)
            {
                // Scans the full session list once per table; a table whose Id matches no session
                // gets nothing appended.
                table.ActiveSessions.AddRange(allSessions.Where(s => s.TableId == table.Id));
            }
            return tables;
        }

        public SnookerTable? GetByName(string tableName)
        {
            SnookerTable? table;
            using (var connection = _connectionFactory())
            {
                connection.Open();
                const string sql = "SELECT Id, TableName as Name, Status, StartTime, IsSpecial, GameCategory FROM SnookerTables WHERE TableName = @TableName AND IsArchived = 0;";
                // If several non-archived rows share the name, only the first returned row is
                // used; null when none match.
                table = connection.QueryFirstOrDefault<SnookerTable>(sql, new { TableName = tableName });
            }
            if (table != null)
            {
                table.ActiveSessions.AddRange(_sessions.GetActiveByTableId(table.Id));
            }
            return table;
        }

        public SnookerTable? GetByExactName(string tableName)
        {
            using (var connection = _connectionFactory())
            {
                connection.Open();
                // Unlike the other reads this includes archived rows and reads IsArchived, but
                // leaves StartTime, IsSpecial and GameCategory unset and loads no sessions, so it
                // answers whether any row holds exactly this name.
                const string sql = "SELECT Id, TableName as Name, Status, IsArchived FROM SnookerTables WHERE TableName = @TableName;";
                return connection.QueryFirstOrDefault<SnookerTable>(sql, new { TableName = tableName });
            }
        }

        public SnookerTable? GetById(int id)
        {
            SnookerTable? table;
            using (var connection = _connectionFactory())
            {
                connection.Open();
                const string sql = "SELECT Id, TableName as Name, Status, StartTime, IsSpecial, GameCategory FROM SnookerTables WHERE Id = @Id AND IsArchived = 0;";
                table = connection.QueryFirstOrDefault<SnookerTable>(sql, new { Id = id });
            }
            if (table != null)
            {
                table.ActiveSessions.AddRange(_sessions.GetActiveByTableId(table.Id));
            }
            return table;
        }

        public bool HasHistory(int tableId)
        {
            using (var connection = _connectionFactory())
            {
                connection.Open();
                // Two counts on one connection; the table has history when either PlayerSessions
                // or AdvancedMatchHistoryEntries has at least one row with this TableId.
                bool hasSessions = connection.ExecuteScalar<int>("SELECT COUNT(1) FROM PlayerSessions WHERE TableId = @TableId;", new { TableId = tableId }) > 0;
                bool hasMatches = connection.ExecuteScalar<int>("SELECT COUNT(1) FROM AdvancedMatchHistoryEntries WHERE TableId = @TableId;", new { TableId = tableId }) > 0;
                return hasSessions || hasMatches;
            }
        }

        public bool HasFutureReservations(string tableName)
        {
            using (var connection = _connectionFactory())
            {
                connection.Open();
                // Reservations with Status 'Cancelled' are not counted, and only times strictly
                // after now count, so one at this exact moment does not.
                const string sql = "SELECT COUNT(1) FROM Reservations WHERE TableName = @TableName AND ReservationTime > @Now AND Status != 'Cancelled';";
                // The comparison is against text: the current time is sent as a DateTime, which the
                // provider writes in the same format as the stored ReservationTime.
                return connection.ExecuteScalar<int>(sql, new { TableName = tableName, Now = DateTime.Now }) > 0;
            }
        }
    }
}
