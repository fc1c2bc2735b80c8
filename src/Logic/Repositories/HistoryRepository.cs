/*
 * Persists and reads back a snooker club's history records through Dapper on SQLite: finished
 * advanced matches, finalized player bills with their per-segment rows, and end-of-day closing
 * snapshots. Every date is written as a round-trip "o" string, and every range filter compares
 * those strings as text, so writes and reads must keep the same format. Write methods that accept
 * an optional transaction either run on the caller's connection or open, use and dispose their
 * own. Read methods always open a fresh connection from the factory. SaveBill sends both of its
 * paths through SaveBillCore, which writes one header row and then one segment row per bill
 * segment keyed by the header's new row id. GetBillById rebuilds the bill from the JSON stored in
 * that header.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Dapper;
using Newtonsoft.Json;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Repositories
{
    /// <summary>
    /// Dapper-backed implementation of <see cref="IHistoryRepository"/>.
    ///
    /// Connection management pattern
    /// ──────────────────────────────
    /// The repository uses a Func&lt;IDbConnection&gt; factory, so each operation opens and
    /// disposes its own connection.
    ///
    /// Every method that supports an optional IDbTransaction parameter follows this contract:
    ///   • transaction == null → the repository manages its own connection + transaction.
    ///   • transaction != null → the caller owns the connection; this class reuses it without
    ///     opening, closing, or committing — atomicity is therefore preserved across the
    ///     caller's full unit of work.
    /// </summary>
    public sealed class HistoryRepository : IHistoryRepository
    {
        // ─────────────────────────────────────────────────────────────────────
        // Infrastructure
        // ─────────────────────────────────────────────────────────────────────

        private readonly Func<IDbConnection> _connectionFactory;

        /// <summary>
        /// Creates a new instance backed by the supplied connection factory.
        /// </summary>
        /// <param name="connectionFactory">
        /// Factory function that returns a new, unopened <see cref="IDbConnection"/>
        /// on each call.  The repository owns the lifetime of every connection it opens internally
        /// and disposes them deterministically via using blocks.
        /// </param>
        public HistoryRepository(Func<IDbConnection> connectionFactory)
        {
            // A null factory is rejected at construction; otherwise every later call to
            // _connectionFactory() would fail with a NullReferenceException at first use instead.
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
        }

        // ─────────────────────────────────────────────────────────────────────
        // ADVANCED MATCH HISTORY
        // ─────────────────────────────────────────────────────────────────────

        /// <inheritdoc />
        public void InsertAdvancedMatch(
            AdvancedMatchHistoryEntry entry,
            IDbTransaction transaction = null)
        {
            // When a caller transaction is supplied, borrow its connection.
            // Otherwise open and manage a dedicated connection in this method.
            var connection = transaction?.Connection ?? _connectionFactory();

            // Column list and parameter names must stay matched one-to-one, because Dapper binds
            // each @name to the same-named property of the anonymous row below; Id is not supplied
            // here.
            const string sql = @"
                INSERT INTO AdvancedMatchHistoryEntries
                    (Player1Name, Player2Name, GameType, FramesPlayed,
                     WinnerName, Timestamp, TotalBillAmount,
                     TableId, TableName, FramesDiscount, CanteenDiscount)
                VALUES
                    (@Player1Name, @Player2Name, @GameType, @FramesPlayed,
                     @WinnerName, @Timestamp, @TotalBillAmount,
                     @TableId, @TableName, @FramesDiscount, @CanteenDiscount);";
            // Timestamp is stored as an "o" string, as the range query compares it.
            var row = new
            {
                entry.Player1Name, entry.Player2Name, entry.GameType, entry.FramesPlayed,
                entry.WinnerName, Timestamp = entry.Timestamp.ToString("o"), entry.TotalBillAmount,
                entry.TableId, entry.TableName, entry.FramesDiscount, entry.CanteenDiscount
            };

            // With no caller transaction the connection came from the factory still closed, so it
            // must be opened here and disposed afterwards; with one, the connection belongs to the
            // caller and is used as it is, already open.
            if (transaction == null)
            {
                using (connection)
                {
                    connection.Open();
                    // Without a transaction this single insert is committed on its own as soon as
                    // it executes.
                    connection.Execute(sql, row);
                }
            }
            else
            {
                // The row joins the caller's unit of work: it becomes permanent only when the
                // caller commits and is discarded if the caller rolls back.
                connection.Execute(sql, row, transaction: transaction);
            }
        }

        /// <inheritdoc />
        public List<AdvancedMatchHistoryEntry> GetAllAdvancedMatches()
        {
            // Each read opens its own connection and the using block disposes it on exit,
            // including when the query throws.
            using (var connection = _connectionFactory())
            {
                connection.Open();

                const string sql = @"
                    SELECT Id, Player1Name, Player2Name, GameType, FramesPlayed,
                           WinnerName, Timestamp, TotalBillAmount,
                           TableId, TableName, FramesDiscount, CanteenDiscount
                    FROM   AdvancedMatchHistoryEntries;";

                // Dapper fills each AdvancedMatchHistoryEntry by matching column names to property
                // names; there is no ORDER BY, and an empty table yields an empty list.
                return connection.Query<AdvancedMatchHistoryEntry>(sql).ToList();
            }
        }

        /// <inheritdoc />
        public List<AdvancedMatchHistoryEntry> GetAdvancedMatchesByDateRange(
            DateTime from, DateTime to)
        {
            using (var connection = _connectionFactory())
            {
                connection.Open();

                // Both bounds are inclusive and are compared as text, which follows time order
                // because "o" strings have fixed-width fields from year down to fraction, provided
                // stored and query values share the same DateTimeKind suffix. Passing the start of
                // a day as `to` excludes every match later on that day.
                const string sql = @"
                    SELECT Id, Player1Name, Player2Name, GameType, FramesPlayed,
                           WinnerName, Timestamp, TotalBillAmount,
                           TableId, TableName, FramesDiscount, CanteenDiscount
                    FROM   AdvancedMatchHistoryEntries
                    WHERE  Timestamp >= @From AND Timestamp <= @To;";

                // The From and To properties bind to @From and @To, formatted the same way
                // InsertAdvancedMatch formats Timestamp.
                return connection.Query<AdvancedMatchHistoryEntry>(
                    sql,
                    new
                    {
                        From = from.ToString("o"),
                        To   = to.ToString("o")
                    }).ToList();
            }
        }

        // ─────────────────────────────────────────────────────────────────────
        // BILLS  (PlayerBillDetails + PlayerBillSegments)
        // ─────────────────────────────────────────────────────────────────────

        /// <inheritdoc />
        public void SaveBill(
            PlayerSession        session,
            PlayerBill           bill,
            SnookerTable         table,
            string               paymentMethod,
            decimal              amountPaid,
            IDbTransaction       transaction = null)
        {
            // Same borrow-or-create choice as InsertAdvancedMatch: the caller's connection when a
            // transaction is given, otherwise a new unopened one from the factory.
            var connection = transaction?.Connection ?? _connectionFactory();

            if (transaction == null)
            {
                using (connection)
                {
                    connection.Open();
                    // An own transaction makes the duplicate check, header insert and segment
                    // inserts succeed or fail together; if SaveBillCore throws, Commit is never
                    // reached and disposing tx rolls back, so no header is left without its
                    // segments.
                    using (var tx = connection.BeginTransaction())
                    {
                        SaveBillCore(session, bill, paymentMethod,
                                     amountPaid, connection, tx);
                        tx.Commit();
                    }
                }
            }
            else
            {
                // Caller owns the transaction; do NOT open/declare a new one.
                SaveBillCore(session, bill, paymentMethod, amountPaid,
                             connection, transaction);
            }
        }

        /// <summary>
        /// Core bill-save logic that runs within a caller-supplied transaction/connection.
        /// Extracted so both code-paths (with or without an external transaction) share a
        /// single copy of the SQL + serialisation logic, eliminating duplication.
        /// </summary>
        private static void SaveBillCore(
            PlayerSession  session,
            PlayerBill     bill,
            string         paymentMethod,
            decimal        amountPaid,
            IDbConnection  connection,
            IDbTransaction transaction)
        {
            // ── Double-finalization guard ─────────────────────────────────
            // Refuses to save a second bill for a session that already has one.
            const string dupeCheckSql =
                "SELECT COUNT(*) FROM PlayerBillDetails WHERE SessionId = @SessionId;";
            // The count runs inside the same transaction, so it also sees headers written earlier
            // in the caller's unit of work. The session id is matched by its ToString form, the
            // same form the insert below stores.
            var existingCount = connection.ExecuteScalar<int>(
                dupeCheckSql,
                new { SessionId = session.SessionId.ToString() },
                transaction: transaction);
            // Any count above zero stops the save before anything is written. In the self-managed
            // path the exception leaves the using blocks and the transaction rolls back; with a
            // caller transaction, rolling back is left to the caller.
            if (existingCount > 0)
                throw new InvalidOperationException(
                    $"A bill for session {session.SessionId} has already been finalized. " +
                    "Concurrent finalization prevented.");

            // The whole bill is kept as JSON next to the flattened columns; GetBillById rebuilds
            // the PlayerBill from this JSON, not from the columns.
            var billJson       = JsonConvert.SerializeObject(bill);
            // A session counts as an advanced game exactly when AdvancedGameId has a value; it is
            // stored as 1 or 0, and GetBillById compares it with 1 when reading it back.
            var isAdvancedGame = session.AdvancedGameId.HasValue;

            // The trailing SELECT last_insert_rowid() runs on the same connection right after the
            // insert, so ExecuteScalar returns the row id of this header, which every segment row
            // below stores as its BillId.
            const string billSql = @"
                INSERT INTO PlayerBillDetails
                    (SessionId, MemberId, PlayerName, TableId, TableName, Timestamp,
                     TotalAmount, TimeCost, FramesCost, BilliardGamesCost, CanteenCost,
                     FramesDiscount, CanteenDiscount, ExtraCharges, FixedReservationCost, OvertimeCost,
                     PaymentMethod, AmountPaid, IsAdvancedGame, BillJson)
                VALUES
                    (@SessionId, @MemberId, @PlayerName, @TableId, @TableName, @Timestamp,
                     @TotalAmount, @TimeCost, @FramesCost, @BilliardGamesCost, @CanteenCost,
                     @FramesDiscount, @CanteenDiscount, @ExtraCharges, @FixedReservationCost, @OvertimeCost,
                     @PaymentMethod, @AmountPaid, @IsAdvancedGame, @BillJson);
                SELECT last_insert_rowid();";

            // Missing player or table names fall back to "Unknown". The timestamp is the session's
            // end time, or the current local time if it has none, written as an "o" string so the
            // range queries can compare it. TotalBill goes into TotalAmount, the column the
            // summary queries read.
            var billId = connection.ExecuteScalar<long>(
                billSql,
                new
                {
                    SessionId           = session.SessionId.ToString(),
                    session.MemberId,
                    PlayerName          = session.PlayerName   ?? "Unknown",
                    session.TableId,
                    TableName           = session.TableName    ?? "Unknown",
                    Timestamp           = (session.EndTime ?? DateTime.Now).ToString("o"),
                    TotalAmount         = bill.TotalBill,
                    bill.TimeCost,
                    bill.FramesCost,
                    bill.BilliardGamesCost,
                    bill.CanteenCost,
                    bill.FramesDiscount,
                    bill.CanteenDiscount,
                    bill.ExtraCharges,
                    bill.FixedReservationCost,
                    bill.OvertimeCost,
                    PaymentMethod       = paymentMethod,
                    AmountPaid          = amountPaid,
                    IsAdvancedGame      = isAdvancedGame ? 1 : 0,
                    BillJson            = billJson
                },
                transaction: transaction);

            const string segSql = @"
                INSERT INTO PlayerBillSegments
                    (BillId, GameCategory, BillingMode, TableName, IsSpecialTable, DurationSeconds,
                     TimeCost, FramesCost, BilliardGamesCost,
                     FramesLost6Red, FramesLost10Red, FramesLost15Red,
                     BilliardGameType, BilliardGamesPlayed, SegmentJson)
                VALUES
                    (@BillId, @GameCategory, @BillingMode, @TableName, @IsSpecialTable, @DurationSeconds,
                     @TimeCost, @FramesCost, @BilliardGamesCost,
                     @FramesLost6Red, @FramesLost10Red, @FramesLost15Red,
                     @BilliardGameType, @BilliardGamesPlayed, @SegmentJson);";

            // One segment row is written per entry in SegmentBills, all under the same BillId; an
            // empty list leaves the header with no segment rows.
            foreach (var seg in bill.SegmentBills)
            {
                var segJson = JsonConvert.SerializeObject(seg);
                // Enums are stored by name, Duration is truncated to whole seconds by the long
                // cast (90.9 seconds is stored as 90), and IsSpecialTable becomes 1 or 0. The full
                // segment also goes into SegmentJson.
                connection.Execute(segSql, new
                {
                    BillId                = billId,
                    GameCategory          = seg.GameCategory.ToString(),
                    BillingMode           = seg.BillingMode.ToString(),
                    TableName             = seg.TableName,
                    IsSpecialTable        = seg.IsSpecialTable ? 1 : 0,
                    DurationSeconds       = (long)seg.Duration.TotalSeconds,
                    seg.TimeCost,
                    seg.FramesCost,
                    seg.BilliardGamesCost,
                    seg.FramesLost6Red,
                    seg.FramesLost10Red,
                    seg.FramesLost15Red,
                    BilliardGameType      = seg.BilliardGameType?.ToString(),   // null-safe
                    seg.BilliardGamesPlayed,
                    SegmentJson           = segJson
                }, transaction: transaction);
            }
        }

        /// <inheritdoc />
        public List<SavedBillSummary> GetBillsByPlayerName(string playerName)
        {
            using (var connection = _connectionFactory())
            {
                connection.Open();

                const string sql = @"
                SELECT BillId, PlayerName, TableName, Timestamp, TotalAmount, PaymentMethod, SessionId
                FROM   PlayerBillDetails
                WHERE  PlayerName LIKE @Pattern
                ORDER  BY Timestamp DESC;";

                // The name is wrapped in % on both sides so LIKE matches it anywhere: "ann"
                // becomes "%ann%" and matches any name containing those letters, ignoring ASCII
                // case under SQLite's default LIKE. An empty or null name becomes "%%" and matches
                // every bill. Rows come newest first, with no limit.
                var rows = connection.Query<dynamic>(
                    sql,
                    new { Pattern = $"%{playerName}%" });

                return MapSummaries(rows);
            }
        }

        /// <inheritdoc />
        public List<SavedBillSummary> GetAllBillSummaries()
        {
            using (var connection = _connectionFactory())
            {
                connection.Open();

                // Returns at most the 500 newest headers, newest first by the text order of
                // Timestamp; older bills are reached only through the name search or by id.
                const string sql = @"
                SELECT BillId, PlayerName, TableName, Timestamp, TotalAmount, PaymentMethod, SessionId
                FROM   PlayerBillDetails
                ORDER  BY Timestamp DESC
                LIMIT  500;";

                var rows = connection.Query<dynamic>(sql);
                return MapSummaries(rows);
            }
        }

        /// <inheritdoc />
        public SavedBillDetail GetBillById(int billId)
        {
            using (var connection = _connectionFactory())
            {
                connection.Open();

                const string sql = @"
                SELECT BillId, SessionId, PlayerName, TableName, Timestamp,
                       TotalAmount, PaymentMethod, AmountPaid, IsAdvancedGame, BillJson
                FROM   PlayerBillDetails
                WHERE  BillId = @BillId;";

                // QueryFirstOrDefault yields null when no header has this BillId, and the method
                // passes that on as its result.
                var row = connection.QueryFirstOrDefault<dynamic>(
                    sql,
                    new { BillId = billId });

                if (row == null)
                    return null;

                // Deserialise the full PlayerBill from the JSON blob written by SaveBill.
                PlayerBill bill;
                try
                {
                    // A stored JSON null deserializes to null and is replaced by an empty
                    // PlayerBill, so a found header always comes back with a non-null Bill.
                    bill = JsonConvert.DeserializeObject<PlayerBill>(
                               (string)row.BillJson)
                           ?? new PlayerBill();
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    // Malformed JSON in DB — surface as InvalidDataException.
                    throw new InvalidDataException(
                        $"Failed to parse BillJson for BillId={billId}. DB may be corrupted.",
                        ex);
                }

                // SQLite returns integer columns as Int64, which is why IsAdvancedGame is unboxed
                // as long and compared with 1. Null text columns become empty strings, and
                // Timestamp is parsed back from its stored "o" string.
                return new SavedBillDetail
                {
                    BillId         = (int)   row.BillId,
                    SessionId      = (string) row.SessionId ?? "",
                    PlayerName     = (string) row.PlayerName ?? "",
                    TableName      = (string) row.TableName ?? "",
                    Timestamp      = DateTime.Parse((string) row.Timestamp),
                    PaymentMethod  = (string) row.PaymentMethod ?? "",
                    AmountPaid     = (decimal)row.AmountPaid,
                    IsAdvancedGame = (long)  row.IsAdvancedGame == 1L,
                    Bill           = bill
                };
            }
        }

        /// <summary>
        /// Maps a collection of dynamic Dapper rows to <see cref="SavedBillSummary"/> objects.
        /// Avoids repeating the same boilerplate in every bill query method.
        /// </summary>
        private static List<SavedBillSummary> MapSummaries(IEnumerable<dynamic> rows)
        {
            // Builds one summary per row in the order the query returned them, turning null text
            // columns into empty strings and parsing Timestamp from its stored text; no rows give
            // an empty list.
            var list = new List<SavedBillSummary>();
            foreach (var r in rows)
            {
                list.Add(new SavedBillSummary
                {
                    BillId        = (int)    r.BillId,
                    PlayerName    = (string) r.PlayerName    ?? "",
                    TableName     = (string) r.TableName     ?? "",
                    Timestamp     = DateTime.Parse((string) r.Timestamp),
                    TotalAmount   = (decimal)r.TotalAmount,
                    PaymentMethod = (string) r.PaymentMethod ?? "",
                    SessionId     = (string) r.SessionId     ?? ""
                });
            }
            return list;
        }

        // ─────────────────────────────────────────────────────────────────────
        // EXTRA CHARGES
        // ─────────────────────────────────────────────────────────────────────

        /// <summary>
        /// Returns the sum of <c>ExtraCharges</c> across all finalized bills
        /// whose <c>Timestamp</c> falls in [<paramref name="from"/>, <paramref name="to"/>].
        /// </summary>
        public decimal GetExtraChargesTotal(DateTime from, DateTime to)
        {
            using (var connection = _connectionFactory())
            {
                connection.Open();

                const string sql = @"
                SELECT SUM(ExtraCharges)
                FROM   PlayerBillDetails
                WHERE  Timestamp >= @From AND Timestamp <= @To;";

                // SUM over no matching rows returns NULL, which arrives as a null decimal? and is
                // reported as 0. Both bounds are inclusive and compared as text, as in the match
                // date-range query.
                var result = connection.ExecuteScalar<decimal?>(
                    sql,
                    new { From = from.ToString("o"), To = to.ToString("o") });

                return result ?? 0m;
            }
        }

        // ─────────────────────────────────────────────────────────────────────
        // END-OF-DAY
        // ─────────────────────────────────────────────────────────────────────

        /// <inheritdoc />
        public void CloseDay(EndOfDayRecord record, DateTime newDayStart)
        {
            using (var connection = _connectionFactory())
            {
                connection.Open();

                // The snapshot insert and the day-boundary write share one transaction, so a
                // closed day is never recorded without the boundary moving, or the other way
                // round. A failure in either statement skips Commit, and disposal rolls both back.
                using (var tx = connection.BeginTransaction())
                {
                    // Step 1 — persist the closing snapshot.
                    const string insertSql = @"
                    INSERT INTO EndOfDayHistory
                        (DayStartTime, DayEndTime, ClosedAt, ClosedByUserId, ClosedByUsername,
                         TotalFramesSales, TotalTimeBasedSales, TotalCanteenSales, TotalSales,
                         TotalDiscount,
                         TotalCashIn, TotalCashOut, CashInHand,
                         TotalBankIn, TotalBankOut, BankBalance,
                         TotalCreditIssued, TotalPaymentsReceived, TotalWaiveOffs, TotalExtraCharges)
                    VALUES
                        (@DayStartTime, @DayEndTime, @ClosedAt, @ClosedByUserId, @ClosedByUsername,
                         @TotalFramesSales, @TotalTimeBasedSales, @TotalCanteenSales, @TotalSales,
                         @TotalDiscount,
                         @TotalCashIn, @TotalCashOut, @CashInHand,
                         @TotalBankIn, @TotalBankOut, @BankBalance,
                         @TotalCreditIssued, @TotalPaymentsReceived, @TotalWaiveOffs, @TotalExtraCharges);";

                    // The three times are stored as "o" strings like every other date here, so
                    // GetEndOfDayHistory can filter on DayEndTime as text and parse each one back.
                    connection.Execute(insertSql, new
                    {
                        DayStartTime          = record.DayStartTime.ToString("o"),
                        DayEndTime            = record.DayEndTime.ToString("o"),
                        ClosedAt              = record.ClosedAt.ToString("o"),
                        record.ClosedByUserId,
                        record.ClosedByUsername,
                        record.TotalFramesSales,
                        record.TotalTimeBasedSales,
                        record.TotalCanteenSales,
                        record.TotalSales,
                        record.TotalDiscount,
                        record.TotalCashIn,
                        record.TotalCashOut,
                        record.CashInHand,
                        record.TotalBankIn,
                        record.TotalBankOut,
                        record.BankBalance,
                        record.TotalCreditIssued,
                        record.TotalPaymentsReceived,
                        record.TotalWaiveOffs,
                        record.TotalExtraCharges
                    }, transaction: tx);

                    // Step 2 — advance the day boundary.
                    const string upsertSql = @"INSERT OR REPLACE INTO ClubConfiguration (ConfigKey, ConfigValue) VALUES ('CurrentDayStartTime', @NewStart);";

                    // INSERT OR REPLACE writes the CurrentDayStartTime key: a row that clashes on
                    // a unique key is replaced, otherwise a new row is added.
                    connection.Execute(upsertSql,
                        new { NewStart = newDayStart.ToString("o") },
                        transaction: tx);

                    // Both writes become visible to other connections only once this commit
                    // succeeds.
                    tx.Commit();
                }
            }
        }

        /// <inheritdoc />
        public List<EndOfDayRecord> GetEndOfDayHistory(
            DateTime? from,
            DateTime? to,
            int       limit = 90)
        {
            using (var connection = _connectionFactory())
            {
                connection.Open();

                const string sql = @"
                SELECT Id, DayStartTime, DayEndTime, ClosedAt, ClosedByUserId, ClosedByUsername,
                       TotalFramesSales, TotalTimeBasedSales, TotalCanteenSales, TotalSales,
                       TotalDiscount,
                       TotalCashIn, TotalCashOut, CashInHand,
                       TotalBankIn, TotalBankOut, BankBalance,
                       TotalCreditIssued, TotalPaymentsReceived, TotalWaiveOffs, TotalExtraCharges
                FROM   EndOfDayHistory
                WHERE  (@From IS NULL OR DayEndTime >= @From)
                  AND  (@To   IS NULL OR DayEndTime <= @To)
                ORDER  BY DayEndTime DESC
                LIMIT  @Limit;";

                // A null bound is sent as a null parameter, which makes its "IS NULL" test true
                // and drops that side of the filter. With both null, the query returns the newest
                // snapshots up to the limit, 90 by default. Non-null bounds are inclusive and
                // apply to DayEndTime.
                var rows = connection.Query<dynamic>(sql, new
                {
                    From  = from.HasValue ? from.Value.ToString("o") : (string)null,
                    To    = to.HasValue   ? to.Value.ToString("o")   : (string)null,
                    Limit = limit
                });

                var list = new List<EndOfDayRecord>();
                foreach (var r in rows)
                {
                    // ClosedByUserId is checked for a database NULL so a missing user id stays
                    // null instead of going through the int cast; ClosedByUsername is taken as it
                    // is and may be null, unlike the bill summaries, which turn nulls into empty
                    // strings.
                    list.Add(new EndOfDayRecord
                    {
                        Id                    = (int)     r.Id,
                        DayStartTime          = DateTime.Parse((string)r.DayStartTime),
                        DayEndTime            = DateTime.Parse((string)r.DayEndTime),
                        ClosedAt              = DateTime.Parse((string)r.ClosedAt),
                        ClosedByUserId        = r.ClosedByUserId == null ? (int?)null : (int) r.ClosedByUserId,
                        ClosedByUsername      = (string)  r.ClosedByUsername,
                        TotalFramesSales      = (decimal) r.TotalFramesSales,
                        TotalTimeBasedSales   = (decimal) r.TotalTimeBasedSales,
                        TotalCanteenSales     = (decimal) r.TotalCanteenSales,
                        TotalSales            = (decimal) r.TotalSales,
                        TotalDiscount         = (decimal) r.TotalDiscount,
                        TotalCashIn           = (decimal) r.TotalCashIn,
                        TotalCashOut          = (decimal) r.TotalCashOut,
                        CashInHand            = (decimal) r.CashInHand,
                        TotalBankIn           = (decimal) r.TotalBankIn,
                        TotalBankOut          = (decimal) r.TotalBankOut,
                        BankBalance           = (decimal) r.BankBalance,
                        TotalCreditIssued     = (decimal) r.TotalCreditIssued,
                        TotalPaymentsReceived = (decimal) r.TotalPaymentsReceived,
                        TotalWaiveOffs        = (decimal) r.TotalWaiveOffs,
                        TotalExtraCharges     = (decimal) r.TotalExtraCharges
                    });
                }
                // The list keeps the query's order, newest DayEndTime first.
                return list;
            }
        }
    }
}
