/*
 * Loads billing and application settings from a key-value configuration repository into an
 * immutable record, checks the rate values, and writes the record back as strings. Load reads each
 * key through the private helpers, which turn a missing or unparseable value into a fallback, so
 * bad stored text never makes Load throw. Decimal rates are floored at zero. Validate returns the
 * first problem it finds. Save does not call Validate, so a caller that wants checked data must
 * run Validate first. Load reads Pro status and uses it to steer Validate and Save, but Save never
 * writes it back.
 */
using System;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Immutable snapshot whose properties are init-only, so callers change it with `with` expressions.
/// The initializers match Load's fallbacks for the billiard rates, Theme, TimedBillingRule, the
/// threshold and the two true-by-default flags. The snooker rates start at 0, so a model built with
/// new() instead of Load fails Validate until those rates are set.
/// </summary>
public sealed record BillingSettingsModel
{
    /// <summary>
    /// Empty by default, and Validate rejects empty or whitespace, so this must be filled before a
    /// model can pass.
    /// </summary>
    public string  CurrencySymbol              { get; init; } = "";
    public decimal PerFrameRate6Red            { get; init; }
    public decimal PerFrameRate10Red           { get; init; }
    public decimal PerFrameRate15Red           { get; init; }
    public decimal PerMinuteRate               { get; init; }
    public decimal SpecialTablePerFrameRate6Red   { get; init; }
    public decimal SpecialTablePerFrameRate10Red  { get; init; }
    public decimal SpecialTablePerFrameRate15Red  { get; init; }
    public decimal SpecialTablePerMinuteRate      { get; init; }
    /// <summary>
    /// These four defaults equal the fallbacks passed to GetDecimal in Load, so a loaded model and
    /// a new() model agree when the keys are absent.
    /// </summary>
    public decimal BilliardPerGameRate          { get; init; } = 80m;
    public decimal BilliardPerMinuteRate        { get; init; } = 8m;
    public decimal SpecialBilliardPerGameRate   { get; init; } = 100m;
    public decimal SpecialBilliardPerMinuteRate { get; init; } = 10m;
    /// <summary>
    /// Not validated; any string, including empty, is saved and loaded unchanged.
    /// </summary>
    public string  DefaultBillingMode          { get; init; } = "";
    public bool    IsRoundingEnabled            { get; init; }
    public bool    AutoPrintReceipt             { get; init; }
    public bool    IsPrintingEnabled            { get; init; }
    public string  DefaultPrinterName           { get; init; } = "";
    public bool    AllowOverselling             { get; init; }
    public string  Theme                        { get; init; } = "Light";
    public string  TimedBillingRule              { get; init; } = "OnePlayerPays";
    public bool    ShiftsEnabled                 { get; init; }
    /// <summary>
    /// Load treats a missing or garbled stored value as true and gives false only when the text
    /// parses as false. GetBool does the opposite and falls back to false.
    /// </summary>
    public bool    CashReconciliationEnabled     { get; init; } = true;
    /// <summary>
    /// Save writes this only when IsPro is true.
    /// </summary>
    public bool    CrossGameMoveAskMode          { get; init; }
    // --- Report-printing defaults ---
    public bool    CreditReportDirectPrint        { get; init; }
    /// <summary>
    /// Load clamps the stored value to 50..500. For example, stored "20" gives 50, "900" gives 500,
    /// and a missing value gives 100. Save writes whatever the model holds without clamping.
    /// </summary>
    public int     CreditReportLargeListThreshold { get; init; } = 100;

    // --- Canteen ↔ Cashbook integration ---
    public bool    CanteenAutoCashbookEntry       { get; init; } = true;

    // --- Licence entitlement ---
    // Gates Pro-only settings; false unless stored as true.
    public bool    IsPro                          { get; init; }
}

/// <summary>
/// Turns a settings model into repository writes and back, and checks its rates. It holds no state
/// beyond the repository, so each Load reads fresh values.
/// </summary>
public sealed class BillingSettingsController
{
    /// <summary>
    /// The only backing store; every read and write goes through it as string values.
    /// </summary>
    private readonly IConfigurationRepository _config;

    public BillingSettingsController(IConfigurationRepository config)
    {
        // Rejects null at construction so the helpers never need to check the repository.
        _config = config ?? throw new ArgumentNullException(nameof(config));
    }

