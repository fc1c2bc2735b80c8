/*
 * One cashier's shift: who worked it, when it started and ended, the starting cash, and the
 * expected and actual closing cash with any discrepancy and its reason.
 */
using System;

namespace Snooker_Manager_POS.Models;

public class CashierShift
{
    public int Id { get; set; }
    public int UserId { get; set; }
    public string Username { get; set; } = string.Empty;
    public DateTime StartTime { get; set; }
    public DateTime? EndTime { get; set; }
    public decimal StartingCash { get; set; }
    public decimal? ExpectedEndingCash { get; set; }
    public decimal? ActualEndingCash { get; set; }
    public decimal? Discrepancy { get; set; }
    public string? DiscrepancyReason { get; set; }
    public string Status { get; set; } = "Active";
}
