/*
 * Two views of a saved bill, linked by BillId and SessionId: a flat summary for listing in a grid,
 * and a detail form that carries the full PlayerBill for editing.
 */
using System;

namespace Snooker_Manager_POS.Models;

/// <summary>
/// Summary data for displaying saved bills in a DataGridView.
/// </summary>
public class SavedBillSummary
{
    public int BillId { get; set; }
    public string PlayerName { get; set; } = "";
    public DateTime Timestamp { get; set; }
    public string TableName { get; set; } = "";
    public decimal TotalAmount { get; set; }
    public string PaymentMethod { get; set; } = "";
    public string SessionId { get; set; } = "";
}

/// <summary>
/// Detailed bill information for editing.
/// </summary>
public class SavedBillDetail
{
    public int BillId { get; set; }
    public string SessionId { get; set; } = "";
    public string PlayerName { get; set; } = "";
    public DateTime Timestamp { get; set; }
    public string TableName { get; set; } = "";
    public string PaymentMethod { get; set; } = "";
    public decimal AmountPaid { get; set; }
    public bool IsAdvancedGame { get; set; }
    /// <summary>
    /// Bill starts as an empty PlayerBill, so a detail object never has a null bill.
    /// </summary>
    public PlayerBill Bill { get; set; } = new PlayerBill();
}
