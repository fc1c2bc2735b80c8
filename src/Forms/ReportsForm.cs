/*
 * Builds the club's reports for a chosen date range and shows them in one grid with a panel of
 * summary figures underneath. GenerateReport reads match history, held canteen bills and
 * standalone canteen sales once per run, then dispatches on the report category to one Display
 * method, which binds a projected list to dgvReports and formats its money columns. After that,
 * UpdateSummaryLabels recomputes the totals panel, except for the Player History and Expense
 * Report paths, which return early. The second combo box, cmbExpenseCategory, is shared as the
 * sub-category picker for the Expense, Table and Reservations reports, and the Populate methods
 * rebuild its items with its change handler detached. The export button writes whatever the grid
 * currently shows as CSV through ReportCsv.
 */
using System.Globalization;
using System.Text;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Helper;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms
{
    public partial class ReportsForm : Form
    {
        /// <summary>
        /// Service hub used for every data read on this form. It is set once in the constructor and
        /// never replaced.
        /// </summary>
        private IAppServices _services;
        /// <summary>
        /// Copy of the current culture with the club's currency symbol swapped in. It is the
        /// FormatProvider for every "C" money column, so grid amounts use the club symbol with the
        /// local digit grouping. It is only assigned in ReportsForm_Load.
        /// </summary>
        private CultureInfo _currencyCulture;
        /// <summary>
        /// Cached results of the most recent GenerateReport run. UpdateSummaryLabels has a
        /// parameter with the same name, which hides this field inside that method.
        /// </summary>
        private List<AdvancedMatchHistoryEntry> _sessionHistory = new();
        private List<HeldCanteenBill> _canteenHistory = new();
        /// <summary>
        /// Replaced with the stored configuration in ReportsForm_Load. GenerateReport and
        /// DisplayExpenseReport take the currency symbol for label text from here.
        /// </summary>
        private ClubConfiguration _clubConfig = new();

        /// <summary>
        /// Builds the form, themes it, and fills the report list. The configuration read here is
        /// used only to decide whether the Reservations option appears.
        /// </summary>
        public ReportsForm(IAppServices services)
        {
            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);
            _services = services;
            var clubConfig = _services.Configuration.GetClubConfiguration();
            var CurrencySymbol = clubConfig.CurrencySymbol;

            // Wire up the Load event
            this.Load += ReportsForm_Load;

            // Populate the report category dropdown. "Reservations" is offered
            // only while the module is on — otherwise a Reservations-tables
            // report would be empty and misleading.
            var reportOptions = new List<object>
            {
                "All", "Session History", "Table Report", "Match Canteen Sales", "Standalone Canteen Sales",
                "Player History", "Profit/Loss", "Member Balances", "Expense Report", "End of Day History"
            };
            // Appended after the fixed entries, so every other option keeps the same position
            // whether or not the module is enabled.
            if (clubConfig.ReservationsModuleEnabled)
                reportOptions.Add("Reservations");
            // The designer's SelectedIndexChanged subscription is already active at this point, so
            // selecting index 0 on the next line runs CmbReportCategory_SelectedIndexChanged once
            // for "All". That handler only toggles visibility; it does not generate a report.
            cmbReportCategory.Items.AddRange(reportOptions.ToArray());
            cmbReportCategory.SelectedIndex = 0;
            // Together with the designer's subscription, this attaches the same handler a second
            // time, so it runs twice for each later selection change.
            cmbReportCategory.SelectedIndexChanged += CmbReportCategory_SelectedIndexChanged;
        }

        /// <summary>
        /// Runs once when the form is first shown. It prepares currency formatting, player
        /// autocomplete and the default date range, then produces the initial report.
        /// </summary>
        private void ReportsForm_Load(object sender, EventArgs e)
        {
            // Panel styling is applied here rather than in the constructor.
            AppTheme.ApplyPanelStyle(tableLayoutPanel3);

            // Load club config for currency
            _clubConfig = _services.Configuration.GetClubConfiguration();
            // A clone is needed because the culture returned by CurrentCulture can be read-only.
            // Writing to the original NumberFormat could throw; the copy is writable.
            _currencyCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            _currencyCulture.NumberFormat.CurrencySymbol = _clubConfig.CurrencySymbol;

            // Configure autocomplete for player selection
            var autoSource = new AutoCompleteStringCollection();
            // Member names are captured once, when the form loads. Members added while the form is
            // open are not suggested until it is reopened.
            autoSource.AddRange(_services.Members.GetAll().Select(m => m.Name).ToArray());
            txtPlayerName.AutoCompleteCustomSource = autoSource;
            txtPlayerName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtPlayerName.AutoCompleteSource = AutoCompleteSource.CustomSource;

            // Initially hide the player search container
            pnlPlayerSearch.Visible = false;

            // Initialize date pickers to the current month
            dtpStartDate.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // The start picker is set to the first of the current month and the end picker to now.
            // For example, opening the form on the 15th gives a range from the 1st to the 15th.
            dtpEndDate.Value = DateTime.Now;

            // The first report uses whatever category is selected, which is "All" after the
            // constructor.
            GenerateReport();
        }

        /// <summary>
        /// Central refresh. It reads the pickers, loads the range's data, fills the grid for the
        /// selected category, and then updates the summary. Picker changes alone do nothing until
        /// this runs.
        /// </summary>
        private void GenerateReport()
        {
            var startOfDay = dtpStartDate.Value.Date;
            // Widens the end date to its last tick so the whole final day is included. For
            // example, an end date of the 15th becomes 23:59:59.9999999 on the 15th.
            var endOfDay = dtpEndDate.Value.Date.AddDays(1).AddTicks(-1);

            // Fetch raw data once per generation, reusing it for both concrete grids and summary stats
            _sessionHistory = _services.History.GetAdvancedMatchesByDateRange(startOfDay, endOfDay);
            // These two calls are stored in fields and reused for both the grid and the summary
            // totals.
            _canteenHistory = _services.Canteen.GetHeldBillsByDateRange(startOfDay, endOfDay);

            var currency = _clubConfig.CurrencySymbol;

            // Convert DateTimePicker to Date format (no time component)
            dtpStartDate.Format = DateTimePickerFormat.Short;
            // Switches both pickers to the short date display each time a report is generated.
            dtpEndDate.Format = DateTimePickerFormat.Short;

            var standaloneSales = _services.Canteen.GetStandaloneSalesByDateRange(startOfDay, endOfDay);
            // Each standalone sale is reshaped into a HeldCanteenBill so it can go through the
            // same canteen-bill code as held bills. A blank customer becomes "Walk-in", and the
            // discount is fixed at 0, so standalone sales add nothing to the discount totals.
            var standaloneHistory = standaloneSales.Select(s => new HeldCanteenBill
            {
                BillId = s.SaleId,
                Timestamp = s.Date,
                CustomerName = string.IsNullOrEmpty(s.CustomerName) ? "Walk-in" : s.CustomerName,
                TotalBill = s.TotalAmount,
                Discount = 0,
                Items = s.Items
            }).ToList();

            // Held bills plus standalone sales. This combined list feeds the summary figures for
            // every category.
            var allCanteenHistory = _canteenHistory.Concat(standaloneHistory).ToList();

            // Unbinds the previous report first, so columns from a different report shape do not
            // linger if a branch returns before binding new data.
            dgvReports.DataSource = null;

            // A null selection falls back to the "All" report.
            switch (cmbReportCategory.SelectedItem?.ToString() ?? "All")
            {
                case "Session History":
                    DisplaySessionHistory(_sessionHistory);
                    break;

                case "Table Report":
                    DisplayTableReport(_sessionHistory, startOfDay, endOfDay);
                    break;

                case "Match Canteen Sales":
                    DisplayMatchCanteenSales();
                    break;

                case "Standalone Canteen Sales":
                    DisplayCanteenDetails(standaloneHistory, "Standalone");
                    break;

                // Opens a separate dialog instead of filling the grid. The return at the end of
                // this case skips the summary update, so the panel keeps its previous figures.
                case "Player History":
                    var playerName = txtPlayerName.Text.Trim();
                    if (string.IsNullOrWhiteSpace(playerName))
                    {
                        // Stops on an empty or whitespace-only name. The grid has already been
                        // cleared above, so it is left empty.
                        MessageBox.Show("Please enter a player name to generate this report.", "Input Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Reject names with characters outside the allowed set (quotes included).
                    if (!InputValidators.IsAlphaAndSpaces(playerName))
                    {
                        MessageBox.Show("Player name may only contain letters, digits, hyphens, parentheses and spaces (no quotes).",
                            "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Returns focus to the name box so the operator can correct the entry
                        // straight away.
                        txtPlayerName.Focus();
                        return;
                    }

                    // The dialog is modal and is disposed as soon as it closes.
                    using (var detailsForm = new PlayerBillDetailsForm(playerName, _services))
                    {
                        detailsForm.ShowDialog(this);
                    }
                    return;

                case "Profit/Loss":
                    // Receives the same combined held-plus-standalone bill list as
                    // allCanteenHistory.
                    DisplayProfitLossReport(_sessionHistory, _canteenHistory.Concat(standaloneHistory).ToList());
                    break;

                case "Member Balances":
                    DisplayMemberBalances();
                    break;

                case "Expense Report":
                    // The expense report's own total and count go on the summary after the range's figures.
                    UpdateSummaryLabels(_sessionHistory, allCanteenHistory, currency, startOfDay, endOfDay);
                    DisplayExpenseReport(startOfDay, endOfDay);
                    // Returning here skips the trailing UpdateSummaryLabels call, which would
                    // otherwise overwrite the expense figures DisplayExpenseReport just placed in
                    // the panel.
                    return;

                case "End of Day History":
                    DisplayEndOfDayHistory(startOfDay, endOfDay);
                    break;

                case "Reservations":
                    // Only reachable when the constructor added this option, but the method checks
                    // the module flag again on its own.
                    DisplayReservationsReport(startOfDay, endOfDay);
                    break;

                case "All":
                default:
                    // The default case catches any category text not matched above and shows the
                    // combined sales list.
                    DisplayAllSales(_sessionHistory, _canteenHistory
                        .Concat(standaloneHistory).ToList());
                    break;
            }

            // --- Update Summary Stats matching the returned data set ---
            UpdateSummaryLabels(_sessionHistory, allCanteenHistory, currency, startOfDay, endOfDay);
        }

        /// <summary>
        /// Recomputes every summary label from the passed history and canteen bills plus fresh
        /// cashbook, inventory and member-transaction reads for the range. Callers pass startDate
        /// as the start of the day and endDate as the last tick of the final day. Sums come from
        /// LINQ Sum, so empty inputs give zero totals.
        /// </summary>
        private void UpdateSummaryLabels(List<AdvancedMatchHistoryEntry> _sessionHistory, List<HeldCanteenBill> allCanteenHistory, string currency, DateTime startDate, DateTime endDate)
        {
            // Pre-fetch all necessary datasets for the period to avoid multiple loops
            var dateRangeCash = _services.Cashbook.GetByDateRange(startDate, endDate);
            var inventory = _services.Canteen.GetAllItems();
            var dateRangeTransactions = _services.Members.GetAllTransactionsByDateRange(startDate, endDate);

            // Perform calculations in local memory
            var matchRevenue = _sessionHistory.Sum(h => h.TotalBillAmount);
            
            // Recomputes the last tick of the end day. Because callers already pass the end of
            // day, endDate.Date is that same day and the result is unchanged. For example,
            // 23:59:59.9999999 on the 15th becomes midnight of the 15th, plus one day, minus one
            // tick, which is the same instant.
            var endDateLimit = endDate.Date.AddDays(1).AddTicks(-1);
            // Canteen revenue from table sessions is only added into the Canteen Revenue label. It
            // is not added to gross sales, because the match totals already include it.
            var canteenFromSessions = _services.CanteenReport.GetTotalRevenueFromSessions(startDate.Date, endDateLimit);
            var standaloneCanteen = allCanteenHistory.Sum(h => h.TotalBill);

            // Cost of goods for canteen bills is quantity times the purchase price carried on each
            // cart item's OriginalItem. Bills with null Items count as empty, and cart items with
            // no OriginalItem are skipped.
            var standaloneCOGS = allCanteenHistory
                .SelectMany(h => h.Items ?? Enumerable.Empty<CartItem>())
                .Where(ci => ci?.OriginalItem != null)
                .Sum(cartItem => cartItem.Quantity * cartItem.OriginalItem!.PurchasePrice);

            // Current stock value at purchase price, independent of the date range. A null
            // inventory gives 0.
            var totalStockValue = inventory?.Sum(item => item.PurchasePrice * item.StockQuantity) ?? 0;

            var canteenRevenue = canteenFromSessions + standaloneCanteen;

            // Cashbook entries are split by their four flow types. An entry counts in exactly one
            // of these totals, or in none if it has another type.
            var cashIn = dateRangeCash.Where(e => e.FlowType == CashFlowType.In).Sum(e => e.Amount);
            var bankIn = dateRangeCash.Where(e => e.FlowType == CashFlowType.BankIn).Sum(e => e.Amount);
            var cashOut = dateRangeCash.Where(e => e.FlowType == CashFlowType.Out).Sum(e => e.Amount);
            var bankOut = dateRangeCash.Where(e => e.FlowType == CashFlowType.BankOut).Sum(e => e.Amount);

            // Credits issued are Credit transactions and credits received are Payment
            // transactions. Any other transaction type counts in neither total.
            var creditsIssued = dateRangeTransactions.Where(t => t.Type == TransactionType.Credit).Sum(t => t.Amount);
            var creditsReceived = dateRangeTransactions.Where(t => t.Type == TransactionType.Payment).Sum(t => t.Amount);

            // Every cash and bank outflow in the range counts as an expense, whatever its
            // category.
            var totalExpenses = cashOut + bankOut;
            var totalFrames = _sessionHistory.Sum(h => h.FramesPlayed);
            // A table bill's total already holds its canteen, so only the counter and held canteen bills are added.
            var totalGrossSales = matchRevenue + standaloneCanteen;

            // Canteen profit stays 0 when the inventory read returns null.
            decimal netProfit = 0;
            if (inventory != null)
            {
                var canteenProfitFromSessions = _services.CanteenReport.GetTotalProfitFromSessions(startDate.Date, endDateLimit);

                // For standalone sales, profit is price - purchasePrice. We can use the dictionary for O(1) lookup.
                var itemDictionary = inventory.ToDictionary(i => i.Id);
                // Unlike standaloneCOGS, this uses the inventory's current purchase price, looked
                // up by the cart item's OriginalItem Id, against the price the item sold at. For
                // example, 3 sold at 50 with a current purchase price of 30 gives (50 − 30) × 3 =
                // 60.
                var standaloneProfit = allCanteenHistory
                    .SelectMany(h => h.Items ?? Enumerable.Empty<CartItem>())
                    .Where(ci => ci?.OriginalItem != null)
                    .Sum(cartItem =>
                    {
                        if (itemDictionary.TryGetValue(cartItem.OriginalItem!.Id, out var inventoryItem))
                        {
                            return (cartItem.Price - inventoryItem.PurchasePrice) * cartItem.Quantity;
                        }
                        return 0; // item no longer in inventory
                    });

                netProfit = canteenProfitFromSessions + standaloneProfit;
            }

            // Combines frame and canteen discounts from sessions with the discounts on canteen
            // bills. Standalone sales contribute 0 here because they were mapped with Discount =
            // 0.
            decimal totalDiscounts = _sessionHistory.Sum(h => h.FramesDiscount + h.CanteenDiscount) + allCanteenHistory.Sum(h => h.Discount);
            // For example, gross sales of 1000, expenses of 200, cost of goods of 150 and
            // discounts of 50 give a net income of 600.
            var netIncome = totalGrossSales - totalExpenses - standaloneCOGS - totalDiscounts;

            // Update Labels
            lblProfit.Text = $"{currency} {netProfit:0.00}";
            lblStock.Text = $"{currency} {totalStockValue:0.00}";
            lblTotalSales.Text = $"{currency} {totalGrossSales:0.00}";
            lblMatchRevenue.Text = $"{currency} {matchRevenue:0.00}";
            lblCanteenRevenue.Text = $"{currency} {canteenRevenue:0.00}";
            lblMatchHistoryCount.Text = $"{totalFrames}";
            
            lblExpenses.Text = $"{currency} {totalExpenses:0.00}";
            lblDiscounts.Text = $"{currency} {totalDiscounts:0.00}";
            
            lblCashIn.Text = $"{currency} {cashIn:0.00}";
            lblBankIn.Text = $"{currency} {bankIn:0.00}";
            lblCashOut.Text = $"{currency} {cashOut:0.00}";
            lblBankOut.Text = $"{currency} {bankOut:0.00}";

            lblCreditsIssued.Text = $"{currency} {creditsIssued:0.00}";
            lblCreditsReceived.Text = $"{currency} {creditsReceived:0.00}";

            lblNetIncome.Text = $"{currency} {netIncome:0.00}";
        }

        /// <summary>
        /// Merges match and canteen bills into one list, newest first. Sorting uses the real
        /// timestamp before the final projection drops it, because the "g" date strings would not
        /// sort in time order.
        /// </summary>
        private void DisplayAllSales(List<AdvancedMatchHistoryEntry> sessionHistory, List<HeldCanteenBill> canteenHistory)
        {
            // Session rows show only Player1Name as their detail, and their discount combines the
            // frame and canteen discounts.
            var allSales = sessionHistory.Select(h => new
            {
                SortableDate = h.Timestamp,
                Date = h.Timestamp.ToString("g"),
                Type = "Session",
                Details = h.Player1Name,
                Amount = h.TotalBillAmount,
                Discount = h.FramesDiscount + h.CanteenDiscount
            })
            .Concat(canteenHistory.Select(h => new
            {
                SortableDate = h.Timestamp,
                Date = h.Timestamp.ToString("g"),
                Type = "Canteen",
                Details = h.CustomerName,
                Amount = h.TotalBill,
                Discount = h.Discount
            }))
            .OrderByDescending(s => s.SortableDate)
            .Select(s => new
            {
                s.Date,
                s.Type,
                s.Details,
                s.Amount,
                s.Discount
            }).ToList();

            dgvReports.DataSource = allSales;
            
            // Format money columns as currency using the club's symbol
            if (dgvReports.Columns["Amount"] != null)
            {
                // "C" together with the cloned culture shows the club's symbol using the local
                // number layout.
                dgvReports.Columns["Amount"]!.DefaultCellStyle.Format = "C";
                dgvReports.Columns["Amount"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
            }
            if (dgvReports.Columns["Discount"] != null)
            {
                dgvReports.Columns["Discount"]!.DefaultCellStyle.Format = "C";
                dgvReports.Columns["Discount"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
            }
        }

        /// <summary>
        /// Lists the range's match history, newest first. A missing table name is shown as "N/A",
        /// and the game type goes through TableReportBuilder's display formatting.
        /// </summary>
        private void DisplaySessionHistory(List<AdvancedMatchHistoryEntry> sessionHistory)
        {
            var sessionDetails = sessionHistory
                .OrderByDescending(h => h.Timestamp)
                .Select(h => new
                {
                    Date = h.Timestamp.ToString("g"),
                    Player1 = h.Player1Name,
                    Table = h.TableName ?? "N/A",
                    GameMode = FormatGameMode(h.GameType),
                    Details = $"Frames/Games Played: {h.FramesPlayed}",
                    Discount = h.FramesDiscount + h.CanteenDiscount,
                    TotalBill = h.TotalBillAmount
                })
                .ToList();
            dgvReports.DataSource = sessionDetails;

            // Format money columns as currency using the club's symbol
            if (dgvReports.Columns["TotalBill"] != null)
            {
                dgvReports.Columns["TotalBill"]!.DefaultCellStyle.Format = "C";
                dgvReports.Columns["TotalBill"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
            }
            if (dgvReports.Columns["Discount"] != null)
            {
                dgvReports.Columns["Discount"]!.DefaultCellStyle.Format = "C";
                dgvReports.Columns["Discount"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
            }
        }

        /// <summary>
        /// Thin wrapper so the session grid formats game types the same way the table reports do.
        /// </summary>
        private string FormatGameMode(string gameType) => TableReportBuilder.FormatGameMode(gameType);

        /// <summary>
        /// Chooses a table report from the shared sub-category combo; an empty selection gives the
        /// summary view. Only the utilization view reads sessions by end time; the other views work
        /// from the match history passed in.
        /// </summary>
        private void DisplayTableReport(List<AdvancedMatchHistoryEntry> sessionHistory, DateTime startDate, DateTime endDate)
        {
            var selectedCategory = cmbExpenseCategory.SelectedItem?.ToString() ?? "Table Summary";

            switch (selectedCategory)
            {
                case "Table Utilization": // Utilization — measured from the sessions themselves
                    var utilizationSessions = _services.Sessions.GetByEndTimeRange(startDate, endDate);
                    dgvReports.DataSource = TableReportBuilder.BuildUtilization(utilizationSessions);
                    // Column formatting must follow the DataSource assignment, because the columns
                    // are generated from the bound list.
                    FormatMoneyColumns("Revenue", "RevenuePerHour");
                    SetHeader("HoursPlayed", "Hours Played");
                    SetHeader("AvgMinutes", "Avg Session (min)");
                    SetHeader("RevenuePerHour", "Revenue / Hour");
                    break;

                case "Game Type Breakdown":
                    dgvReports.DataSource = TableReportBuilder.BuildGameTypeBreakdown(sessionHistory);
                    FormatMoneyColumns("Revenue");
                    SetHeader("FramesPlayed", "Frames/Games");
                    break;

                case "Peak Hours":
                    dgvReports.DataSource = TableReportBuilder.BuildPeakHours(sessionHistory);
                    FormatMoneyColumns("Revenue");
                    break;

                default: // Table Summary
                    dgvReports.DataSource = TableReportBuilder.BuildSummary(sessionHistory);
                    FormatMoneyColumns("Discounts", "Revenue");
                    SetHeader("FramesPlayed", "Frames/Games");
                    SetHeader("SharePercent", "Share %");
                    break;
            }
        }

        /// <summary>Applies currency formatting to the given money columns.</summary>
        private void FormatMoneyColumns(params string[] columns)
        {
            // Column names that the current data did not generate are skipped without error.
            foreach (var column in columns)
            {
                if (dgvReports.Columns[column] != null)
                {
                    dgvReports.Columns[column]!.DefaultCellStyle.Format = "C";
                    dgvReports.Columns[column]!.DefaultCellStyle.FormatProvider = _currencyCulture;
                }
            }
        }

        /// <summary>
        /// Reads the pickers again rather than taking parameters. It uses the same start and
        /// end-of-day bounds as GenerateReport.
        /// </summary>
        private void DisplayMatchCanteenSales()
        {
            var canteenRepo = _services.CanteenReport;
            
            var startDate = dtpStartDate.Value.Date;
            var endDate = dtpEndDate.Value.Date.AddDays(1).AddTicks(-1);
            
            // Rows whose total is zero or negative are dropped after projection.
            var data = canteenRepo.GetMatchCanteenSales(startDate, endDate)
                .Select(r => new
                {
                    Date = r.Date.ToString("g"),
                    Customer = r.Customer,
                    Items = r.Items,
                    TotalBill = r.TotalBill
                })
                .Where(r => r.TotalBill > 0)
                .ToList();
                
            dgvReports.DataSource = data;
            
            // Column formatting is only applied when at least one row was bound.
            if (data.Any())
            {
                if (dgvReports.Columns["Items"] != null)
                {
                    dgvReports.Columns["Items"]!.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
                if (dgvReports.Columns["TotalBill"] != null)
                {
                    dgvReports.Columns["TotalBill"]!.DefaultCellStyle.Format = "C";
                    dgvReports.Columns["TotalBill"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
                }
            }
        }

        /// <summary>
        /// Lists canteen bills with a readable item summary. Only bills with a positive total are
        /// kept, newest first.
        /// </summary>
        private void DisplayCanteenDetails(List<HeldCanteenBill> history, string sourceType)
        {
            var canteenDetails = history
            .Select(h => {
                var itemDetails = "";
                if (h.Items != null && h.Items.Any())
                {
                    // For example, two items at 50 each appear as "Tea x2 @ 50.00", with entries
                    // separated by commas. A bill with no items gets an empty string.
                    itemDetails = string.Join(", ", h.Items.Select(ci => $"{ci.Name} x{ci.Quantity} @ {ci.Price:0.00}"));
                }

                return new
                {
                    SortableDate = h.Timestamp,
                    Date = h.Timestamp.ToString("g"),
                    Customer = h.CustomerName,
                    Items = itemDetails,
                    TotalBill = h.TotalBill
                };
            })
            .Where(s => s.TotalBill > 0)
            .OrderByDescending(s => s.SortableDate)
            .Select(s => new
            {
                s.Date,
                s.Customer,
                s.Items,
                s.TotalBill
            })
            .ToList();
        
            dgvReports.DataSource = canteenDetails;

            if (dgvReports.Columns["Items"] != null)
            {
                dgvReports.Columns["Items"]!.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            if (dgvReports.Columns["TotalBill"] != null)
            {
                dgvReports.Columns["TotalBill"]!.DefaultCellStyle.Format = "C";
                dgvReports.Columns["TotalBill"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
            }
        }
        
        /// <summary>
        /// Lists members who owe or hold a balance or have advanced frames in any of the three
        /// frame types. This report ignores the date range.
        /// </summary>
        private void DisplayMemberBalances()
        {
            // Balances within 0.009 of zero count as settled, so 0.005 is hidden while 0.01 and
            // -0.01 are shown. Sorting by balance descending puts the largest positive balances
            // first and negatives last.
            var memberBalances = _services.Members.GetAll()
                .Where(m => Math.Abs(m.Balance) > 0.009m || m.AdvancedFrames6Red > 0 || m.AdvancedFrames10Red > 0 || m.AdvancedFrames15Red > 0)
                .OrderByDescending(m => m.Balance)
                .Select(m => new
                {
                    MemberId = m.MembershipId,
                    Name = m.Name,
                    Balance = m.Balance,
                    SixRed = m.AdvancedFrames6Red,
                    TenRed = m.AdvancedFrames10Red,
                    FifteenRed = m.AdvancedFrames15Red
                })
                .ToList();

            dgvReports.DataSource = memberBalances;

            if (memberBalances.Any())
            {
                if (dgvReports.Columns["Balance"] != null)
                {
                    dgvReports.Columns["Balance"]!.DefaultCellStyle.Format = "C";
                    dgvReports.Columns["Balance"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
                }
            }
        }

        /// <summary>
        /// Per-item canteen profit for the range, drawn from canteen bill items and from the
        /// canteen items of sessions that ended in the range.
        /// </summary>
        private void DisplayProfitLossReport(List<AdvancedMatchHistoryEntry> sessionHistory, List<HeldCanteenBill> canteenHistory)
        {
            var ledgerItems = canteenHistory.SelectMany(h => h.Items ?? new List<CartItem>())
                .Concat(_services.Sessions.GetByEndTimeRange(dtpStartDate.Value.Date, dtpEndDate.Value.Date.AddDays(1).AddTicks(-1))
                    .SelectMany(s => s.CanteenItems));

            // Items are grouped by name, and each group's purchase price is taken from its first
            // item's OriginalItem. For example, quantities 2 and 1 sold at 50 with a purchase
            // price of 30 give quantity 3, revenue 150, cost 90 and profit 60.
            var itemProfitData = ledgerItems
                .Where(item => item?.OriginalItem != null)
                .GroupBy(item => item.Name)
                .Select(group =>
                {
                    var purchasePrice = group.First().OriginalItem.PurchasePrice;
                    var quantitySold = group.Sum(i => i.Quantity);
                    var totalRevenue = group.Sum(i => i.Price * i.Quantity);
                    var costOfGoods = quantitySold * purchasePrice;
                    var profit = totalRevenue - costOfGoods;

                    return new
                    {
                        Item = group.Key,
                        QuantitySold = quantitySold,
                        TotalRevenue = totalRevenue,
                        CostOfGoods = costOfGoods,
                        Profit = profit
                    };
                })
                .OrderByDescending(r => r.Profit)
                .ToList();

            dgvReports.DataSource = itemProfitData;

            if (itemProfitData.Any())
            {
                if (dgvReports.Columns["TotalRevenue"] != null)
                {
                    dgvReports.Columns["TotalRevenue"]!.DefaultCellStyle.Format = "C";
                    dgvReports.Columns["TotalRevenue"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
                }
                if (dgvReports.Columns["CostOfGoods"] != null)
                {
                    dgvReports.Columns["CostOfGoods"]!.DefaultCellStyle.Format = "C";
                    dgvReports.Columns["CostOfGoods"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
                }
                if (dgvReports.Columns["Profit"] != null)
                {
                    dgvReports.Columns["Profit"]!.DefaultCellStyle.Format = "C";
                    dgvReports.Columns["Profit"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
                }
            }
        }
        
        /// <summary>
        /// Shows cashbook entries for the selected expense category, then overwrites part of the
        /// summary panel with expense figures.
        /// </summary>
        private void DisplayExpenseReport(DateTime startDate, DateTime endDate)
        {
            var selectedCategory = cmbExpenseCategory.SelectedItem?.ToString() ?? "All Categories";

            // Category grouping, name normalisation and ordering live in a
            // shared helper so the dropdown and the grid agree.
            var filteredExpenses = ExpenseReportFilter.FilterExpenses(
                _services.Cashbook.GetByDateRange(startDate, endDate), startDate, endDate, selectedCategory);

            // Entries with the BankOut flow type are shown as "Bank"; every other entry is shown
            // as "Cash". A null description becomes empty text.
            var expensesToDisplay = filteredExpenses
                .Select(e => new
                {
                    Date = e.Date.ToString("g"),
                    Category = ExpenseReportFilter.NormalizeCategory(e.Category),
                    Method = e.FlowType == CashFlowType.BankOut ? "Bank" : "Cash",
                    Description = e.Description ?? string.Empty,
                    Amount = e.Amount
                })
                .ToList();

            dgvReports.DataSource = expensesToDisplay;
            
            if (expensesToDisplay.Any())
            {
                if (dgvReports.Columns["Description"] != null)
                {
                    dgvReports.Columns["Description"]!.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
                if (dgvReports.Columns["Amount"] != null)
                {
                    dgvReports.Columns["Amount"]!.DefaultCellStyle.Format = "C";
                    dgvReports.Columns["Amount"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
                }
            }
            
            var totalExpenses = filteredExpenses.Sum(e => e.Amount);
            // Reuses the Total Sales label for the expense total and the frames label for the
            // number of entries. The cash, bank, credit, discount and net figures keep the values
            // UpdateSummaryLabels just set.
            lblTotalSales.Text = $"{_clubConfig.CurrencySymbol} {totalExpenses:0.00}";
            lblCanteenRevenue.Text = "N/A"; // Not applicable for expense report
            lblProfit.Text = "N/A"; // Not directly applicable
            lblStock.Text = "N/A"; // Not applicable for expense report
            lblMatchHistoryCount.Text = $"{filteredExpenses.Count}"; // Count of expenses
        }

        /// <summary>
        /// Closed-day summaries in the range, with a limit of 90 records passed to the history
        /// service.
        /// </summary>
        private void DisplayEndOfDayHistory(DateTime startDate, DateTime endDate)
        {
            var records = _services.History
                .GetEndOfDayHistory(startDate, endDate, limit: 90)
                .Select(r => new
                {
                    DayStart        = r.DayStartTime.ToString("g"),
                    DayEnd          = r.DayEndTime.ToString("g"),
                    ClosedBy        = string.IsNullOrWhiteSpace(r.ClosedByUsername)
                                        ? "—" : r.ClosedByUsername,
                    ClosedAt        = r.ClosedAt.ToString("g"),
                    GameSales       = r.TotalFramesSales + r.TotalTimeBasedSales,
                    FrameSales      = r.TotalFramesSales,
                    TimeSales       = r.TotalTimeBasedSales,
                    CanteenSales    = r.TotalCanteenSales,
                    TotalSales      = r.TotalSales,
                    Discount        = r.TotalDiscount,
                    CashIn          = r.TotalCashIn,
                    CashOut         = r.TotalCashOut,
                    CashInHand      = r.CashInHand,
                    BankIn          = r.TotalBankIn,
                    BankOut         = r.TotalBankOut,
                    BankBalance     = r.BankBalance,
                    CreditIssued    = r.TotalCreditIssued,
                    PaymentsReceived= r.TotalPaymentsReceived,
                    WriteOffs       = r.TotalWaiveOffs,
                    ExtraCharges    = r.TotalExtraCharges,
                })
                .ToList();

            dgvReports.DataSource = records;

            // Returning when there are no records skips both money formatting and header renaming.
            if (!records.Any()) return;

            var moneyColumns = new[]
            {
                "GameSales", "FrameSales", "TimeSales", "CanteenSales", "TotalSales",
                "Discount", "CashIn", "CashOut", "CashInHand", "BankIn", "BankOut",
                "BankBalance", "CreditIssued", "PaymentsReceived", "WriteOffs", "ExtraCharges"
            };
            foreach (var col in moneyColumns)
            {
                if (dgvReports.Columns[col] != null)
                {
                    dgvReports.Columns[col]!.DefaultCellStyle.Format = "C";
                    dgvReports.Columns[col]!.DefaultCellStyle.FormatProvider = _currencyCulture;
                }
            }

            // Header styling — make the wide columns readable
            SetHeader("DayStart", "Day Start");
            SetHeader("DayEnd", "Day End");
            SetHeader("ClosedBy", "Closed By");
            SetHeader("ClosedAt", "Closed At");
            SetHeader("GameSales", "Game Sales");
            SetHeader("FrameSales", "Frame Sales");
            SetHeader("TimeSales", "Time Sales");
            SetHeader("CanteenSales", "Canteen Sales");
            SetHeader("TotalSales", "Total Sales");
            SetHeader("CashIn", "Cash In");
            SetHeader("CashOut", "Cash Out");
            SetHeader("CashInHand", "Cash In Hand");
            SetHeader("BankIn", "Bank In");
            SetHeader("BankOut", "Bank Out");
            SetHeader("BankBalance", "Bank Balance");
            SetHeader("CreditIssued", "Credit Issued");
            SetHeader("PaymentsReceived", "Payments Received");
            SetHeader("WriteOffs", "Write-Offs");
            SetHeader("ExtraCharges", "Extra Charges");
        }

        /// <summary>
        /// Reservation rows for the range and selected sub-category. The current time is passed to
        /// the builder along with the dates.
        /// </summary>
        private void DisplayReservationsReport(DateTime startDate, DateTime endDate)
        {
            // Belt and suspenders: the report is not offered while the module is off,
            // but never render reservation rows that the operator has switched out.
            var clubConfig = _services.Configuration.GetClubConfiguration();
            // Reads the configuration again at render time. If the module is off, it binds an
            // empty list of the row type and stops.
            if (!clubConfig.ReservationsModuleEnabled)
            {
                dgvReports.DataSource = new List<ReservationReportBuilder.ReservationReportRow>();
                return;
            }

            var selectedCategory = cmbExpenseCategory.SelectedItem?.ToString() ?? "All";
            var rows = ReservationReportBuilder.Build(
                _services.Reservations.GetAll(),
                selectedCategory, startDate, endDate, DateTime.Now);

            dgvReports.DataSource = rows;
            FormatMoneyColumns("Price");
            SetHeader("Date", "Reservation Date");
            SetHeader("Basis", "Charge Basis");
        }

        /// <summary>
        /// Renames a generated column's header. Names the current data did not produce are ignored.
        /// </summary>
        private void SetHeader(string column, string headerText)
        {
            if (dgvReports.Columns[column] != null)
                dgvReports.Columns[column].HeaderText = headerText;
        }

        /// <summary>
        /// Any sub-category change regenerates the report immediately. The Populate methods detach
        /// this handler while they rebuild the list, so rebuilding alone does not trigger it.
        /// </summary>
        private void CmbExpenseCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            GenerateReport();
        }

        /// <summary>
        /// Rebuilds the expense sub-categories from the cashbook entries in the current range, so
        /// the available options follow the dates. The previous choice is kept when it is still
        /// offered; otherwise the first option is selected.
        /// </summary>
        private void PopulateExpenseCategories()
        {
            var startDate = dtpStartDate.Value.Date;
            var endDate = dtpEndDate.Value.Date.AddDays(1).AddTicks(-1);
            // Capture the selected category string BEFORE clearing the dropdown
            // so we can restore it after rebuilding the list.
            var previousSelection = cmbExpenseCategory.SelectedItem?.ToString();

            var categories = ExpenseReportFilter.GetCategoryOptions(
                _services.Cashbook.GetByDateRange(startDate, endDate), startDate, endDate);

            // Restore the operator's previous choice instead of snapping to "All Categories".
            cmbExpenseCategory.SelectedIndexChanged -= CmbExpenseCategory_SelectedIndexChanged;
            cmbExpenseCategory.Items.Clear();
            cmbExpenseCategory.Items.AddRange(categories.Cast<object>().ToArray());
            int restoreIndex = 0;
            if (!string.IsNullOrEmpty(previousSelection))
            {
                var idx = categories.IndexOf(previousSelection);
                // If a value carried over from another report type is not in the new list, the
                // first entry is selected. For example, "Peak Hours" is not an expense category,
                // so switching to the Expense Report selects index 0.
                if (idx >= 0) restoreIndex = idx;
            }
            cmbExpenseCategory.SelectedIndex = restoreIndex;
            cmbExpenseCategory.SelectedIndexChanged += CmbExpenseCategory_SelectedIndexChanged;
        }

        /// <summary>
        /// Same rebuild pattern as for expenses, but over TableReportBuilder's fixed option array.
        /// </summary>
        private void PopulateTableReportCategories()
        {
            var previousSelection = cmbExpenseCategory.SelectedItem?.ToString();

            cmbExpenseCategory.SelectedIndexChanged -= CmbExpenseCategory_SelectedIndexChanged;
            cmbExpenseCategory.Items.Clear();
            cmbExpenseCategory.Items.AddRange(TableReportBuilder.CategoryOptions.Cast<object>().ToArray());
            int restoreIndex = 0;
            if (!string.IsNullOrEmpty(previousSelection))
            {
                var idx = Array.IndexOf(TableReportBuilder.CategoryOptions, previousSelection);
                if (idx >= 0) restoreIndex = idx;
            }
            cmbExpenseCategory.SelectedIndex = restoreIndex;
            cmbExpenseCategory.SelectedIndexChanged += CmbExpenseCategory_SelectedIndexChanged;
        }

        /// <summary>
        /// Same rebuild pattern, over ReservationReportBuilder's fixed option array.
        /// </summary>
        private void PopulateReservationReportCategories()
        {
            var previousSelection = cmbExpenseCategory.SelectedItem?.ToString();

            cmbExpenseCategory.SelectedIndexChanged -= CmbExpenseCategory_SelectedIndexChanged;
            cmbExpenseCategory.Items.Clear();
            cmbExpenseCategory.Items.AddRange(ReservationReportBuilder.CategoryOptions.Cast<object>().ToArray());
            int restoreIndex = 0;
            if (!string.IsNullOrEmpty(previousSelection))
            {
                var idx = Array.IndexOf(ReservationReportBuilder.CategoryOptions, previousSelection);
                if (idx >= 0) restoreIndex = idx;
            }
            cmbExpenseCategory.SelectedIndex = restoreIndex;
            cmbExpenseCategory.SelectedIndexChanged += CmbExpenseCategory_SelectedIndexChanged;
        }

        /// <summary>
        /// Shows or hides the player search and the sub-category combo to suit the chosen report.
        /// It does not regenerate the report; the operator presses Generate.
        /// </summary>
        private void CmbReportCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            var isPlayerHistory = cmbReportCategory.SelectedItem?.ToString() == "Player History";
            pnlPlayerSearch.Visible = isPlayerHistory;

            var isExpenseReport = cmbReportCategory.SelectedItem?.ToString() == "Expense Report";
            var isTableReport = cmbReportCategory.SelectedItem?.ToString() == "Table Report";
            var isReservations = cmbReportCategory.SelectedItem?.ToString() == "Reservations";
            if (isExpenseReport)
            {
                PopulateExpenseCategories();
            }
            else if (isTableReport)
            {
                PopulateTableReportCategories();
            }
            else if (isReservations)
            {
                PopulateReservationReportCategories();
            }
            // Only the Expense, Table and Reservations reports use the shared combo.
            cmbExpenseCategory.Visible = isExpenseReport || isTableReport || isReservations;

            if (isPlayerHistory)
            {
                txtPlayerName.Focus();
            }
            else
            {
                // Leaving the Player History report clears any typed name.
                txtPlayerName.Clear();
            }
        }

        /// <summary>
        /// Rebuilds the date-dependent option lists before generating, because the dates may have
        /// changed since they were built. Table options are fixed and are not rebuilt here.
        /// </summary>
        private void BtnGenerateReport_Click(object sender, EventArgs e)
        {
            if (cmbReportCategory.SelectedItem?.ToString() == "Expense Report") PopulateExpenseCategories();
            else if (cmbReportCategory.SelectedItem?.ToString() == "Reservations") PopulateReservationReportCategories();
            GenerateReport();
        }

        /// <summary>
        /// Writes the currently displayed report grid out as a CSV file the club
        /// can open in Excel. Exports exactly what is on screen — the selected
        /// report category, sub-category and date range — so
        /// the operator just picks a filter and presses Export.
        /// </summary>
        private void BtnExportCsv_Click(object sender, EventArgs e)
        {
            // Export needs a bound grid with at least one row.
            if (dgvReports.DataSource == null || dgvReports.Rows.Count == 0)
            {
                MessageBox.Show("Generate a report first, then export it.", "Nothing to Export",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var reportName = cmbReportCategory.SelectedItem?.ToString() ?? "Report";
            // The visible sub-category is added to the report name used for the suggested file
            // name.
            if (cmbExpenseCategory.Visible && cmbExpenseCategory.SelectedItem != null)
                reportName += $" {cmbExpenseCategory.SelectedItem}";

            using var dialog = new SaveFileDialog
            {
                Filter = "CSV files (*.csv)|*.csv",
                FileName = GridCsvExporter.SuggestFileName(reportName, dtpStartDate.Value, dtpEndDate.Value),
                InitialDirectory = ExportPathHelper.GetDefaultExportDirectory(_services.Configuration)
            };

            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                var csv = ReportCsv();
                // UTF8Encoding(true) writes a byte-order mark so spreadsheet programs such as
                // Excel recognise the file as UTF-8.
                File.WriteAllText(dialog.FileName, csv, new UTF8Encoding(true));
                MessageBox.Show($"Report exported to:\n{dialog.FileName}", "Export Complete",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Any failure while building or writing the file is reported in a message box
                // instead of propagating.
                MessageBox.Show($"Could not write the CSV file: {ex.Message}", "Export Failed",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The shown report as CSV text, as the export writes it.
        /// </summary>
        internal string ReportCsv()
        {
            // Export the columns in the order/visibility the operator sees on screen.
            var visibleColumns = dgvReports.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible)
                .OrderBy(c => c.DisplayIndex)
                .ToList();

            // A column with a blank header falls back to its column name.
            var headers = visibleColumns
                .Select(c => string.IsNullOrWhiteSpace(c.HeaderText) ? c.Name : c.HeaderText)
                .ToList();

            // The grid's blank new-row placeholder is excluded from the output.
            var rows = dgvReports.Rows.Cast<DataGridViewRow>()
                .Where(r => !r.IsNewRow)
                .Select(r => (IReadOnlyList<object?>)visibleColumns
                    .Select(c => r.Cells[c.Index].Value)
                    .ToList())
                .ToList();

            return GridCsvExporter.ToCsv(headers, rows);
        }

        /// <summary>
        /// Pressing Enter in the name box runs the same path as clicking Generate. SuppressKeyPress
        /// stops the Enter key from being passed on to the text box.
        /// </summary>
        private void txtPlayerName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnGenerateReport.PerformClick();
                e.SuppressKeyPress = true;
            }
        }

        private void dgvReports_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Enter on the category combo also triggers Generate, and the keypress is suppressed so it
        /// goes no further.
        /// </summary>
        private void cmbReportCategory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnGenerateReport.PerformClick();
                e.SuppressKeyPress = true;
            }
        }
    }
}