    // ── LOAD ──────────────────────────────────────────────────────────────
    public BillingSettingsModel Load() => new()
    {
        CurrencySymbol    = Get("CurrencySymbol")    ?? "",
        PerFrameRate6Red  = GetDecimal("PerFrameRate6Red"),
        PerFrameRate10Red = GetDecimal("PerFrameRate10Red"),
        PerFrameRate15Red = GetDecimal("PerFrameRate15Red"),
        PerMinuteRate     = GetDecimal("PerMinuteRate"),
        SpecialTablePerFrameRate6Red  = GetDecimal("SpecialTablePerFrameRate6Red"),
        SpecialTablePerFrameRate10Red = GetDecimal("SpecialTablePerFrameRate10Red"),
        SpecialTablePerFrameRate15Red = GetDecimal("SpecialTablePerFrameRate15Red"),
        SpecialTablePerMinuteRate      = GetDecimal("SpecialTablePerMinuteRate"),
        BilliardPerGameRate            = GetDecimal("BilliardPerGameRate",          80m),
        BilliardPerMinuteRate          = GetDecimal("BilliardPerMinuteRate",         8m),
        SpecialBilliardPerGameRate     = GetDecimal("SpecialBilliardPerGameRate",   100m),
        SpecialBilliardPerMinuteRate   = GetDecimal("SpecialBilliardPerMinuteRate", 10m),
        DefaultBillingMode = Get("DefaultBillingMode") ?? "",
        IsRoundingEnabled   = GetBool("IsRoundingEnabled"),
        AutoPrintReceipt    = GetBool("AutoPrintReceipt"),
        IsPrintingEnabled   = GetBool("IsPrintingEnabled"),
        DefaultPrinterName  = Get("DefaultPrinterName") ?? "",
        AllowOverselling    = GetBool("AllowOverselling"),
        Theme               = Get("Theme") ?? "Light",
        TimedBillingRule    = Get("TimedBillingRule") ?? "OnePlayerPays",
        ShiftsEnabled       = GetBool("ShiftsEnabled"),
        CashReconciliationEnabled = !bool.TryParse(Get("CashReconciliationEnabled"), out bool cr) || cr,
        CrossGameMoveAskMode      = GetBool("CrossGameMoveAskMode"),
        CreditReportDirectPrint        = GetBool("CreditReportDirectPrint"),
        CreditReportLargeListThreshold = Math.Clamp(GetInt("CreditReportLargeListThreshold", 100), 50, 500),
        CanteenAutoCashbookEntry       = !bool.TryParse(Get("CanteenAutoCashbookEntry"), out bool ca) || ca,
        IsPro                          = GetBool("IsPro")
    };

    // ── VALIDATE ──────────────────────────────────────────────────────────
    public BillingValidationResult Validate(BillingSettingsModel model)
    {
        if (model is null) throw new ArgumentNullException(nameof(model));

        // Checked before any rate, so an empty symbol is reported even when rates are wrong too.
        if (string.IsNullOrWhiteSpace(model.CurrencySymbol))
            return new(false, nameof(model.CurrencySymbol), "Currency symbol cannot be empty.");

        // Rates that can never be 0 — always validated
        var baseRates = new (string key, decimal val)[]
        {
            (nameof(model.PerFrameRate6Red),  model.PerFrameRate6Red),
            (nameof(model.PerFrameRate10Red), model.PerFrameRate10Red),
            (nameof(model.PerFrameRate15Red), model.PerFrameRate15Red),
            (nameof(model.PerMinuteRate),     model.PerMinuteRate),
            (nameof(model.BilliardPerGameRate),    model.BilliardPerGameRate),
            (nameof(model.BilliardPerMinuteRate),  model.BilliardPerMinuteRate),
        };

        // Special table rates — validated only for Pro.
        var specialRates = model.IsPro
            ? new (string key, decimal val)[]
              {
                  (nameof(model.SpecialTablePerFrameRate6Red),  model.SpecialTablePerFrameRate6Red),
                  (nameof(model.SpecialTablePerFrameRate10Red), model.SpecialTablePerFrameRate10Red),
                  (nameof(model.SpecialTablePerFrameRate15Red), model.SpecialTablePerFrameRate15Red),
                  (nameof(model.SpecialTablePerMinuteRate),     model.SpecialTablePerMinuteRate),
                  (nameof(model.SpecialBilliardPerGameRate),    model.SpecialBilliardPerGameRate),
                  (nameof(model.SpecialBilliardPerMinuteRate),  model.SpecialBilliardPerMinuteRate),
              }
            : Array.Empty<(string, decimal)>();

        // Base rates are checked in array order and the first non-positive one is returned, so
        // each call reports one error. For example, if PerFrameRate6Red and PerMinuteRate are both
        // 0, only the 6-Red rate is reported. Load floors stored negatives to 0, so a negative
        // stored rate shows up here as zero.
        foreach (var (key, val) in baseRates)
            if (val <= 0)
                return new(false, key, FriendlyName(key) + " must be greater than zero.");

        // The array is empty for non-Pro models, so zero special rates pass validation, yet Save
        // still writes them.
        foreach (var (key, val) in specialRates)
            if (val <= 0)
                return new(false, key, FriendlyName(key) + " must be greater than zero.");

        // Reached only when the symbol and every checked rate are acceptable.
        return BillingValidationResult.Valid;
    }

