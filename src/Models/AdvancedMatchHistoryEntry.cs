using System;

namespace Snooker_Manager_POS.Models;

/// <summary>
/// Represents a summary of a completed advanced (format-based) billed match,
/// used for displaying leaderboards and detailed statistics.
/// </summary>
public class AdvancedMatchHistoryEntry
{
    public int Id { get; set; }
    public Guid AdvancedGameId { get; set; } // Unique ID for the advanced game session
    public Guid MatchRecordId { get; set; } = Guid.NewGuid();
    /// <summary>
    /// Timestamp has no storage of its own; reading or writing it reads or writes MatchEndTime.
    /// </summary>
    public DateTime Timestamp { get => MatchEndTime; set => MatchEndTime = value; }
    public DateTime MatchEndTime { get; set; } = DateTime.Now;
    public string GameType { get; set; } = "FifteenRed";
    /// <summary>
    /// Player1Name and Player2Name alias WinnerName and LoserName, so setting a player name
    /// overwrites the winner or loser field.
    /// </summary>
    public string Player1Name { get => WinnerName; set => WinnerName = value; }
    public string Player2Name { get => LoserName; set => LoserName = value; }
    public int WinnerMemberId { get; set; }
    public string WinnerName { get; set; }
    public int LoserMemberId { get; set; }
    public string LoserName { get; set; }
    public string GameFormat { get; set; } // e.g., "Best of 3"
    /// <summary>
    /// FramesPlayed shares storage with FramesStaked.
    /// </summary>
    public int FramesPlayed { get => FramesStaked; set => FramesStaked = value; }
    public int FramesStaked { get; set; }
    /// <summary>
    /// TotalBillAmount reads and writes TotalCanteenCost, so assigning a bill total replaces the
    /// canteen cost.
    /// </summary>
    public decimal TotalBillAmount { get => TotalCanteenCost; set => TotalCanteenCost = value; }
    public int LoserFramesPaidFromBalance { get; set; }
    public int LoserFramesPaidInCash { get; set; }
    public decimal CashAmountPaidByLoser { get; set; }
    public decimal TotalCanteenCost { get; set; }
    public int TableId { get; set; }
    public string TableName { get; set; }

    // Discount info for receipt
    public decimal FramesDiscount { get; set; }
    public decimal CanteenDiscount { get; set; }
}
