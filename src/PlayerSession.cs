using System;
using System.Collections.Generic;
using Snooker_Manager_POS.Models;

public class PlayerSession
{
    public int TableId { get; set; }
    public string TableName { get; set; }
    public int MemberId { get; set; }
    public string PlayerName { get; set; }
    public Guid SessionId { get; set; } = Guid.NewGuid();
    /// <summary>
    /// StartTime uses local time, as does Duration, so both must stay on DateTime.Now rather than
    /// UTC.
    /// </summary>
    public DateTime StartTime { get; set; } = DateTime.Now;
    public DateTime? EndTime { get; set; }
    public List<CartItem> CanteenItems { get; set; } = new List<CartItem>();
    public decimal TotalAmount { get; set; }
    public string Status { get; set; } = "Active";
    public bool IsPaid { get; set; }
    public TableBillingMode BillingMode { get; set; }
    public int FramesLost6Red { get; set; }
    public int FramesLost10Red { get; set; }
    public int FramesLost15Red { get; set; }
    public decimal FramesDiscount { get; set; } = 0;
    public decimal CanteenDiscount { get; set; } = 0;
    public decimal ExtraCharges { get; set; } = 0;
    
    public SnookerFrameGameType? FrameType { get; set; }

    // Properties for advanced games
    public Guid? AdvancedGameId { get; set; }
    public SnookerFrameGameType? AdvancedGameType { get; set; }
    public int AdvancedGameTotalFrames { get; set; }

    // Properties for Billiard games
    public BilliardGameType? BilliardGameType { get; set; }
    public int BilliardGamesPlayed { get; set; }

    // Properties for timed session management
    public DateTime? TimedSessionStartTime { get; set; }
    public List<BillingSegment> BillingSegments { get; set; } = new List<BillingSegment>();
    public int TimedPlayerCount { get; set; } = 1;
    public bool UsesTimedSessionManagement { get; set; } = false;
    public bool IsTimedBillPayer { get; set; } = true;
    public string TimedBillPayerName { get; set; }
    
    public TimedBillingRule? SessionBillingRuleOverride { get; set; }

    // Reservation properties
    public decimal? ReservationFixedPrice { get; set; }
    public DateTime? ReservationBookedEndTime { get; set; }
    public int? ReservationBookedDurationMinutes { get; set; }
    public decimal? ReservationDepositCredit { get; set; }
    public string ReservationDepositMethod { get; set; }
    
    /// <summary>
    /// True only once the per-minute clock has actually been started.
    /// </summary>
    public bool IsTimedSessionActive => BillingMode == TableBillingMode.PerMinute && TimedSessionStartTime.HasValue;

    // Pause properties
    public DateTime? PauseStartTime { get; set; }
    public TimeSpan PausedDuration { get; set; } = TimeSpan.Zero;
    
    // Calculated properties
    public TimeSpan Duration
    {
        get
        {
            DateTime currentSessionEndTime = this.EndTime ?? DateTime.Now;
            // When a timed start exists it takes precedence, so per-minute sessions are measured
            // from when timing began rather than from creation.
            DateTime currentSessionStartTime = this.TimedSessionStartTime ?? this.StartTime;
            // PausedDuration covers only finished pauses, because Resume adds to it. A pause still
            // in progress is handled below.
            TimeSpan d = currentSessionEndTime - currentSessionStartTime - this.PausedDuration;
            
            // If session is currently paused, subtract the time elapsed since pause started
            if (IsPaused && !EndTime.HasValue)
            {
                // Example: start 10:00, now 10:30, paused since 10:20, no earlier pauses. 30 - 0 -
                // 10 gives 20 minutes. Once EndTime is set, an open pause is no longer subtracted
                // here.
                d = d - (currentSessionEndTime - PauseStartTime.Value);
            }

            // Clamped so a start later than the end, or overlapping pauses, never yields a
            // negative duration.
            return d < TimeSpan.Zero ? TimeSpan.Zero : d;
        }
    }

    // Pause methods
    public void Pause()
    {
        // A second Pause keeps the original pause start, so the paused time is not shortened.
        if (!PauseStartTime.HasValue)
        {
            PauseStartTime = DateTime.Now;
        }
    }

    public void Resume()
    {
        // Resume without a pause does nothing.
        if (PauseStartTime.HasValue)
        {
            // Add the pause duration to total paused time
            PausedDuration += (DateTime.Now - PauseStartTime.Value);
            PauseStartTime = null;
        }
    }

    // Check if session is currently paused
    public bool IsPaused => PauseStartTime.HasValue;
}
