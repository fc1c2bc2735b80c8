using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic;

/// <summary>
/// Per-table revenue reports. These answer the question the application rollup
/// cannot: which specific table is making money, which tables are idle, and which
/// game types are actually being played where. The numbers always come from the
/// <c>AdvancedMatchHistory</c> and <c>PlayerSessions</c> ledgers.
/// </summary>
public static class TableReportBuilder
{
    /// <summary>Category names used by the reports screen's category picker.</summary>
    public const string CategoryTableSummary = "Table Summary";
    public const string CategoryTableUtilization = "Table Utilization";
    public const string CategoryGameTypeBreakdown = "Game Type Breakdown";
    public const string CategoryPeakHours = "Peak Hours";

    public static readonly string[] CategoryOptions =
    [
        CategoryTableSummary,
        CategoryTableUtilization,
        CategoryGameTypeBreakdown,
        CategoryPeakHours
    ];

    private const string UnknownTable = "N/A";

    /// <summary>
    /// One row per table: session count, frames, discounts and revenue.
    /// </summary>
    public static List<TableSummaryRow> BuildSummary(IEnumerable<AdvancedMatchHistoryEntry> history)
    {
        // Null history is treated as empty, so every report returns an empty list rather than
        // throwing.
        var rows = (history ?? Enumerable.Empty<AdvancedMatchHistoryEntry>()).ToList();
        // The grand total is taken before grouping so each table's share is measured against all
        // rows, including those filed under "N/A".
        var totalRevenue = rows.Sum(h => h.TotalBillAmount);

        return rows
            .GroupBy(h => NormalizeTable(h.TableName))
            .Select(g =>
            {
                var revenue = g.Sum(h => h.TotalBillAmount);
                return new TableSummaryRow
                {
                    Table = g.Key,
                    Sessions = g.Count(),
                    FramesPlayed = g.Sum(h => h.FramesPlayed),
                    Discounts = g.Sum(h => h.FramesDiscount + h.CanteenDiscount),
                    Revenue = revenue,
                    SharePercent = totalRevenue > 0m ? Math.Round(revenue / totalRevenue * 100m, 1) : 0m
                };
            })
            .OrderByDescending(r => r.Revenue)
            .ThenBy(r => r.Table)
            .ToList();
    }

    /// <summary>
    /// Session-ledger view with table occupancy hours. Comes from the
    /// lifecycle-managed ledger so the utilisation question is answered even where
    /// nobody bought frames.
    /// </summary>
    public static List<TableUtilizationRow> BuildUtilization(IEnumerable<PlayerSession> sessions)
    {
        return (sessions ?? Enumerable.Empty<PlayerSession>())
            .Where(s => s.EndTime.HasValue)
            .GroupBy(s => NormalizeTable(s.TableName))
            .Select(g =>
            {
                // Hours are rounded only after the durations are summed, so rounding errors do not
                // build up. For example 90 min plus 45 min gives 2.25 hours.
                var hoursPlayed = Math.Round((decimal)g.Sum(s => s.Duration.TotalHours), 2);
                var revenue = g.Sum(s => s.TotalAmount);
                var count = g.Count();
                return new TableUtilizationRow
                {
                    Table = g.Key,
                    Sessions = count,
                    HoursPlayed = hoursPlayed,
                    AvgMinutes = count > 0 ? Math.Round((decimal)g.Sum(s => s.Duration.TotalMinutes) / count, 0) : 0m,
                    Revenue = revenue,
                    RevenuePerHour = hoursPlayed > 0m ? Math.Round(revenue / hoursPlayed, 2) : 0m
                };
            })
            .OrderByDescending(r => r.HoursPlayed)
            .ThenBy(r => r.Table)
            .ToList();
    }

    /// <summary>Table × game type sessions and revenue, answering "what game is played where".</summary>
    public static List<GameTypeBreakdownRow> BuildGameTypeBreakdown(IEnumerable<AdvancedMatchHistoryEntry> history)
    {
        return (history ?? Enumerable.Empty<AdvancedMatchHistoryEntry>())
            .GroupBy(h => (Table: NormalizeTable(h.TableName), Mode: FormatGameMode(h.GameType)))
            .Select(g => new GameTypeBreakdownRow
            {
                Table = g.Key.Table,
                Mode = g.Key.Mode,
                Sessions = g.Count(),
                FramesPlayed = g.Sum(h => h.FramesPlayed),
                Revenue = g.Sum(h => h.TotalBillAmount)
            })
            .OrderBy(r => r.Table)
            .ThenByDescending(r => r.Revenue)
            .ToList();
    }

    /// <summary>Sessions and revenue per hour of day.</summary>
    public static List<PeakHoursRow> BuildPeakHours(IEnumerable<AdvancedMatchHistoryEntry> history)
    {
        return (history ?? Enumerable.Empty<AdvancedMatchHistoryEntry>())
            .GroupBy(h => h.Timestamp.Hour)
            .OrderBy(g => g.Key)
            .Select(g => new PeakHoursRow
            {
                Hour = $"{g.Key:00}:00 – {g.Key + 1:00}:00",
                Sessions = g.Count(),
                Revenue = g.Sum(h => h.TotalBillAmount)
            })
            .ToList();
    }

    /// <summary>Human text for the stored game-type code.</summary>
    public static string FormatGameMode(string? gameType) =>
        gameType switch
        {
            "0" => "SixRed",
            "1" => "TenRed",
            "2" => "FifteenRed",
            null or "" => UnknownTable,
            var other => other
        };

    /// <summary>
    /// Blank or whitespace-only table names are merged into one "N/A" bucket.
    /// </summary>
    private static string NormalizeTable(string? tableName) =>
        string.IsNullOrWhiteSpace(tableName) ? UnknownTable : tableName;

    /// <summary>One table's produced revenue, framework-neutral plain data for the grid.</summary>
    public sealed class TableSummaryRow
    {
        public string Table { get; init; } = "";
        public int Sessions { get; init; }
        public int FramesPlayed { get; init; }
        public decimal Discounts { get; init; }
        public decimal Revenue { get; init; }
        public decimal SharePercent { get; init; }
    }

    /// <summary>One table's recorded play time and what it earned per hour.</summary>
    public sealed class TableUtilizationRow
    {
        public string Table { get; init; } = "";
        public int Sessions { get; init; }
        public decimal HoursPlayed { get; init; }
        public decimal AvgMinutes { get; init; }
        public decimal Revenue { get; init; }
        public decimal RevenuePerHour { get; init; }
    }

    /// <summary>Sessions and revenue per table and game type.</summary>
    public sealed class GameTypeBreakdownRow
    {
        public string Table { get; init; } = "";
        public string Mode { get; init; } = "";
        public int Sessions { get; init; }
        public int FramesPlayed { get; init; }
        public decimal Revenue { get; init; }
    }

    /// <summary>Revenue per hour-of-day (peak-hours analysis).</summary>
    public sealed class PeakHoursRow
    {
        public string Hour { get; init; } = "";
        public int Sessions { get; init; }
        public decimal Revenue { get; init; }
    }
}
