/*
 * Moves settings between the saved configuration and this form's controls. LoadDataIntoUI reads
 * the billing model from _billingController and fills the controls from it. It copies part of that
 * model into the shared _clubConfig, reloads tables, members and canteen items into _clubConfig,
 * then rebuilds the grids and the reservation controls. SaveDataFromUI goes the other way: it
 * builds a BillingSettingsModel from the controls and writes reservation and module values as
 * string config entries. Reservation enums are shown as combo labels through (Label, Value) arrays
 * read by DisplayFor and ValueFor, and a suppression flag keeps programmatic changes from running
 * the Reservations toggle logic.
 */
using Snooker_Manager_POS.Logic;
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms;

public partial class SettingsForm : Form, ITableSettingsView, IMemberSettingsView, ICanteenSettingsView,
    IUserSettingsView
{
    /// <summary>
    ///     Reads the current persisted billing settings and primes every related
    ///     control.
    /// </summary>
    private void LoadDataIntoUI()
    {
        // The model read here drives both the controls and the _clubConfig copy further down;
        // nothing in this method writes back to the store.
        var model = _billingController.Load();
        txtCurrencySymbol.Text = model.CurrencySymbol;
        nudPerFrameRate6Red.Value = model.PerFrameRate6Red;
        nudPerFrameRate10Red.Value = model.PerFrameRate10Red;
        nudPerFrameRate15Red.Value = model.PerFrameRate15Red;
        nudPerMinuteRate.Value = model.PerMinuteRate;
        nudSpecialTablePerFrameRate6Red.Value = model.SpecialTablePerFrameRate6Red;
        nudSpecialTablePerFrameRate10Red.Value = model.SpecialTablePerFrameRate10Red;
        nudSpecialTablePerFrameRate15Red.Value = model.SpecialTablePerFrameRate15Red;
        nudSpecialTablePerMinuteRate.Value = model.SpecialTablePerMinuteRate;
        nudBilliardPerGameRate.Value = model.BilliardPerGameRate;
        nudBilliardPerMinuteRate.Value = model.BilliardPerMinuteRate;
        nudSpecialBilliardPerGameRate.Value = model.SpecialBilliardPerGameRate;
        nudSpecialBilliardPerMinuteRate.Value = model.SpecialBilliardPerMinuteRate;
        chkEnablePrinting.Checked = model.IsPrintingEnabled;
        chkAutoPrint.Checked = model.AutoPrintReceipt;
        cmbDefaultBillingMode.SelectedItem = model.DefaultBillingMode;
        chkIsRoundingEnabled.Checked = model.IsRoundingEnabled;
        chkAllowOverselling.Checked = model.AllowOverselling;
        cmbDefaultTheme.Text = model.Theme;
        // Each null check lets loading go on without that checkbox; BuildBillingModelFromControls
        // then saves false for any that is missing.
        if (chkShiftsEnabled != null)
        {
            chkShiftsEnabled.Checked = model.ShiftsEnabled;
        }

        if (chkCashReconciliationEnabled != null)
        {
            // The box shows as checked only when shifts are on too. For example, ShiftsEnabled
            // false with CashReconciliationEnabled true shows unchecked and disabled, so the next
            // save stores false.
            chkCashReconciliationEnabled.Checked = model.ShiftsEnabled && model.CashReconciliationEnabled;
            chkCashReconciliationEnabled.Enabled = model.ShiftsEnabled;
        }

        if (chkCrossGameMoveAskMode != null)
        {
            chkCrossGameMoveAskMode.Checked = model.CrossGameMoveAskMode;
            // The box can be changed only on a Pro configuration, and otherwise its label gets a
            // "(Pro)" suffix. Its Checked value is still read at save time even while it is
            // disabled.
            chkCrossGameMoveAskMode.Enabled = _clubConfig?.IsPro ?? false;
            chkCrossGameMoveAskMode.Text = (_clubConfig?.IsPro ?? false)
                ? "Ask for billing mode when moving a player across game categories"
                : "Ask for billing mode when moving a player across game categories (Pro)";
        }

        // Both radio buttons are set explicitly, so exactly one is checked whatever state their
        // group was in.
        rbCreditReportDirectPrint.Checked = model.CreditReportDirectPrint;
        rbCreditReportConfirmPrint.Checked = !model.CreditReportDirectPrint;
        nudCreditReportThreshold.Value = model.CreditReportLargeListThreshold;

        // Any unrecognised rule string, including null or empty, falls back to OnePlayerPays.
        // These strings must match the ones BuildBillingModelFromControls produces.
        switch (model.TimedBillingRule)
        {
            case "SplitBill":
                _rbSplitBill.Checked = true;
                break;
            case "EachPlayerFullTime":
                _rbEachPlayerFullTime.Checked = true;
                break;
            default:
                _rbOnePlayerPays.Checked = true;
                break;
        }

        // Copies the loaded values into the shared _clubConfig so code reading it sees the saved
        // rates. Only these fields are copied; the billiard rates, theme and printing flags are
        // not.
        _clubConfig.CurrencySymbol = model.CurrencySymbol;
        _clubConfig.PerFrameRate6Red = model.PerFrameRate6Red;
        _clubConfig.PerFrameRate10Red = model.PerFrameRate10Red;
        _clubConfig.PerFrameRate15Red = model.PerFrameRate15Red;
        _clubConfig.PerMinuteRate = model.PerMinuteRate;
        _clubConfig.SpecialTablePerFrameRate6Red = model.SpecialTablePerFrameRate6Red;
        _clubConfig.SpecialTablePerFrameRate10Red = model.SpecialTablePerFrameRate10Red;
        _clubConfig.SpecialTablePerFrameRate15Red = model.SpecialTablePerFrameRate15Red;
        _clubConfig.SpecialTablePerMinuteRate = model.SpecialTablePerMinuteRate;
        _clubConfig.DefaultBillingMode = model.DefaultBillingMode;
        _clubConfig.IsRoundingEnabled = model.IsRoundingEnabled;
        _clubConfig.AutoPrintReceipt = model.AutoPrintReceipt;
        chkCanteenAutoCashbookEntry.Checked = model.CanteenAutoCashbookEntry;

        // Members are limited to those whose IsArchived is 0. If a call throws, the lists assigned
        // before it keep their new values and the rest keep their old ones.
        try
        {
            _clubConfig.Tables = AppServices.Default.Tables.GetAll();
            _clubConfig.Members = AppServices.Default.Members.GetAll().Where(x => x.IsArchived == 0).ToList();
            _clubConfig.CanteenItems = AppServices.Default.Canteen.GetAllItems();
        }
        catch
        {
        }

        // Adds every installed printer name to the combo.
        foreach (string printer in PrinterSettings.InstalledPrinters)
        {
            cmbPrinters.Items.Add(printer);
        }

        // This runs after the combo is filled because SelectedItem can only match an item already
        // in the list. At load time the printer combo is enabled according to the printing flag.
        cmbPrinters.SelectedItem = model.DefaultPrinterName;
        cmbPrinters.Enabled = model.IsPrintingEnabled;
        // These refreshes come last because RefreshTablesListBox reads the _clubConfig.Tables
        // assigned above.
        RefreshTablesListBox();
        RefreshMembersGrid();
        RefreshCanteenItemsListBox();
        RefreshUsersGrid();
        LoadReservationSettingsIntoUI();
        LoadReservationsModuleToggleIntoUI();
    }

    /// <summary>
    ///     Loads the Reservations module on/off toggle from the saved setting. Suppressed
    ///     while loading so the CheckedChanged handler can't trigger a prompt during a
    ///     programmatic load.
    /// </summary>
    private void LoadReservationsModuleToggleIntoUI()
    {
        // Reads the module flag from the club configuration, not from the billing model.
        var club = AppServices.Default.Configuration.GetClubConfiguration();
        // With the flag raised, setting Checked makes ChkReservations_CheckedChanged return at
        // once. The finally block clears the flag even if the setter throws.
        _suppressReservationToggle = true;
        try
        {
            chkReservations.Checked = club.ReservationsModuleEnabled;
        }
        finally
        {
            _suppressReservationToggle = false;
        }

        // Visibility is applied here because the suppressed handler did not apply it.
        ApplyReservationsModuleVisibility(chkReservations.Checked);
    }

    /// <summary>
    ///     Show or hide the Reservations tab page: hide (Remove, not just disable)
    ///     when disabled, re-insert at its original position when re-enabled. Captures the
    ///     original index on first use so the tab returns to the same spot.
    /// </summary>
    private void ApplyReservationsModuleVisibility(bool enabled)
    {
        // The first call caches the designer's tab page, so the page object stays reachable after
        // it is removed from TabPages and can be inserted again.
        _reservationsTabPage ??= tabPageReservations;

        // Capture the natural position of the Reservations tab so re-enable restores it
        // rather than appending it to the end. Read it while the tab is still present.
        if (_reservationsTabOriginalIndex < 0 && tabControlSettings.TabPages.Contains(_reservationsTabPage))
        {
            _reservationsTabOriginalIndex = tabControlSettings.TabPages.IndexOf(_reservationsTabPage);
        }

        if (enabled)
        {
            if (!tabControlSettings.TabPages.Contains(_reservationsTabPage))
            {
                // Clamps the saved index to the current page count. For example, an original index
                // of 3 with only 2 pages left inserts at 2, at the end. An index never captured
                // (-1) inserts at 0.
                var insertAt = Math.Min(Math.Max(_reservationsTabOriginalIndex, 0),
                    tabControlSettings.TabPages.Count);
                tabControlSettings.TabPages.Insert(insertAt, _reservationsTabPage);
            }
        }
        else
        {
            if (tabControlSettings.TabPages.Contains(_reservationsTabPage))
            {
                tabControlSettings.TabPages.Remove(_reservationsTabPage);
            }
        }
    }

    /// <summary>
    ///     The operator turned the module off. If unresolved reservations exist,
    ///     warn and refuse to hide (keep it on), so no reservation becomes unmanageable.
    /// </summary>
    private void ChkReservations_CheckedChanged(object? sender, EventArgs e)
    {
        // Programmatic changes, during loading or when the box is forced back on below, skip all
        // prompting.
        if (_suppressReservationToggle)
        {
            return;
        }

        if (!chkReservations.Checked)
        {
            // Only turning the module off is checked; turning it on goes straight to showing the
            // tab.
            var active = CountActiveUnresolvedReservations();
            if (active > 0)
            {
                // With 1 active the message reads "There is 1 unresolved reservation"; with 3 it
                // reads "There are 3 unresolved reservations".
                var pronoun = active == 1 ? "is" : "are";
                var noun = active == 1 ? "reservation" : "reservations";
                var result = MessageBox.Show(
                    $"There {pronoun} {active} unresolved {noun} (upcoming or awaiting no-show/cancellation). " +
                    "Disabling the reservations module hides the tools to manage them — the reservations are " +
                    "NOT cancelled or deleted. \n\nYou cannot disable the module while reservations are active.",
                    "Active Reservations", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // On an OK result the box is forced back on. The flag stops this handler from
                // running again while Checked flips.
                if (result == DialogResult.OK)
                {
                    _suppressReservationToggle = true;
                    try
                    {
                        chkReservations.Checked = true;
                    }
                    finally
                    {
                        _suppressReservationToggle = false;
                    }

                    // Returning here skips ApplyReservationsModuleVisibility, so the tab stays
                    // visible.
                    return;
                }
            }
        }

        // Reached when the module is turned on, or turned off with no unresolved reservations.
        ApplyReservationsModuleVisibility(chkReservations.Checked);
    }

    /// <summary>
    ///     Counts the reservations returned as upcoming from the earliest possible date.
    /// </summary>
    private static int CountActiveUnresolvedReservations()
    {
        // DateTime.MinValue is the start date, so every reservation GetUpcoming returns from any
        // date counts.
        return AppServices.Default.Reservations.GetUpcoming(DateTime.MinValue).Count;
    }

    /// <summary>
    /// Fills the reservation controls from the club configuration. Numbers are clamped into each
    /// control's range, and enum values are turned into combo labels.
    /// </summary>
    private void LoadReservationSettingsIntoUI()
    {
        var club = AppServices.Default.Configuration.GetClubConfiguration();

        chkReservationGapEnabled.Checked = club.ReservationGapEnabled;
        nudReservationGapMinutes.Value = ClampToNud(nudReservationGapMinutes, club.ReservationGapMinutes);
        // The minutes box is usable only while the gap is enabled;
        // chkReservationGapEnabled_CheckedChanged keeps the two in step afterwards.
        nudReservationGapMinutes.Enabled = club.ReservationGapEnabled;

        cmbReservationDefaultChargeBasis.SelectedItem =
            DisplayFor(ReservationChargeBasisOptions, club.ReservationDefaultChargeBasis);
        nudReservationHoldMinutes.Value = ClampToNud(nudReservationHoldMinutes, club.ReservationHoldMinutes);
        cmbReservationOvertimePolicy.SelectedItem =
            DisplayFor(ReservationOvertimePolicyOptions, club.ReservationOvertimePolicy);
        nudReservationOvertimeGraceMinutes.Value =
            ClampToNud(nudReservationOvertimeGraceMinutes, club.ReservationOvertimeGraceMinutes);
        nudReservationOvertimeRate.Value = ClampToNud(nudReservationOvertimeRate, club.ReservationOvertimeRate);
        cmbReservationFixedEarlyEndPolicy.SelectedItem =
            DisplayFor(ReservationFixedEarlyEndPolicyOptions, club.ReservationFixedEarlyEndPolicy);
        cmbReservationDepositMode.SelectedItem =
            DisplayFor(ReservationDepositModeOptions, club.ReservationDepositMode);
        nudReservationDepositAmount.Value = ClampToNud(nudReservationDepositAmount, club.ReservationDepositAmount);
        cmbReservationNoShowPolicy.SelectedItem =
            DisplayFor(ReservationNoShowPolicyOptions, club.ReservationNoShowPolicy);
        cmbReservationAutomationLevel.SelectedItem =
            DisplayFor(ReservationAutomationLevelOptions, club.ReservationAutomationLevel);
    }

    /// <summary>
    /// NumericUpDown.Value throws outside Minimum..Maximum, so the stored value is clamped first.
    /// For example, with range 0 to 120, a value of 200 becomes 120 and a value of -5 becomes 0.
    /// </summary>
    private static decimal ClampToNud(NumericUpDown nud, decimal rawValue)
    {
        return Math.Max(nud.Minimum, Math.Min(nud.Maximum, rawValue));
    }

    /// <summary>
    /// Returns the label whose value Equals the given one, scanning in order. With no match it
    /// returns the first label, and an empty array throws.
    /// </summary>
    private static string DisplayFor<T>((string Label, T Value)[] options, T value) where T : struct, Enum
    {
        foreach (var (label, v) in options)
        {
            if (v.Equals(value))
            {
                return label;
            }
        }

        // Defensive fallback: the first option.
        return options[0].Label;
    }

    /// <summary>
    /// A null or non-string selection gives null text, which matches no non-null label, so the
    /// first option's value is returned. This is the reverse of DisplayFor for the same array.
    /// </summary>
    private static T ValueFor<T>((string Label, T Value)[] options, object? selectedDisplay) where T : struct, Enum
    {
        var text = selectedDisplay as string;
        foreach (var (label, value) in options)
        {
            if (label == text)
            {
                return value;
            }
        }

        return options[0].Value;
    }

    /// <summary>
    /// Does not validate; ValidateBillingInputs is the separate check. Order: the billing model
    /// goes through the controller, then the IsPro flag, the theme, the reservation settings and
    /// the module toggle. Booleans are stored as "True" or "False".
    /// </summary>
    private void SaveDataFromUI()
    {
        var model = BuildBillingModelFromControls();
        _billingController.Save(model);
        AppServices.Default.Configuration.SetConfigValue("IsPro", (_clubConfig?.IsPro ?? false).ToString());
        AppTheme.SetTheme(model.Theme);
        SaveReservationSettingsFromUI();

        // Reservations module enable toggle.
        AppServices.Default.Configuration.SetConfigValue("ReservationsModuleEnabled",
            chkReservations.Checked.ToString());
    }

    private void SaveReservationSettingsFromUI()
    {
        var config = AppServices.Default.Configuration;

        config.SetConfigValue("ReservationGapEnabled", chkReservationGapEnabled.Checked.ToString());
        // The int cast truncates the decimal, so 15.7 would be stored as "15".
        config.SetConfigValue("ReservationGapMinutes", ((int)nudReservationGapMinutes.Value).ToString());

        var chargeBasis = ValueFor(ReservationChargeBasisOptions, cmbReservationDefaultChargeBasis.SelectedItem);
        // Enums are stored by member name from ToString, the form Load is expected to map back
        // through DisplayFor.
        config.SetConfigValue("ReservationDefaultChargeBasis", chargeBasis.ToString());

        config.SetConfigValue("ReservationHoldMinutes", ((int)nudReservationHoldMinutes.Value).ToString());

        var overtimePolicy = ValueFor(ReservationOvertimePolicyOptions, cmbReservationOvertimePolicy.SelectedItem);
        config.SetConfigValue("ReservationOvertimePolicy", overtimePolicy.ToString());
        config.SetConfigValue("ReservationOvertimeGraceMinutes", ((int)nudReservationOvertimeGraceMinutes.Value)
            .ToString());
        // Invariant culture keeps "." as the decimal separator, so 12.5 is written as "12.5" and
        // never "12,5", whatever the machine's locale.
        config.SetConfigValue("ReservationOvertimeRate",
            nudReservationOvertimeRate.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));

        var fixedEndPolicy =
            ValueFor(ReservationFixedEarlyEndPolicyOptions, cmbReservationFixedEarlyEndPolicy.SelectedItem);
        config.SetConfigValue("ReservationFixedEarlyEndPolicy", fixedEndPolicy.ToString());

        var depositMode = ValueFor(ReservationDepositModeOptions, cmbReservationDepositMode.SelectedItem);
        config.SetConfigValue("ReservationDepositMode", depositMode.ToString());
        config.SetConfigValue("ReservationDepositAmount",
            nudReservationDepositAmount.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));

        var noShowPolicy = ValueFor(ReservationNoShowPolicyOptions, cmbReservationNoShowPolicy.SelectedItem);
        config.SetConfigValue("ReservationNoShowPolicy", noShowPolicy.ToString());

        var automation = ValueFor(ReservationAutomationLevelOptions, cmbReservationAutomationLevel.SelectedItem);
        config.SetConfigValue("ReservationAutomationLevel", automation.ToString());
    }

    /// <summary>
    /// Keeps the gap minutes box enabled only while the gap checkbox is ticked.
    /// </summary>
    private void chkReservationGapEnabled_CheckedChanged(object? sender, EventArgs e)
    {
        nudReservationGapMinutes.Enabled = chkReservationGapEnabled.Checked;
    }

    private BillingSettingsModel BuildBillingModelFromControls()
    {
        // Checks the radios in order, so SplitBill wins, then EachPlayerFullTime, and otherwise
        // OnePlayerPays. These are the same strings the switch in LoadDataIntoUI reads.
        var timedRule = _rbSplitBill.Checked ? "SplitBill" :
            _rbEachPlayerFullTime.Checked ? "EachPlayerFullTime" : "OnePlayerPays";

        // An empty combo selection becomes an empty string, and a missing checkbox becomes false.
        // IsPro is carried from _clubConfig rather than read from a control.
        return new BillingSettingsModel
        {
            CurrencySymbol = txtCurrencySymbol.Text,
            PerFrameRate6Red = nudPerFrameRate6Red.Value,
            PerFrameRate10Red = nudPerFrameRate10Red.Value,
            PerFrameRate15Red = nudPerFrameRate15Red.Value,
            PerMinuteRate = nudPerMinuteRate.Value,
            SpecialTablePerFrameRate6Red = nudSpecialTablePerFrameRate6Red.Value,
            SpecialTablePerFrameRate10Red = nudSpecialTablePerFrameRate10Red.Value,
            SpecialTablePerFrameRate15Red = nudSpecialTablePerFrameRate15Red.Value,
            SpecialTablePerMinuteRate = nudSpecialTablePerMinuteRate.Value,
            BilliardPerGameRate = nudBilliardPerGameRate.Value,
            BilliardPerMinuteRate = nudBilliardPerMinuteRate.Value,
            SpecialBilliardPerGameRate = nudSpecialBilliardPerGameRate.Value,
            SpecialBilliardPerMinuteRate = nudSpecialBilliardPerMinuteRate.Value,
            DefaultBillingMode = cmbDefaultBillingMode.SelectedItem?.ToString() ?? string.Empty,
            IsRoundingEnabled = chkIsRoundingEnabled.Checked,
            AutoPrintReceipt = chkAutoPrint.Checked,
            IsPrintingEnabled = chkEnablePrinting.Checked,
            DefaultPrinterName = cmbPrinters.SelectedItem?.ToString() ?? string.Empty,
            AllowOverselling = chkAllowOverselling.Checked,
            Theme = cmbDefaultTheme.Text,
            TimedBillingRule = timedRule,
            ShiftsEnabled = chkShiftsEnabled?.Checked ?? false,
            CashReconciliationEnabled = chkCashReconciliationEnabled?.Checked ?? false,
            CrossGameMoveAskMode = chkCrossGameMoveAskMode?.Checked ?? false,
            CreditReportDirectPrint = rbCreditReportDirectPrint.Checked,
            CreditReportLargeListThreshold = (int)nudCreditReportThreshold.Value,
            CanteenAutoCashbookEntry = chkCanteenAutoCashbookEntry.Checked,
            IsPro = _clubConfig?.IsPro ?? false
        };
    }

    private bool ValidateBillingInputs()
    {
        // Validates the same model SaveDataFromUI would build. On failure FailedFieldKey picks the
        // control to focus.
        var result = _billingController.Validate(BuildBillingModelFromControls());
        if (!result.IsValid)
        {
            MessageBox.Show(result.Message, "Invalid Billing Settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            FocusBillingField(result.FailedFieldKey);
            return false;
        }

        return true;
    }

    private void FocusBillingField(string? fieldKey)
    {
        // Keys are BillingSettingsModel property names for the currency and rate fields. A null or
        // unlisted key focuses nothing.
        Control? control = fieldKey switch
        {
            "CurrencySymbol" => txtCurrencySymbol,
            "PerFrameRate6Red" => nudPerFrameRate6Red,
            "PerFrameRate10Red" => nudPerFrameRate10Red,
            "PerFrameRate15Red" => nudPerFrameRate15Red,
            "PerMinuteRate" => nudPerMinuteRate,
            "BilliardPerGameRate" => nudBilliardPerGameRate,
            "BilliardPerMinuteRate" => nudBilliardPerMinuteRate,
            "SpecialTablePerFrameRate6Red" => nudSpecialTablePerFrameRate6Red,
            "SpecialTablePerFrameRate10Red" => nudSpecialTablePerFrameRate10Red,
            "SpecialTablePerFrameRate15Red" => nudSpecialTablePerFrameRate15Red,
            "SpecialTablePerMinuteRate" => nudSpecialTablePerMinuteRate,
            "SpecialBilliardPerGameRate" => nudSpecialBilliardPerGameRate,
            "SpecialBilliardPerMinuteRate" => nudSpecialBilliardPerMinuteRate,
            _ => null
        };

        if (control == null)
        {
            return;
        }

        control.Focus();
        if (control is NumericUpDown nud)
        {
            // Selects the whole value so the user can type over it.
            nud.Select(0, nud.Text.Length);
        }
    }

    private void RefreshUsersGrid()
    {
        // Unbinds before emptying and refilling the list so the grid is not bound while the list
        // changes, then binds it again.
        dgvUsers.DataSource = null;
        _usersBindingList.Clear();
        AppServices.Default.Users.GetAll().ForEach(u => _usersBindingList.Add(u));
        dgvUsers.DataSource = _usersBindingList;
    }

    private void RefreshTablesListBox()
    {
        // With no table list, the grid is left as it is.
        if (_clubConfig?.Tables != null)
        {
            // Unsubscribing stops the rebinding and ClearSelection below from firing
            // DgvTables_SelectionChanged and loading a row into the edit fields. The handler is
            // attached again at the end.
            dgvTables.SelectionChanged -= DgvTables_SelectionChanged;
            dgvTables.DataSource = null;
            dgvTables.AutoGenerateColumns = false;
            dgvTables.Columns.Clear();
            dgvTables.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "Name", DataPropertyName = "Name", Name = "colTblName"
            });
            dgvTables.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "Type", DataPropertyName = "Type", Name = "colTblType"
            });
            dgvTables.Columns.Add(new DataGridViewCheckBoxColumn
            {
                HeaderText = "Special", DataPropertyName = "IsSpecial", Name = "colTblSpecial", Width = 60
            });
            // Rows are anonymous objects sorted by name. TableObject has no column but carries the
            // SnookerTable for DgvTables_SelectionChanged, and Type is the category's enum name.
            var rows = _clubConfig.Tables.OrderBy(t => t.Name).Select(t => new
            {
                TableObject = t,
                Name = t.Name,
                Type = t.GameCategory.ToString(),
                t.IsSpecial
            }).ToList();
            dgvTables.DataSource = rows;
            // No row is selected and _selectedTable is cleared, so the edit fields start in add
            // mode.
            dgvTables.ClearSelection();
            _selectedTable = null;
            dgvTables.SelectionChanged += DgvTables_SelectionChanged;
        }
    }

    private void RefreshCanteenItemsListBox()
    {
        AppServices.Default.Configuration.GetConfigValue("CurrencySymbol");
        // Same unbind, rebuild and rebind pattern as the tables grid, reading items straight from
        // the Canteen service rather than from _clubConfig.
        dgvCanteenItems.SelectionChanged -= dgvCanteenItems_SelectionChanged;
        dgvCanteenItems.DataSource = null;
        dgvCanteenItems.AutoGenerateColumns = false;
        dgvCanteenItems.Columns.Clear();
        dgvCanteenItems.Columns.Add(new DataGridViewTextBoxColumn
        {
            HeaderText = "Name", DataPropertyName = "Name", Name = "colCanteenName"
        });
        dgvCanteenItems.Columns.Add(new DataGridViewTextBoxColumn
        {
            HeaderText = "Stock", DataPropertyName = "StockQuantity", Name = "colCanteenQty", Width = 60
        });
        dgvCanteenItems.Columns.Add(new DataGridViewTextBoxColumn
        {
            HeaderText = "Sale Price", DataPropertyName = "SalePrice", Name = "colCanteenPrice", Width = 80
        });
        dgvCanteenItems.Columns.Add(new DataGridViewTextBoxColumn
        {
            HeaderText = "Purchase", DataPropertyName = "PurchasePrice", Name = "colCanteenPurchase", Width = 80
        });
        var items = AppServices.Default.Canteen.GetAllItems().OrderBy(i => i.Name).ToList();
        dgvCanteenItems.DataSource = items;
        dgvCanteenItems.ClearSelection();
        dgvCanteenItems.SelectionChanged += dgvCanteenItems_SelectionChanged;
    }

    private void BtnAddTable_Click(object? sender, EventArgs e)
    {
        // The combo index is cast straight to TableGameCategory, the reverse of the cast in
        // DgvTables_SelectionChanged, so combo order must match enum order. With nothing selected
        // it uses 0.
        var category = (TableGameCategory)(cmbGameCategory.SelectedIndex >= 0 ? cmbGameCategory.SelectedIndex : 0);
        // _selectedTable, set by the grid selection, goes to the controller together with this
        // form as the view.
        var outcome =
            _tableController.AddOrUpdateTable(txtTableName.Text, chkIsSpecialTable.Checked, category, _selectedTable,
                this);
        // Any outcome other than NoChange reloads tables from the store and resets the
        // form.
        if (outcome != TableSettingsOutcome.NoChange)
        {
            _clubConfig.Tables = AppServices.Default.Tables.GetAll();
            RefreshTablesListBox();
            ClearTableForm();
            return;
        }

        // On NoChange with a name entered, focus returns to the name box for correction.
        if (!string.IsNullOrWhiteSpace(txtTableName.Text))
        {
            txtTableName.Focus();
        }
    }

    private void DgvTables_SelectionChanged(object? sender, EventArgs e)
    {
        if (dgvTables.CurrentRow?.DataBoundItem != null)
        {
            // dynamic reads TableObject from the anonymous row type built in RefreshTablesListBox.
            dynamic dataItem = dgvTables.CurrentRow.DataBoundItem;
            SnookerTable table = dataItem.TableObject;

            _selectedTable = table;
            txtTableName.Text = table.Name;
            chkIsSpecialTable.Checked = table.IsSpecial;
            cmbGameCategory.SelectedIndex = (int)table.GameCategory;

            // The button label switches to update mode; ClearTableForm switches it back.
            btnAddTable.Text = "Update Table";
        }
    }

    private void BtnClearTableForm_Click(object? sender, EventArgs e)
    {
        ClearTableForm();
    }

    private void BtnRemoveTable_Click(object? sender, EventArgs e)
    {
        // Only a TableRemoved outcome reloads the tables and resets the form.
        if (_tableController.RemoveTable(_selectedTable, this) == TableSettingsOutcome.TableRemoved)
        {
            _clubConfig.Tables = AppServices.Default.Tables.GetAll();
            RefreshTablesListBox();
            ClearTableForm();
        }
    }

    private void ClearTableForm()
    {
        // Clearing _selectedTable returns the form to add mode.
        _selectedTable = null;
        txtTableName.Clear();
        chkIsSpecialTable.Checked = false;
        cmbGameCategory.SelectedIndex = 0;
        btnAddTable.Text = "Add Table";
        dgvTables.ClearSelection();
        txtTableName.Focus();
    }

    private void BtnAddMember_Click(object? sender, EventArgs e)
    {
        // Frame counts are truncated to int from the NumericUpDown values.
        var outcome = _memberController.AddMember(
            txtMemberName.Text,
            txtMemberPhone.Text,
            (int)nud6RedFramesOwned.Value,
            (int)nud10RedFramesOwned.Value,
            (int)nud15RedFramesOwned.Value,
            this);

        if (outcome == MemberSettingsOutcome.MemberAdded)
        {
            RefreshMembersGrid();
            ClearMembersForm();
            return;
        }

        // MemberAdded reloads the grid above. NoChange refocuses the name box, and any other
        // outcome leaves the form as it is.
        if (outcome == MemberSettingsOutcome.NoChange)
        {
            txtMemberName.Focus();
        }
    }
}
