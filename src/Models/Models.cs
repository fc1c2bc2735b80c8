/*
 * Plain data models shared by the point-of-sale: held and standalone canteen bills, payment
 * results, player and per-segment bills, reservations, tables with their sessions, transactions
 * and users. Most types only carry values. The behaviour here is limited to alias properties that
 * share one backing value, computed totals and end times, and the reservation status rule in
 * Reservation.CanTransition. The using static directive lets this file refer to SnookerTable's
 * nested TableStatus enum without qualifying it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using static Snooker_Manager_POS.Models.SnookerTable;

namespace Snooker_Manager_POS.Models
{
    public class HeldCanteenBill
    {
        /// <summary>
        /// Each new instance gets a fresh Guid and the local time at construction; loading code can
        /// overwrite both.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public DateTime Timestamp { get; set; } = DateTime.Now;
        public int BillId { get; set; }

        /// <summary>
        /// Alias of Timestamp with no storage of its own, so setting HoldTime changes Timestamp and
        /// the reverse.
        /// </summary>
        public DateTime HoldTime
        {
            get { return Timestamp; }
            set { Timestamp = value; }
        }

        public string CustomerName { get; set; }
        public List<Snooker_Manager_POS.Models.CartItem> Items { get; set; } = new List<CartItem>();
        public decimal TotalBill { get; set; }
        public decimal Discount { get; set; }
        public decimal AmountPaid { get; set; }
        public string Notes { get; set; }
        public string BillJson { get; set; } // JSON snapshot for audit
    }

    public class MatchCanteenSaleRow
    {
        public DateTime Date { get; set; }
        public string Customer { get; set; }
        public string Items { get; set; }
        public decimal TotalBill { get; set; }
    }

    public class PaymentResult
    {
        /// <summary>
        /// Both lists start empty so callers can add to them without null checks. Success stays
        /// false until it is set.
        /// </summary>
        public List<Transaction> TransactionsToSave { get; set; } = new List<Transaction>();
        public List<CashbookEntry> CashbookEntriesToSave { get; set; } = new List<CashbookEntry>();
        public bool Success { get; set; }
        public Member UpdatedMember { get; set; }
        public PlayerSession UpdatedSession { get; set; }
        public SnookerTable UpdatedTable { get; set; }
    }

    public class PlayerBill
    {
        public decimal TimeCost { get; set; }
        public decimal FramesCost { get; set; }
        public decimal BilliardGamesCost { get; set; }
        public decimal CanteenCost { get; set; }

        // Itemized breakdown of each table/category segment.
        public List<SegmentBill> SegmentBills { get; set; } = new List<SegmentBill>();

        // Snapshot of the canteen line items attached to the checkout.
        public List<Snooker_Manager_POS.Models.CartItem> CanteenSnapshot { get; set; }
            = new List<CartItem>();
        public decimal FramesDiscount { get; set; }
        public decimal CanteenDiscount { get; set; }
        public decimal TotalBill { get; set; }
        // Rounded game cost: FrameCost + BilliardCost only (snooker time excluded)
        public decimal RoundedGameCost { get; set; }
        // Additional extra charges.
        public decimal ExtraCharges { get; set; }
        // Fixed flat rate of a reservation.
        public decimal FixedReservationCost { get; set; }
        public decimal OvertimeCost { get; set; }
    }

    /// <summary>
    /// The segment total is the sum of its time, frame and billiard game costs, recomputed on each
    /// read; for example 120 + 50 + 0 = 170. The frames-lost and games-played counts are for
    /// display and add nothing to it.
    /// </summary>
    public class SegmentBill
    {
        public TableGameCategory GameCategory { get; set; }
        public TableBillingMode BillingMode { get; set; }
        public string TableName { get; set; }
        public TimeSpan Duration { get; set; }
        public decimal TimeCost { get; set; }
        public decimal FramesCost { get; set; }
        public decimal BilliardGamesCost { get; set; } // Billiard Hub multi-game billing
        public int FramesLost6Red { get; set; }
        public int FramesLost10Red { get; set; }
        public int FramesLost15Red { get; set; }
        public BilliardGameType? BilliardGameType { get; set; } // Pool/Straight/Snooker — which table game
        public int BilliardGamesPlayed { get; set; }             // Games charged in this segment (for display)

        // Whether the source table is a special table.
        public bool IsSpecialTable { get; set; }

        // Total cost for this segment
        public decimal TotalSegmentCost => TimeCost + FramesCost + BilliardGamesCost;
    }

    public class PlayerSessionViewModel
    {
        public string PlayerName { get; set; }
        public string TimePlayed { get; set; }
        public decimal CanteenCost { get; set; }
        public int FramesLost6Red { get; set; }
        public int FramesLost10Red { get; set; }
        public int FramesLost15Red { get; set; }
    }

    public class Reservation
    {
        public int Id { get; set; }
        public int TableId { get; set; }
        public string TableName { get; set; }
        public string CustomerName { get; set; }
        public string PhoneNumber { get; set; }
        public int? MemberId { get; set; }
        public DateTime ReservationTime { get; set; }
        /// <summary>
        /// Computed on each read from ReservationTime and DurationMinutes; for example 18:00 plus
        /// 90 minutes gives 19:30.
        /// </summary>
        public DateTime ReservationEndTime => ReservationTime.AddMinutes(DurationMinutes);
        public int DurationMinutes { get; set; }
        public decimal BookingPrice { get; set; }
        public string Notes { get; set; }
        public ReservationStatus Status { get; set; }

        public string ChargeBasis { get; set; }          // "Full" | "PerHour"
        public decimal DepositPaid { get; set; }
        public string DepositMethod { get; set; }
        public DateTime? DepositCollectedAt { get; set; }
        public string DepositOutcome { get; set; }
        /// <summary>
        /// Matches ChargeBasis ignoring case. A null ChargeBasis, or any value other than PerHour,
        /// counts as not per-hour.
        /// </summary>
        public bool IsPerHour => string.Equals(ChargeBasis, "PerHour", StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// Pending may only become Confirmed, and Confirmed may only become Cancelled, Completed or
        /// NoShow. Every other starting state returns false, as does any move to the same state, so
        /// a Pending reservation cannot be cancelled directly.
        /// </summary>
        public static bool CanTransition(ReservationStatus from, ReservationStatus to)
        {
            switch (from)
            {
                case ReservationStatus.Pending:
                    return to == ReservationStatus.Confirmed;
                case ReservationStatus.Confirmed:
                    return to == ReservationStatus.Cancelled
                        || to == ReservationStatus.Completed
                        || to == ReservationStatus.NoShow;
                default:
                    return false;
            }
        }
        public override string ToString()
        {
            // The date and time use the current culture's short formats.
            return $"{CustomerName} - {ReservationTime.ToShortTimeString()} on {ReservationTime.ToShortDateString()} ({TableName})";
        }
    }

    public class SnookerTable
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsSpecial { get; set; }
        public TableGameCategory GameCategory { get; set; }
        public SnookerTableStatus Status { get; set; }
        public int IsArchived { get; set; }
        public DateTime? StartTime { get; set; }
        /// <summary>
        /// Starts as an empty list, but the setter accepts null.
        /// AdvancedGameProcessor.CancelAdvancedSessions checks for null before removing sessions.
        /// </summary>
        public List<PlayerSession> ActiveSessions { get; set; } = new List<PlayerSession>();

        // Completed session records kept with the table; not active sessions.
        public List<PlayerSession> CompletedSessions { get; set; } = new List<PlayerSession>();

        /// <summary>
        /// The values are pinned explicitly to 0, 1 and 2. The Status property above uses
        /// SnookerTableStatus, not this nested enum.
        /// </summary>
        public enum TableStatus : int
        {
            Available = 0,
            InUse = 1,
            Reserved = 2
        }
    }

    public class StandaloneCanteenSale
    {
        public int SaleId { get; set; }
        public DateTime Date { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// Unlike the other item lists in this file, Items has no initializer and stays null until
        /// it is set.
        /// </summary>
        public List<Snooker_Manager_POS.Models.CartItem> Items { get; set; } // List of items sold
        public decimal TotalAmount { get; set; }
    }
    public class TableButtonViewModel
    {
        /// <summary>
        /// All three properties are get-only and set once in the constructor, but the SnookerTable
        /// they reference can still be changed.
        /// </summary>
        public SnookerTable Table { get; }
        public string DisplayText { get; }
        public Color BackColor { get; }

        public TableButtonViewModel(SnookerTable table, string displayText, Color backColor)
        {
            Table = table;
            DisplayText = displayText;
            BackColor = backColor;
        }
    }
    public class Transaction
    {
        public int Id { get; set; }
        public Guid TransactionId { get; set; }
        public int? MemberId { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// Timestamp is an alias of Date, and TransactionType is an alias of Type; each pair shares
        /// one value.
        /// </summary>
        public DateTime Timestamp
        {
            get { return Date; }
            set { Date = value; }
        }

        public TransactionType Type { get; set; }

        public TransactionType TransactionType
        {
            get { return Type; }
            set { Type = value; }
        }

        public decimal Amount { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Each construction assigns a new TransactionId and the current local time. Id is a
        /// separate value and is not set here.
        /// </summary>
        public Transaction()
        {
            TransactionId = Guid.NewGuid();
            Date = DateTime.Now;
        }
    }

    public class User
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string PasswordHash { get; set; }
        public UserRole Role { get; set; }
    }
}
