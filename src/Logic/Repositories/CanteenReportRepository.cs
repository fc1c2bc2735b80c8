/*
 * Builds canteen revenue, profit and sales-report figures from sessions fetched through the
 * injected session repository, without querying the database itself. Each total sums Quantity ×
 * Price over the canteen items attached to the matching sessions.
 */
using Dapper;
using Snooker_Manager_POS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Snooker_Manager_POS.Logic.Repositories
{
    public class CanteenReportRepository : ICanteenReportRepository
    {
        private readonly ISessionRepository _sessions;

        public CanteenReportRepository(ISessionRepository sessions)
        {
            _sessions = sessions ?? throw new ArgumentNullException(nameof(sessions));
        }

        public decimal GetTotalRevenueFromSessions(DateTime start, DateTime end)
        {
            var sessions = _sessions.GetByEndTimeRange(start, end);
            return sessions.Sum(s => s.CanteenItems.Sum(ci => ci.Quantity * ci.Price));
        }

        public decimal GetTotalProfitFromSessions(DateTime start, DateTime end)
        {
            var sessions = _sessions.GetByEndTimeRange(start, end);
            // A line with no OriginalItem counts its purchase price as 0, so its whole sale value
            // is profit: 3 × (2.00 − 0) = 6.00.
            return sessions.Sum(s => s.CanteenItems.Sum(ci => ci.Quantity * (ci.Price - (ci.OriginalItem?.PurchasePrice ?? 0))));
        }

        public decimal GetRevenueFromSessionsForPlayer(string playerName, DateTime start, DateTime end)
        {
            // The player match is exact, case-sensitive string equality, and no match sums to 0.
            var sessions = _sessions.GetByEndTimeRange(start, end).Where(s => s.PlayerName == playerName);
            return sessions.Sum(s => s.CanteenItems.Sum(ci => ci.Quantity * ci.Price));
        }

        public List<MatchCanteenSaleRow> GetMatchCanteenSales(DateTime start, DateTime end)
        {
            // Unlike the totals above, this selects by GetByTimestampRange, and sessions without
            // an EndTime fall back to StartTime for both sorting and the report date.
            var sessions = _sessions.GetByTimestampRange(start, end)
                .OrderByDescending(s => s.EndTime ?? s.StartTime)
                .ToList();

            var rows = sessions.SelectMany(s => s.CanteenItems.Select(ci => new
            {
                Date = s.EndTime ?? s.StartTime,
                Customer = s.PlayerName,
                ItemName = ci.Name,
                ci.Quantity,
                ci.Price
            })).ToList();

            // Lines with the same date and customer merge into one row, e.g. "Cola x2 @ 1.50,
            // Chips x1 @ 0.80" with TotalBill 3.80. GroupBy keeps first-seen order, so rows stay
            // newest first, and sessions without items produce no row.
            return rows
                .GroupBy(r => new { r.Date, r.Customer })
                .Select(g => new MatchCanteenSaleRow
                {
                    Date = g.Key.Date,
                    Customer = g.Key.Customer,
                    Items = string.Join(", ", g.Select(i => $"{i.ItemName} x{i.Quantity} @ {i.Price:0.00}")),
                    TotalBill = g.Sum(i => i.Quantity * i.Price)
                }).ToList();
        }
    }
}
