/*
 * Stores and reads cashier shifts in the CashierShifts table through Dapper, opening a new
 * connection from the injected factory in each method and disposing it when that method returns.
 * Insert starts a shift with status 'Active', and End closes it by recording the end time, both
 * cash figures and their difference. GetActive and HasActiveShift look up a user's open shifts,
 * and GetAll lists shifts of any status. Times are written as round-trip "o" strings and read back
 * with DateTime.Parse.
 */
using System;
using System.Collections.Generic;
using Dapper;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Repositories;

/// <summary>
/// CashierShift persistence.
/// </summary>
public sealed class ShiftRepository : IShiftRepository
{
    /// <summary>
    /// Called once per method call, so each method owns and disposes its own connection.
    /// </summary>
    private readonly Func<System.Data.IDbConnection> _connectionFactory;

    public ShiftRepository(Func<System.Data.IDbConnection> connectionFactory)
    {
        _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
    }

    public CashierShift? GetActive(int userId)
    {
        using var cn = _connectionFactory();
        cn.Open();

        var row = cn.QueryFirstOrDefault<(int Id, int UserId, string? Username, string? StartTime, decimal StartingCash)>(
            """
            SELECT Id, UserId, Username, StartTime, StartingCash FROM CashierShifts
            WHERE UserId = @UserId AND Status = 'Active' ORDER BY Id DESC LIMIT 1;
            """, new { UserId = userId });

        // When no row matches, QueryFirstOrDefault returns the default tuple, whose Id is 0, so
        // the result is null. A missing StartTime falls back to the current time. If one user has
        // several active rows, the highest Id wins.
        return row.Id > 0 ? new CashierShift
        {
            Id = row.Id,
            UserId = row.UserId,
            Username = row.Username ?? string.Empty,
            StartTime = DateTime.Parse(row.StartTime ?? DateTime.Now.ToString("o")),
            StartingCash = row.StartingCash,
            Status = "Active"
        } : null;
    }

    public bool HasActiveShift(int userId)
    {
        using var cn = _connectionFactory();
        cn.Open();
        // Counts every active row for the user, so this returns true for one or more open shifts.
        return cn.ExecuteScalar<int>(
            "SELECT COUNT(1) FROM CashierShifts WHERE UserId = @UserId AND Status = 'Active';",
            new { UserId = userId }) > 0;
    }

    public int Insert(int userId, string username, decimal startingCash)
    {
        using var cn = _connectionFactory();
        cn.Open();
        // Both statements run as one batch on the same connection, so last_insert_rowid returns
        // the id of this insert. SQLite returns that id as a 64-bit value, and checked throws
        // OverflowException rather than wrapping if it exceeds the int range.
        return checked((int)cn.ExecuteScalar<long>(
            """
            INSERT INTO CashierShifts (UserId, Username, StartTime, StartingCash, Status)
            VALUES (@UserId, @Username, @StartTime, @StartingCash, 'Active');
            SELECT last_insert_rowid();
            """,
            new { UserId = userId, Username = username, StartTime = DateTime.Now.ToString("o"), StartingCash = startingCash }));
    }

    /// <summary>
    /// Discrepancy is actual minus expected: with 500 expected and 480 counted, it stores -20, so a
    /// negative value means the drawer is short. The shift's current status is not checked, and an
    /// unknown id updates nothing.
    /// </summary>
    public void End(int shiftId, decimal expectedCash, decimal actualCash, string? discrepancyReason)
    {
        using var cn = _connectionFactory();
        cn.Open();
        cn.Execute(
            """
            UPDATE CashierShifts
            SET EndTime = @EndTime, ExpectedEndingCash = @Expected, ActualEndingCash = @Actual,
                Discrepancy = @Discrepancy, DiscrepancyReason = @Reason, Status = 'Closed'
            WHERE Id = @Id;
            """,
            new
            {
                Id = shiftId,
                EndTime = DateTime.Now.ToString("o"),
                Expected = expectedCash,
                Actual = actualCash,
                Discrepancy = actualCash - expectedCash,
                Reason = discrepancyReason
            });
    }

    public List<CashierShift> GetAll(DateTime? from = null, DateTime? to = null)
    {
        using var cn = _connectionFactory();
        cn.Open();

        var sql = "SELECT Id, UserId, Username, StartTime, StartingCash, Status, EndTime, ExpectedEndingCash, ActualEndingCash, Discrepancy, DiscrepancyReason FROM CashierShifts";
        var wheres = new List<string>();
        var parameters = new DynamicParameters();
        // Both bounds are inclusive and compare against the stored StartTime text in the same "o"
        // format. If both are omitted, every shift is returned, newest first.
        if (from is not null) { wheres.Add("StartTime >= @From"); parameters.Add("From", from.Value.ToString("o")); }
        if (to is not null) { wheres.Add("StartTime <= @To"); parameters.Add("To", to.Value.ToString("o")); }
        if (wheres.Count > 0) sql += " WHERE " + string.Join(" AND ", wheres);
        sql += " ORDER BY Id DESC;";

        var list = new List<CashierShift>();
        // Rows are dynamic. Nullable columns are tested before conversion, and Convert.ToDecimal
        // accepts whichever numeric type the provider returns.
        foreach (var row in cn.Query(sql, parameters))
        {
            list.Add(new CashierShift
            {
                Id = (int)row.Id,
                UserId = (int)row.UserId,
                Username = (string)row.Username,
                StartTime = DateTime.Parse((string)row.StartTime),
                StartingCash = Convert.ToDecimal(row.StartingCash),
                Status = (string)row.Status,
                EndTime = row.EndTime is null ? null : DateTime.Parse((string)row.EndTime),
                ExpectedEndingCash = row.ExpectedEndingCash is null ? null : (decimal?)Convert.ToDecimal(row.ExpectedEndingCash),
                ActualEndingCash = row.ActualEndingCash is null ? null : (decimal?)Convert.ToDecimal(row.ActualEndingCash),
                Discrepancy = row.Discrepancy is null ? null : (decimal?)Convert.ToDecimal(row.Discrepancy),
                DiscrepancyReason = row.DiscrepancyReason as string
            });
        }
        return list;
    }
}
