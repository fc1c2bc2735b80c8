/*
 * Typed row shapes for a bill breakdown grid, one class per section: timed and per-frame snooker,
 * timed and per-game billiard, and canteen items. BillDetailsGridData bundles one list of each, so
 * a caller can fill every section through a single object. Rows carry display-ready values, such
 * as preformatted time text and table type, and compute nothing themselves.
 */
using System.Collections.Generic;

namespace Snooker_Manager_POS.Models;

// Typed rows for each section of the DataGridView in Frm_BillDetails.

public class SnookerTimedRow
{
    public string PlayerName { get; set; } = "";
    public string BillingMode { get; set; } = "Timed";
    public string TableName { get; set; } = "";
    public string TableType { get; set; } = "Normal"; // "Normal" | "Special"
    /// <summary>
    /// TimePlayed is held as preformatted hours:minutes:seconds text rather than a TimeSpan, and it
    /// defaults to zero time.
    /// </summary>
    public string TimePlayed { get; set; } = "00:00:00";
    public decimal AmountDue { get; set; }
}

public class SnookerPerFrameRow
{
    public string PlayerName { get; set; } = "";
    public string BillingMode { get; set; } = "Per Frame";
    public string TableName { get; set; } = "";
    public string TableType { get; set; } = "Normal";

    /// <summary>
    /// Frames are counted separately for each red-ball variant, so each variant can have its own
    /// column.
    /// </summary>
    public int SixRedFrames { get; set; }
    public int TenRedFrames { get; set; }
    public int FifteenRedFrames { get; set; }

    public bool IsAdvanced { get; set; }
    public decimal AmountDue { get; set; }
}

public class BilliardTimedRow
{
    public string PlayerName { get; set; } = "";
    public string BillingMode { get; set; } = "Timed";
    public string TableName { get; set; } = "";
    public string TableType { get; set; } = "Normal";
    public string GameType { get; set; } = "";
    public string TimePlayed { get; set; } = "00:00:00";
    public decimal AmountDue { get; set; }
}

public class BilliardPerGameRow
{
    public string PlayerName { get; set; } = "";
    public string BillingMode { get; set; } = "Per Game";
    public string TableName { get; set; } = "";
    public string TableType { get; set; } = "Normal";
    public string GameType { get; set; } = "";
    public int GamesPlayed { get; set; }
    public decimal AmountDue { get; set; }
}

public class CanteenItemRow
{
    public string ItemName { get; set; } = "";
    public int Quantity { get; set; }
    public decimal UnitPrice { get; set; }
    /// <summary>
    /// TotalPrice is stored rather than derived from Quantity and UnitPrice, so whoever fills the
    /// row must keep the three consistent.
    /// </summary>
    public decimal TotalPrice { get; set; }
}

public class BillDetailsGridData
{
    /// <summary>
    /// Each list starts empty rather than null, so a section with no rows can be bound or iterated
    /// without a null check.
    /// </summary>
    public List<SnookerTimedRow> SnookerTimedRows { get; set; } = new();
    public List<SnookerPerFrameRow> SnookerPerFrameRows { get; set; } = new();
    public List<BilliardTimedRow> BilliardTimedRows { get; set; } = new();
    public List<BilliardPerGameRow> BilliardPerGameRows { get; set; } = new();
    public List<CanteenItemRow> CanteenItemRows { get; set; } = new();
}
