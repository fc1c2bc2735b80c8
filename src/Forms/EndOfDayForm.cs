/*
 * Shows the totals for the current business day, which runs from the configured day start up to
 * the moment of each call, and offers printing, CSV export, manual backup, credit details, ending
 * a shift and closing the day. The constructor wires the button handlers and reads the Pro flag.
 * Load builds the currency culture and then calls DisplayReport. Each handler that shows or prints
 * figures asks the ReportGenerator for them again, so nothing is cached between clicks. The
 * write-off and extra-charge rows are added to tableLayoutPanel10 at run time, once each, and
 * their value labels are kept in fields so later refreshes only change their text.
 */
using System.Globalization;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms
{
    public partial class EndOfDayForm : Form
    {
        private readonly IAppServices _services;
        private ReportGenerator _reportGenerator;
        /// <summary>
        /// Assigned only in the constructor, and only when btnViewCreditDetails exists. The other
        /// methods read the club configuration again instead of using this field.
        /// </summary>
        private ClubConfiguration _config = null!;
        /// <summary>
        /// Stays null until Load runs. Until then the "C" format gets a null provider and falls
        /// back to the current culture's currency symbol.
        /// </summary>
        private CultureInfo _currencyCulture = null!;
        /// <summary>
        /// Null until the first Pro refresh. Once it is set, the write-off row has already been
        /// added to tableLayoutPanel10.
        /// </summary>
        private Label? _lblWriteOffValue;
        /// <summary>
        /// Null until the first refresh. Once it is set, the extra-charges row has already been
        /// added, so it is never added twice.
        /// </summary>
        private Label? _lblExtraChargesValue;

        public EndOfDayForm(IAppServices services)
        {
            // Must run first, because every button and panel used below is created by
            // InitializeComponent.
            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);
            _services = services;
            _reportGenerator = new ReportGenerator(_services);
            this.Load += EndOfDayForm_Load;
            btnPrint.Click += BtnPrint_Click;
            if (btnExport != null) btnExport.Click += BtnExport_Click;
            if (btnBackup != null) btnBackup.Click += BtnBackup_Click;
            if (btnViewCreditDetails != null)
            {
                btnViewCreditDetails.Click += BtnViewCreditDetails_Click;
                // Standard installs keep the button visible but disabled, and its caption is
                // marked "(Pro)".
                _config = _services.Configuration.GetClubConfiguration();
                bool isPro = _config.IsPro;
                btnViewCreditDetails.Enabled = isPro;
                btnViewCreditDetails.Text = isPro ? "View Credit Details" : "View Credit Details (Pro)";
            }
            if (btnEndShift != null) btnEndShift.Click += BtnEndShift_Click;
            btnCloseDay.Click += BtnCloseDay_Click;

            // Only the inner panels get the panel style; tableLayoutPanel1 and tableLayoutPanel12
            // keep their designer look.
            AppTheme.ApplyPanelStyle(tableLayoutPanel2);
            AppTheme.ApplyPanelStyle(tableLayoutPanel3);
            AppTheme.ApplyPanelStyle(tableLayoutPanel4);
            AppTheme.ApplyPanelStyle(tableLayoutPanel5);
            AppTheme.ApplyPanelStyle(tableLayoutPanel6);
            AppTheme.ApplyPanelStyle(tableLayoutPanel7);
            AppTheme.ApplyPanelStyle(tableLayoutPanel8);
            AppTheme.ApplyPanelStyle(tableLayoutPanel9);
            AppTheme.ApplyPanelStyle(tableLayoutPanel10);
            AppTheme.ApplyPanelStyle(tableLayoutPanel11);
        }

        private void EndOfDayForm_Load(object? sender, EventArgs e)
        {
            var config = _services.Configuration.GetClubConfiguration();
            // CurrentCulture can be read-only, so it is cloned before the currency symbol is
            // changed. This also leaves the thread's culture untouched.
            _currencyCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            _currencyCulture.NumberFormat.CurrencySymbol = config.CurrencySymbol;
            
            // The End Shift button is hidden entirely when shifts are disabled in the
            // configuration.
            if (btnEndShift != null)
                btnEndShift.Visible = config.ShiftsEnabled;

            // A missing value, an unparsable value or "false" all hide the Print button. Only text
            // that parses as true shows it.
            bool isPrintEnabled = bool.TryParse(_services.Configuration.GetConfigValue("IsPrintingEnabled", null), out bool p) && p;
            if (btnPrint != null) btnPrint.Visible = isPrintEnabled;
            // Runs after the culture is built, so the first display already uses the configured
            // currency symbol.
            DisplayReport();
        }

        /// <summary>
        /// Each call uses DateTime.Now as the end time. Screen and print each see the
        /// totals at the moment they run, not a snapshot taken when the form opened.
        /// </summary>
        private EndOfDayReportData GenerateReportData()
        {
            // Use the configured day start time so "Today" reflects the club's operational hours
            var startTime = DayManager.GetCurrentDayStartTime(_services.Configuration);
            var endTime = DateTime.Now;
            return _reportGenerator.GenerateEndOfDayReport(startTime, endTime);
        }

        private void DisplayReport()
        {
            var data = GenerateReportData();

            lblStartTime.Text = data.StartTime.ToString("g");
            lblEndTime.Text = data.EndTime.ToString("g");
            // Per-frame and time-based takings are shown together. For example, 300 from frames
            // plus 150 from timed play displays as 450 in the club currency.
            lblTotalFramesSales.Text = (data.TotalFramesSales + data.TotalTimeBasedSales).ToString("C", _currencyCulture);
            lblTotalCanteenSales.Text = data.TotalCanteenSales.ToString("C", _currencyCulture);
            lblTotalDiscount.Text = data.TotalDiscount.ToString("C", _currencyCulture);
            lblBankIn.Text = data.TotalBankIn.ToString("C", _currencyCulture);
            lblBankOut.Text = data.TotalBankOut.ToString("C", _currencyCulture);
            lblTotalCashIn.Text = data.TotalCashIn.ToString("C", _currencyCulture);
            lblTotalCashOut.Text = data.TotalCashOut.ToString("C", _currencyCulture);
            lblBankBalance.Text = data.TotalSale.ToString("C", _currencyCulture);
            // The two Header labels sit alone in row 7, so their captions are built into their
            // text.
            lblCashInHand.Text = "Cash In Hand: " + data.CashInHand.ToString("C", _currencyCulture);
            lblBankBalance.Text = "Bank Balance: " + data.BankBalance.ToString("C", _currencyCulture);
            lblTotalSales.Text = data.TotalSale.ToString("C", _currencyCulture) ?? "";

            // Credit stats — show ★ Pro if Standard
            if (_services.Configuration.GetClubConfiguration().IsPro)
            {
                lblCreditIssued.Text = data.TotalCreditIssuedToday.ToString("C", _currencyCulture);
                lblPaymentsReceived.Text = data.TotalPaymentsReceivedToday.ToString("C", _currencyCulture);
                // The write-off row is only created and filled on Pro installs.
                EnsureWriteOffRow(data.TotalWaiveOffsToday);
            }
            else
            {
                lblCreditIssued.Text = "★ Pro";
                lblPaymentsReceived.Text = "★ Pro";
            }
            lblCreditIssued.Visible = true;
            lblPaymentsReceived.Visible = true;

            // Extra Charges stats footer row
            EnsureExtraChargesRow(data.TotalExtraCharges);
        }

        private void BtnPrint_Click(object? sender, EventArgs e)
        {
            // The data is fetched again here, so the printout can differ from the screen if sales
            // were recorded after the last refresh.
            var data = GenerateReportData();

            // The arguments are positional and must stay in the order
            // PrintingLogic.PrintEndOfDayReport expects. The frames figure is the same combined
            // sum that the screen shows.
            PrintingLogic.PrintEndOfDayReport(
                data.StartTime,
                data.EndTime,
                data.TotalFramesSales + data.TotalTimeBasedSales,
                data.TotalCanteenSales,
                data.TotalDiscount,
                data.TotalBankIn,
                data.TotalBankOut,
                data.TotalCashIn, data.TotalCashOut, data.CashInHand,
                _services.Configuration.GetClubConfiguration(),
                data.TotalCreditIssuedToday,
                data.TotalPaymentsReceivedToday,
                data.TotalWaiveOffsToday
            );
        }
        private void BtnExport_Click(object? sender, EventArgs e)
        {
            try
            {
                // Builds its own time range with the same day-start rule as GenerateReportData, so
                // the CSV covers the same period as a fresh report.
                var startTime = DayManager.GetCurrentDayStartTime(_services.Configuration);
                var endTime = DateTime.Now;
                string csv = _reportGenerator.ExportEndOfDayToCsv(startTime, endTime);

                // The using declaration disposes the dialog when the try block ends, including
                // when an exception is thrown.
                using var saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "CSV Files|*.csv";
                // The name uses the day's start date. A business day that began before midnight is
                // therefore named after that earlier date.
                saveFileDialog.FileName = $"EndOfDay_{startTime:yyyyMMdd}.csv";
                saveFileDialog.InitialDirectory = ExportPathHelper.GetDefaultExportDirectory(_services.Configuration);

                // Cancelling the dialog writes nothing and shows no message.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // WriteAllText replaces any existing file with the chosen name.
                    System.IO.File.WriteAllText(saveFileDialog.FileName, csv);
                    MessageBox.Show("Report exported successfully.", "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Failures in report generation, the dialog and the file write all end up here.
                MessageBox.Show("Failed to export: " + ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnBackup_Click(object? sender, EventArgs e)
        {
            // A directory that is unset, or that no longer exists on disk, makes the user choose
            // one before continuing.
            string defaultDir = _services.Configuration.GetConfigValue("BackupDirectory", null) ?? string.Empty;
            if (string.IsNullOrEmpty(defaultDir) || !System.IO.Directory.Exists(defaultDir))
            {
                MessageBox.Show("A default backup directory has not been set. Please select one now.", "Set Backup Directory", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // A null result means no directory was chosen, so the backup is abandoned.
                if (BackupManager.PromptAndSetBackupDirectory(_services.Configuration, _services.Notifications) == null)
                    return;
                // The stored value is read again rather than taken from the prompt's return value.
                defaultDir = _services.Configuration.GetConfigValue("BackupDirectory", null) ?? string.Empty;
            }

            // Yes uses the default directory, No lets the user pick another folder for this backup
            // only, and Cancel stops.
            var res = MessageBox.Show($"Backup will be created in:\n{defaultDir}\n\nDo you want to proceed with this location?", "Confirm Backup Location", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (res == DialogResult.Cancel) return;

            // The timestamp goes down to the second, so two manual backups only share a name if
            // they start in the same second.
            string fileName = $"manual-backup_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.zip";
            string targetDir = defaultDir;

            if (res == DialogResult.No)
            {
                using var fbd = new FolderBrowserDialog { Description = "Select a location for this manual backup." };
                if (fbd.ShowDialog() != DialogResult.OK) return;
                targetDir = fbd.SelectedPath;

                var updateDef = MessageBox.Show("Make this the new default backup directory?", "Update Default?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (updateDef == DialogResult.Yes)
                {
                    // Saves the new default and then refreshes the settings backup so the change
                    // is kept there as well.
                    _services.Configuration.SetConfigValue("BackupDirectory", targetDir, null);
                    SettingsBackupService.SaveBackup();
                }
            }

            // The success message appears only when CreateBackup returns true. On false, nothing
            // more is shown here.
            if (BackupManager.CreateBackup(targetDir, fileName, _services.Database, _services.Notifications, _services.Logger))
                MessageBox.Show($"Manual backup created successfully in:\n{targetDir}", "Backup Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void BtnViewCreditDetails_Click(object? sender, EventArgs e)
        {
            var startTime = DayManager.GetCurrentDayStartTime(_services.Configuration);
            var endTime = DateTime.Now;
            // Shown modally with this form as owner, over the same day-start-to-now range as the
            // report, and disposed once it closes.
            using var frm = new CreditMovementsForm(startTime, endTime, _services);
            frm.ShowDialog(this);
        }

        private void BtnEndShift_Click(object? sender, EventArgs e)
        {
            // A shift can only be ended for the logged-in user, whose Id selects the active shift.
            var currentUser = AuthManager.CurrentUser;
            if (currentUser == null)
            {
                MessageBox.Show("No user is currently logged in.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var shift = _services.Shifts.GetActive(currentUser.Id);
            if (shift == null)
            {
                MessageBox.Show("No active shift found for the current user.", "No Active Shift", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var config = _services.Configuration.GetClubConfiguration();
            // The report here covers the period since the shift started, not since the day
            // started.
            var report = _reportGenerator.GenerateEndOfDayReport(shift.StartTime, DateTime.Now);

            // Combine the cash in hand taken since this shift started with its opening balance.
            decimal expectedCash = shift.StartingCash + report.CashInHand;

            // Both branches below assign endingCash and discrepancy, which is what the audit entry
            // and summary after them rely on.
            decimal endingCash;
            decimal discrepancy;
            string? discrepancyReason = null;

            if (config.CashReconciliationEnabled)
            {
                string input = Microsoft.VisualBasic.Interaction.InputBox(
                    "Enter the actual cash in the drawer now:\n\n(This is mandatory to end the shift.)",
                    "End Shift — Cash Count", "0");

                // InputBox returns an empty string when the user cancels, so cancelling leaves the
                // shift open.
                if (string.IsNullOrEmpty(input)) return;

                // Parsing uses the current culture. Negative counts are rejected, and the shift
                // stays open.
                if (!decimal.TryParse(input, out endingCash) || endingCash < 0)
                {
                    MessageBox.Show("Please enter a valid cash amount.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Example: starting cash 100 plus cash in hand 250 gives an expected 350. A count
                // of 340 gives a discrepancy of -10, which requires a reason. Differences of 0.01
                // or less need no reason but are still recorded.
                discrepancy = endingCash - expectedCash;
                if (Math.Abs(discrepancy) > 0.01m)
                {
                    discrepancyReason = Microsoft.VisualBasic.Interaction.InputBox(
                        $"Cash discrepancy detected!\n\n" +
                        $"Expected: {expectedCash:F2}\n" +
                        $"Actual: {endingCash:F2}\n" +
                        $"Difference: {discrepancy:F2}\n\n" +
                        $"Please provide a reason (required):",
                        "Cash Discrepancy", "");

                    // A blank reason cancels the whole step, so nothing is stored for the shift.
                    if (string.IsNullOrWhiteSpace(discrepancyReason))
                    {
                        MessageBox.Show("Shift end cancelled. A reason is required when the cash count does not match.", "Shift End Cancelled", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }
            else
            {
                // Manual count disabled — auto-close with no discrepancy recorded.
                endingCash = expectedCash;
                discrepancy = 0m;
            }

            // The shift is closed before the audit entry is written, so the log records a
            // completed end.
            _services.Shifts.End(shift.Id, expectedCash, endingCash, discrepancyReason);

            _services.CreateAuditLogger().Log(
                "ShiftEnd",
                $"Shift ended for '{currentUser.Username}'. Expected: {expectedCash:F2}, Actual: {endingCash:F2}, Discrepancy: {discrepancy:F2}",
                new { ShiftId = shift.Id, ExpectedCash = expectedCash, ActualCash = endingCash, Discrepancy = discrepancy, Reason = discrepancyReason }
            );

            // The warning icon appears for any non-zero discrepancy, including amounts within the
            // 0.01 tolerance.
            MessageBox.Show(
                $"Shift ended successfully.\n\nStarting Cash: {shift.StartingCash:F2}\nExpected: {expectedCash:F2}\nActual: {endingCash:F2}\nDiscrepancy: {discrepancy:F2}",
                "Shift Closed", MessageBoxButtons.OK, discrepancy == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
        }

        private void BtnCloseDay_Click(object? sender, EventArgs e)
        {
            // Closing happens only after an explicit Yes.
            if (MessageBox.Show("Close the day? Its figures are stored and the next business day starts now.", "Close Day", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                CloseDay();
        }

        /// <summary>
        /// Stores the day's figures and starts the next business day where they end. A day with
        /// nothing recorded is not closed.
        /// </summary>
        internal void CloseDay()
        {
            // The report's EndTime is both the end stored for this day and the start passed on for
            // the next, so no time falls between the two days.
            var data = GenerateReportData();
            var user = AuthManager.CurrentUser;
            // With no logged-in user, the record gets a null user Id and username.
            var record = EndOfDayRecord.FromReportData(data, user?.Id, user?.Username);
            // A day with no activity is left open and nothing is stored.
            if (!record.HasAnyActivity)
            {
                _services.Notifications.ShowMessage("Nothing has been recorded since the day started, so there is no day to close.", "Close Day", NotificationType.Information);
                return;
            }

            _services.History.CloseDay(record, data.EndTime);
            // Refreshes the screen with a freshly generated report after the day has been stored.
            DisplayReport();
            _services.Notifications.ShowMessage($"The day is closed. The next business day started at {data.EndTime:g}.", "Day Closed", NotificationType.Information);
        }

        /// <summary>
        /// The first call builds the header and value labels and places them in row 1 of
        /// tableLayoutPanel10. Later calls only update the value text.
        /// </summary>
        private void EnsureWriteOffRow(decimal totalWaiveOffs)
        {
            if (_lblWriteOffValue == null)
            {
                var lblHeader = new Label
                {
                    Text = "Write-Offs Today:",
                    Anchor = AnchorStyles.None,
                    AutoSize = true,
                    ForeColor = AppTheme.SubtleTextColor,
                    BackColor = System.Drawing.Color.Transparent
                };
                _lblWriteOffValue = new Label
                {
                    Anchor = AnchorStyles.Left,
                    AutoSize = true,
                    ForeColor = AppTheme.TextColor,
                    BackColor = System.Drawing.Color.Transparent
                };

                // Sets the row count to exactly 2, one row more than the designer's single row,
                // which holds the credit-issued pair.
                tableLayoutPanel10.RowCount = 2;
                tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
                tableLayoutPanel10.Controls.Add(lblHeader, 0, 1);
                tableLayoutPanel10.Controls.Add(_lblWriteOffValue, 1, 1);
            }
            _lblWriteOffValue!.Text = totalWaiveOffs.ToString("C", _currencyCulture);
        }

        /// <summary>
        /// Works like EnsureWriteOffRow but appends its row after whatever rows tableLayoutPanel10
        /// already has.
        /// </summary>
        private void EnsureExtraChargesRow(decimal totalExtraCharges)
        {
            if (_lblExtraChargesValue == null)
            {
                var lblHeader = new Label
                {
                    Text = "Extra Charges Today:",
                    Anchor = AnchorStyles.None,
                    AutoSize = true,
                    ForeColor = AppTheme.SubtleTextColor,
                    BackColor = System.Drawing.Color.Transparent
                };
                _lblExtraChargesValue = new Label
                {
                    Anchor = AnchorStyles.Left,
                    AutoSize = true,
                    ForeColor = AppTheme.TextColor,
                    BackColor = System.Drawing.Color.Transparent
                };

                // The new row's index is the current row count, never less than 1. On a Standard
                // first refresh the count is 1, so the row is row 1. On a Pro first refresh the
                // write-off row has already raised the count to 2, so this becomes row 2.
                int newRow = Math.Max(tableLayoutPanel10.RowCount, 1);
                tableLayoutPanel10.RowCount = newRow + 1;
                tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
                tableLayoutPanel10.Controls.Add(lblHeader, 0, newRow);
                tableLayoutPanel10.Controls.Add(_lblExtraChargesValue, 1, newRow);
            }
            _lblExtraChargesValue!.Text = totalExtraCharges.ToString("C", _currencyCulture);
        }
    }
}
