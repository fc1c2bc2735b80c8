/*
 * One revenue record for a table, match or canteen sale, keeping match and canteen revenue apart
 * beside a stored total and listing the canteen items sold.
 */
using System;
using System.Collections.Generic;

namespace Snooker_Manager_POS.Models;

public class FinancialRecord
{
    public Guid RecordId { get; set; } = Guid.NewGuid();
    public DateTime EndTime { get; set; }
    public string Source { get; set; } // e.g., "Table 1 Round", "Match 2 Rounds", "Canteen Sale"
    public string CustomerName { get; set; }
    public decimal MatchRevenue { get; set; }
    public decimal CanteenRevenue { get; set; }
    public decimal TotalBill { get; set; }
    public List<CanteenItem> SoldCanteenItems { get; set; } = new List<CanteenItem>();
}