    // ── SAVE ──────────────────────────────────────────────────────────────
    // Save does not fire config-changed events.
    public void Save(BillingSettingsModel model)
    {
        // Null is rejected before any key is written, so nothing is partly saved.
        if (model is null) throw new ArgumentNullException(nameof(model));

        // Always-saved keys — written for Pro and non-Pro callers alike.
        void Set(string key, string value) => _config.SetConfigValue(key, value);
        // Each Set is a separate repository call made in this order. If one throws, the earlier
        // keys stay written and the later ones keep their old values.
        Set("CurrencySymbol",                model.CurrencySymbol);
        // decimal.ToString here and decimal.TryParse in GetDecimal both use the current culture,
        // so rates round-trip only while the culture is the same at save and load.
        Set("PerFrameRate6Red",              model.PerFrameRate6Red.ToString());
        Set("PerFrameRate10Red",             model.PerFrameRate10Red.ToString());
        Set("PerFrameRate15Red",             model.PerFrameRate15Red.ToString());
        Set("PerMinuteRate",                 model.PerMinuteRate.ToString());
        Set("SpecialTablePerFrameRate6Red",  model.SpecialTablePerFrameRate6Red.ToString());
        Set("SpecialTablePerFrameRate10Red", model.SpecialTablePerFrameRate10Red.ToString());
        Set("SpecialTablePerFrameRate15Red", model.SpecialTablePerFrameRate15Red.ToString());
        Set("SpecialTablePerMinuteRate",     model.SpecialTablePerMinuteRate.ToString());
        Set("BilliardPerGameRate",           model.BilliardPerGameRate.ToString());
        Set("BilliardPerMinuteRate",         model.BilliardPerMinuteRate.ToString());
        Set("SpecialBilliardPerGameRate",    model.SpecialBilliardPerGameRate.ToString());
        Set("SpecialBilliardPerMinuteRate",  model.SpecialBilliardPerMinuteRate.ToString());
        Set("DefaultBillingMode",            model.DefaultBillingMode);
        // bool.ToString writes "True" or "False", which bool.TryParse reads back without regard to
        // case.
        Set("IsRoundingEnabled",             model.IsRoundingEnabled.ToString());
        Set("AutoPrintReceipt",              model.AutoPrintReceipt.ToString());
        Set("IsPrintingEnabled",             model.IsPrintingEnabled.ToString());
        Set("DefaultPrinterName",            model.DefaultPrinterName);
        Set("AllowOverselling",              model.AllowOverselling.ToString());
        Set("Theme",                         model.Theme);
        Set("TimedBillingRule",              model.TimedBillingRule);
        Set("ShiftsEnabled",                 model.ShiftsEnabled.ToString());
        Set("CashReconciliationEnabled",     model.CashReconciliationEnabled.ToString());
        Set("CreditReportDirectPrint",       model.CreditReportDirectPrint.ToString());
        // Not clamped here; Load clamps it into 50..500 on the next read.
        Set("CreditReportLargeListThreshold",model.CreditReportLargeListThreshold.ToString());
        Set("CanteenAutoCashbookEntry",      model.CanteenAutoCashbookEntry.ToString());

        // CrossGameMoveAskMode is written only for Pro; otherwise the stored
        // value is kept as it is.
        if (model.IsPro)
        {
            // For non-Pro models the stored value is kept and returned by the next Load unchanged.
            Set("CrossGameMoveAskMode", model.CrossGameMoveAskMode.ToString());
        }
    }

    // ── Private helpers ───────────────────────────────────────────────────
    private string? Get(string key) =>
        _config.GetConfigValue(key);

    /// <summary>
    /// Missing or unparseable text gives def, which is false unless the caller passes another
    /// value.
    /// </summary>
    private bool GetBool(string key, bool def = false) =>
        bool.TryParse(Get(key), out var v) ? v : def;

    /// <summary>
    /// A negative parsed value becomes 0 through Math.Max, so "-5" gives 0, while "abc" or a
    /// missing key gives def.
    /// </summary>
    private decimal GetDecimal(string key, decimal def = 0m) =>
        decimal.TryParse(Get(key), out var v) ? Math.Max(0m, v) : def;

    /// <summary>
    /// No range check here; callers clamp as needed, as Load does for the threshold.
    /// </summary>
    private int GetInt(string key, int def = 0) =>
        int.TryParse(Get(key), out var v) ? v : def;

    /// <summary>
    /// Maps the nameof keys used in Validate to display labels. An unmapped key falls back to
    /// itself, so a message is always produced.
    /// </summary>
    private static string FriendlyName(string key) => key switch
    {
        "PerFrameRate6Red"  => "6-Red Frame Rate",
        "PerFrameRate10Red" => "10-Red Frame Rate",
        "PerFrameRate15Red" => "15-Red Frame Rate",
        "PerMinuteRate"     => "Per-Minute Snooker Rate",
        "BilliardPerGameRate"    => "Per-Game Billiard Rate",
        "BilliardPerMinuteRate"  => "Per-Minute Billiard Rate",
        "SpecialTablePerFrameRate6Red"  => "Special 6-Red Rate",
        "SpecialTablePerFrameRate10Red" => "Special 10-Red Rate",
        "SpecialTablePerFrameRate15Red" => "Special 15-Red Rate",
        "SpecialTablePerMinuteRate"     => "Special Snooker Per-Minute Rate",
        "SpecialBilliardPerGameRate"   => "Special Billiard Per-Game Rate",
        "SpecialBilliardPerMinuteRate" => "Special Billiard Per-Minute Rate",
        _ => key
    };
}
