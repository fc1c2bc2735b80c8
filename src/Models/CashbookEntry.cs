/*
 * Records one cash or bank movement, with a category and an optional link to the record that
 * caused it, and summarises a day's totals built from such entries.
 */
using System;

namespace Snooker_Manager_POS.Models;

public class CashbookEntry
{
    public int Id { get; set; }
    public Guid EntryId { get; set; } = Guid.NewGuid();
    public DateTime Date { get; set; } = DateTime.Now;
    public CashFlowType FlowType { get; set; }
    public decimal Amount { get; set; }
    public string Category { get; set; }
    public string? Description { get; set; }
    public Guid? SourceId { get; set; }
}

public class CashbookSummary
{
    public decimal OpeningBalance { get; set; }
    public decimal TotalCashIn { get; set; }
    public decimal TotalCashOut { get; set; }
    public decimal TotalBankIn { get; set; }
    public decimal TotalBankOut { get; set; }
    /// <summary>
    /// Cash and bank figures are combined here; for example, cash in 500 plus bank in 200 gives
    /// TotalIn 700. ClosingBalance, by contrast, is stored and not derived.
    /// </summary>
    public decimal TotalIn => TotalCashIn + TotalBankIn;
    public decimal TotalOut => TotalCashOut + TotalBankOut;
    public decimal ClosingBalance { get; set; }
    public System.Collections.Generic.List<CashbookEntry> TodaysEntries { get; set; } = new();
}
