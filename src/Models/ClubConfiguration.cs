/*
 * Holds the club's settings and data in one object: billing rates for each table kind and game,
 * club and printing details, and reservation, license and shift options. It also holds the lists
 * of tables, members, stock, reservations, transactions, cashbook entries, users and match
 * history. The constructor seeds the default cashbook categories, so a new configuration starts
 * with a usable category list.
 */
using System.Collections.Generic;

namespace Snooker_Manager_POS.Models;

public class ClubConfiguration
{
    public string CurrencySymbol { get; set; } = "Rs";
    public string DefaultBillingMode { get; set; } = "PerFrame";
    public bool IsCanteenEnabled { get; set; } = true;
    /// <summary>
    /// HeldCanteenBills has no initializer and can be null, unlike the other lists here, so callers
    /// must check it before use.
    /// </summary>
    public List<HeldCanteenBill>? HeldCanteenBills { get; set; }
    public bool IsRoundingEnabled { get; set; }
    public bool AutoPrintReceipt { get; set; }

    public decimal PerFrameRate6Red { get; set; } = 100m;
    public decimal PerFrameRate10Red { get; set; } = 120m;
    public decimal PerFrameRate15Red { get; set; } = 150m;
    public decimal PerMinuteRate { get; set; } = 10m;
    /// <summary>
    /// The special-table snooker defaults equal the normal ones, so both kinds of table bill the
    /// same until an operator changes them. The billiard defaults differ: 80 versus 100 per game,
    /// and 8 versus 10 per minute.
    /// </summary>
    public decimal SpecialTablePerFrameRate6Red { get; set; } = 100m;
    public decimal SpecialTablePerFrameRate10Red { get; set; } = 120m;
    public decimal SpecialTablePerFrameRate15Red { get; set; } = 150m;
    public decimal SpecialTablePerMinuteRate { get; set; } = 10m;
    public decimal BilliardPerGameRate { get; set; } = 80m;
    public decimal BilliardPerMinuteRate { get; set; } = 8m;
    public decimal SpecialBilliardPerGameRate { get; set; } = 100m;
    public decimal SpecialBilliardPerMinuteRate { get; set; } = 10m;
    public TimedBillingRule TimedBillingRule { get; set; } = TimedBillingRule.OnePlayerPays;

    // Cashbook / Credit Controls
    public bool CashReconciliationEnabled { get; set; } = true;
    /// <summary>
    /// These collections start empty rather than null, so a fresh configuration can be enumerated
    /// and added to straight away.
    /// </summary>
    public List<SnookerTable> Tables { get; set; } = new List<SnookerTable>();
    public List<Member> Members { get; set; } = new List<Member>();
    public List<CanteenItem> CanteenItems { get; set; } = new List<CanteenItem>();
    public List<Reservation> Reservations { get; set; } = new List<Reservation>();
    public List<Transaction> Transactions { get; set; } = new List<Transaction>();
    public List<CashbookEntry> CashbookEntries { get; set; } = new List<CashbookEntry>();

    public List<string> CashbookCategories { get; set; } = new List<string>();
    public List<User> Users { get; set; } = new List<User>();
    public List<AdvancedMatchHistoryEntry> AdvancedMatchHistory { get; set; } = new List<AdvancedMatchHistoryEntry>();

    // --- CLUB INFO ---
    public string ClubName { get; set; } = string.Empty;
    public string ContactInfo { get; set; } = string.Empty;
    public string ClubOwnerContact { get; set; } = string.Empty;
    public string ClubAddress { get; set; } = string.Empty;
    public bool IsPrintingEnabled { get; set; } = true;
    public string DefaultPrinterName { get; set; } = string.Empty;
    public string Theme { get; set; } = "Light"; // "Light" or "Dark"
    public string BackupDirectory { get; set; } = string.Empty; // Custom backup folder path (empty = use default)

    // --- RESERVATION SETTINGS ---
    public int ReservationGapMinutes { get; set; } = 10;
    public int ReservationHoldMinutes { get; set; } = 15;
    public int ReservationOvertimeGraceMinutes { get; set; } = 10;
    public bool ReservationsModuleEnabled { get; set; } = true;

    // --- LICENSE SETTINGS ---
    public bool IsPro { get; set; } = false;
    public bool IsActivated { get; set; } = false;

    // --- SHIFTS ---
    public bool ShiftsEnabled { get; set; } = false;

    // --- RESERVATION EXTENDED SETTINGS ---
    public bool ReservationGapEnabled { get; set; }
    /// <summary>
    /// Reservation enum settings that have no initializer take each enum's zero value.
    /// </summary>
    public ReservationChargeBasis ReservationDefaultChargeBasis { get; set; }
    public ReservationOvertimePolicy ReservationOvertimePolicy { get; set; }
    public decimal ReservationOvertimeRate { get; set; } = 0m;
    public ReservationFixedEarlyEndPolicy ReservationFixedEarlyEndPolicy { get; set; }
    public ReservationDepositMode ReservationDepositMode { get; set; }
    public ReservationNoShowPolicy ReservationNoShowPolicy { get; set; }
    public decimal ReservationDepositAmount { get; set; } = 0m;
    public ReservationAutomationLevel ReservationAutomationLevel { get; set; }

    // License expiry
    public System.DateTime? ExpiryDate { get; set; }

    // --- UI/UX SETTINGS ---
    public bool AllowOverselling { get; set; } = false;

    public ClubConfiguration()
    {
        InitializeDefaultCategories();
    }

    /// <summary>
    /// Adds each default category only when it is absent. The list is new and empty at
    /// construction, so all nine names are added in the order given.
    /// </summary>
    private void InitializeDefaultCategories()
    {
        var defaultCategories = new System.Collections.Generic.List<string>
        {
            "Daily Expence", "Sale", "Salary", "Stock Purchase", "Utilities", 
            "Rent", "Supplies", "Owner Deposit", "Owner Withdrawal"
        };
        
        foreach (var cat in defaultCategories)
        {
            // The Contains check uses exact, case-sensitive string equality, and it keeps
            // duplicates out if this runs against a list that already holds some of the names.
            if (!CashbookCategories.Contains(cat))
            {
                CashbookCategories.Add(cat);
            }
        }
    }
}
