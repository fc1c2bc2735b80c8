/*
 * Draws the club's receipts and reports on a printer with System.Drawing, and also builds a CSV
 * text of outstanding credits. Each public Print method packs its arguments into an anonymous
 * object in the static _dataObject field, stores the configuration in _config, and passes a page
 * handler to ExecutePrint, which raises that handler through PrintDocument.Print. The handler
 * reads the fields back through dynamic and draws from top to bottom. It passes a running yPos
 * through shared helpers for the header, separator lines, aligned amount rows, tables, payment
 * details and footer. Because the handoff goes through static fields, each print depends on its
 * own Print call setting both fields just before it runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Data; 
using Snooker_Manager_POS.Models;
using Snooker_Manager_POS.ViewModels;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Every member is static, so the configured services, the most recent print data and the most
    /// recent configuration stay in place for the life of the process.
    /// </summary>
    public static class PrintingLogic
    {
        // --- Services wired once at startup. Print errors are routed through
        // the notification abstraction and the logger. ---
        private static INotificationService _notifier = new NoopNotifier();
        /// <summary>
        /// Until Configure replaces them, print errors go to these defaults, and NoopNotifier drops
        /// every message.
        /// </summary>
        private static ILogger _logger = NullLogger.Instance;

        /// <summary>
        /// Configure is meant to run before printing. A later call replaces both services for every
        /// print that follows.
        /// </summary>
        public static void Configure(INotificationService notifier, ILogger logger)
        {
            // A null notifier throws before anything changes. A null logger throws only after the
            // notifier has already been replaced.
            _notifier = notifier ?? throw new ArgumentNullException(nameof(notifier));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private sealed class NoopNotifier : INotificationService
        {
            /// <summary>
            /// This discards every message, so before Configure runs, print errors reach only the
            /// logger.
            /// </summary>
            public void ShowMessage(string message, string title, NotificationType type) { }
        }

        // --- STATE ---
        // We keep these as class-level variables for the private methods, 
        // but we will set them right before calling .Print()
        private static ClubConfiguration _config;
        /// <summary>
        /// This holds an anonymous-typed object whose property names the matching page handler
        /// reads through dynamic. The names packed by a Print method must match the names its
        /// handler reads. Otherwise the lookup fails at run time, inside Print, and is reported as
        /// a print error.
        /// </summary>
        private static object _dataObject;

        // --- CONFIGURATION FOR THERMAL WRAPPING ---
        private const int MaxChars = 40; // Adjust this if your printer font is smaller/larger
        /// <summary>
        /// This is used only when wrapping the club name, which is drawn in the 12-point header
        /// font. Separator lines, AlignText padding and the other header blocks use MaxChars (40).
        /// </summary>
        private const int MaxTitleChars = 30; // For headers/footers

        // =========================================================
        // PRINT EXECUTION
        // =========================================================

        private static void ExecutePrint(PrintPageEventHandler printPageHandler)
        {
            // A null configuration does not stop printing. Only an IsPrintingEnabled of false
            // skips it, and in that case nothing is logged or shown.
            if (_config != null && !_config.IsPrintingEnabled) return;

            try
            {
                PrintDocument pd = new PrintDocument();
                // Without a configured printer name, PrintDocument keeps its own default printer.
                if (_config != null && !string.IsNullOrEmpty(_config.DefaultPrinterName))
                {
                    pd.PrinterSettings.PrinterName = _config.DefaultPrinterName;
                }
                // The handler is attached only to this new document, so handlers from earlier
                // prints are never raised again.
                pd.PrintPage += printPageHandler;
                // Print raises the PrintPage handler before it returns, so exceptions from drawing
                // come out here and reach the catch below. No handler sets HasMorePages, so each
                // document is a single page.
                pd.Print();
            }
            catch (Exception ex)
            {
                // This catches printer setup failures and page-handler failures alike, such as a
                // bad printer name or a failed dynamic lookup. It reports them without rethrowing,
                // so callers never receive a print exception.
                _logger.LogError("Print failed.", ex);
                // The exception message is appended to the user-facing text after a line break.
                _notifier.ShowMessage("Could not print receipt. Please check printer settings.\nError: " + ex.Message, "Print Error", NotificationType.Error);
            }
        }

        // =========================================================
        // GROUP CHECKOUT PRINT
        // =========================================================

        public static void PrintGroupCheckoutReceipt(List<(PlayerSession Session, PlayerBill Bill)> allBills, decimal grandTotal, ClubConfiguration config, string paymentMethod = "Cash")
        {
            // Anonymously pack the data for the print page
            _dataObject = new
            {
                AllBills = allBills,
                GrandTotal = grandTotal,
                PaymentMethod = paymentMethod
            };
            // Both fields must be set before ExecutePrint runs, because it reads _config for the
            // enabled flag and the printer name, and the handler reads both fields.
            _config = config;
            ExecutePrint(Pd_GroupCheckout_PrintPage);
        }

        /// <summary>
        /// This lays out the group receipt: header, a title and table line, a block for each
        /// player, the grand total, the payment method and the footer.
        /// </summary>
        private static void Pd_GroupCheckout_PrintPage(object? sender, PrintPageEventArgs e)
        {
            // If any input is missing, the handler returns without drawing anything, so the
            // printed page stays blank.
            if (e.Graphics == null || _dataObject == null || _config == null) return;

            // Dynamic access is needed because the anonymous type cannot be named here. The
            // explicit casts below turn the values back into static types.
            dynamic data = _dataObject;

            // Explicit casts from dynamic to use them in the body
            List<(PlayerSession Session, PlayerBill Bill)> allBills = (List<(PlayerSession Session, PlayerBill Bill)>)data.AllBills;
            decimal grandTotal = (decimal)data.GrandTotal;

            Graphics g = e.Graphics;
            float yPos = 10;
            float xPos = 5;

            using (Font headerFont = new Font("Consolas", 12, FontStyle.Bold))
            using (Font smallFont = new Font("Consolas", 9, FontStyle.Bold))
            using (Font regularFont = new Font("Consolas", 9))
            {
                // DrawHeader moves yPos down by the real height of every wrapped line, so the body
                // starts below however many lines the club details take.
                DrawHeader(g, ref yPos, xPos, headerFont, smallFont);

                DrawLine(g, ref yPos, xPos, regularFont);
                g.DrawString("Group Checkout Receipt", smallFont, Brushes.Black, xPos, yPos);
                yPos += 15;
                // The first pair's table name is used for the whole receipt. An empty allBills
                // list makes First throw, and ExecutePrint catches that and reports it as a print
                // error.
                g.DrawString("Table: " + allBills.First().Session.TableName, regularFont, Brushes.Black, xPos, yPos);
                yPos += 15;

                // Each player gets a separator, a name line and a total line, and yPos moves down
                // 12 units after each text line.
                foreach (var (session, bill) in allBills)
                {
                    DrawLine(g, ref yPos, xPos, regularFont);
                    g.DrawString("Player: " + session.PlayerName, regularFont, Brushes.Black, xPos, yPos);
                    yPos += 12;
                    // AlignText pads to 40 characters, which puts the amount at the right edge in
                    // the monospaced font. For example, "Bill Total:" (11 characters) and
                    // "Rs250.00" (8 characters) get 21 spaces between them.
                    g.DrawString(AlignText("Bill Total:", $"{_config.CurrencySymbol}{bill.TotalBill:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                    yPos += 12;
                }

                DrawLine(g, ref yPos, xPos, regularFont);
                // The grandTotal argument is printed as passed; it is not recomputed from the
                // bills listed above.
                g.DrawString(AlignText("GRAND TOTAL:", $"{_config.CurrencySymbol}{grandTotal:0.00}"), smallFont, Brushes.Black, xPos, yPos);

                yPos += 25;

                // PaymentMethod is read through dynamic without a cast, so the interpolation binds
                // at run time. It is the string passed to PrintGroupCheckoutReceipt, "Cash" by
                // default.
                g.DrawString($"Payment Method: {data.PaymentMethod}", regularFont, Brushes.Black, xPos, yPos);
                yPos += 15;

                DrawFooter(g, ref yPos, xPos, smallFont, regularFont);
            }
        }

        // =========================================================
        // END OF DAY REPORT PRINT
        // =========================================================

        public static void PrintEndOfDayReport(
            DateTime startTime,
            DateTime endTime,
            decimal totalFramesSales,
            decimal totalCanteenSales,
            decimal totalDiscount,
            decimal totalBankIn,
            decimal totalBankOut,
            decimal totalCashIn,
            decimal totalCashOut,
            decimal cashInHand,
            ClubConfiguration config,
            decimal totalCreditIssued = 0m,
            decimal totalPaymentsReceived = 0m,
            decimal totalWaiveOffs = 0m)
        {
            // Pack data into anonymous object
            _dataObject = new
            {
                StartTime = startTime,
                EndTime = endTime,
                TotalFramesSales = totalFramesSales,
                TotalCanteenSales = totalCanteenSales,
                TotalDiscount = totalDiscount,
                TotalBankIn = totalBankIn,
                TotalBankOut = totalBankOut,
                TotalCashIn = totalCashIn,
                TotalCashOut = totalCashOut,
                CashInHand = cashInHand,
                TotalCreditIssued = totalCreditIssued,
                TotalPaymentsReceived = totalPaymentsReceived,
                TotalWaiveOffs = totalWaiveOffs
            };
            // The three credit totals default to zero, so callers without credit data can leave
            // them out. They are printed only when the configuration is Pro.
            _config = config;
            ExecutePrint(Pd_EndOfDay_PrintPage);
        }

        /// <summary>
        /// This lays out the day report: the time range, the sales figures, the cash and bank
        /// movements, an optional credit block, and the footer.
        /// </summary>
        private static void Pd_EndOfDay_PrintPage(object? sender, PrintPageEventArgs e)
        {
            if (e.Graphics == null || _dataObject == null || _config == null) return;

            dynamic data = _dataObject;
            Graphics g = e.Graphics;

            float yPos = 10;
            float xPos = 5;

            using (Font headerFont = new Font("Consolas", 12, FontStyle.Bold))
            using (Font smallFont = new Font("Consolas", 9, FontStyle.Bold))
            using (Font regularFont = new Font("Consolas", 9))
            {
                DrawHeader(g, ref yPos, xPos, headerFont, smallFont);

                DrawLine(g, ref yPos, xPos, regularFont);
                g.DrawString("End of Day Report", smallFont, Brushes.Black, xPos, yPos);
                yPos += 15;

                // Time Range
                g.DrawString($"Start Time: {data.StartTime:g}", regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                // Both time lines use the "g" format, the current culture's short date plus short
                // time, so their layout follows the machine's regional settings.
                g.DrawString($"End Time: {data.EndTime:g}", regularFont, Brushes.Black, xPos, yPos);
                yPos += 15;

                // Each dynamic value is cast to decimal inside its interpolation, so the 0.00
                // format applies to a known type. Every figure in these sections is printed as
                // passed, and nothing is summed here.
                DrawLine(g, ref yPos, xPos, regularFont);

                // --- SALES SECTION ---
                g.DrawString(AlignText("Total Frames Sales:", $"{_config.CurrencySymbol}{(decimal)data.TotalFramesSales:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                g.DrawString(AlignText("Total Canteen Sales:", $"{_config.CurrencySymbol}{(decimal)data.TotalCanteenSales:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                g.DrawString(AlignText("Total Discount:", $"{_config.CurrencySymbol}{(decimal)data.TotalDiscount:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                yPos += 15;

                DrawLine(g, ref yPos, xPos, regularFont);

                // --- TRANSACTION SECTION ---
                g.DrawString(AlignText("Total Cash In:", $"{_config.CurrencySymbol}{(decimal)data.TotalCashIn:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                g.DrawString(AlignText("Total Bank In:", $"{_config.CurrencySymbol}{(decimal)data.TotalBankIn:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                g.DrawString(AlignText("Total Cash Out:", $"{_config.CurrencySymbol}{(decimal)data.TotalCashOut:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                g.DrawString(AlignText("Total Bank Out:", $"{_config.CurrencySymbol}{(decimal)data.TotalBankOut:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                // Cash in Hand is drawn in the bold font. Its value is the cashInHand argument and
                // is not derived from the cash and bank lines above.
                g.DrawString(AlignText("Cash in Hand:", $"{_config.CurrencySymbol}{(decimal)data.CashInHand:0.00}"), smallFont, Brushes.Black, xPos, yPos);
                yPos += 15;

                // --- CREDIT ACCOUNT SECTION (Pro) ---
                // Shown as a separate block from the cash and bank movements.
                if (_config.IsPro)
                {
                    // Without IsPro, the three credit totals are packed but never drawn.
                    DrawLine(g, ref yPos, xPos, regularFont);
                    g.DrawString("Credit Account Movement", smallFont, Brushes.Black, xPos, yPos);
                    yPos += 12;
                    g.DrawString(AlignText("Credit Issued:", $"{_config.CurrencySymbol}{(decimal)data.TotalCreditIssued:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                    yPos += 12;
                    g.DrawString(AlignText("Payments Received:", $"{_config.CurrencySymbol}{(decimal)data.TotalPaymentsReceived:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                    yPos += 12;
                    g.DrawString(AlignText("Write-Offs:", $"{_config.CurrencySymbol}{(decimal)data.TotalWaiveOffs:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                    yPos += 15;
                }

                // The footer starts wherever the last section left yPos, so the report length
                // follows the Pro block.
                DrawFooter(g, ref yPos, xPos, smallFont, regularFont);
            }
        }

        // =========================================================
        // CREDIT TRANSACTIONS PRINT
        // =========================================================
        public static void PrintCreditTransactions(Member member, List<Transaction> transactions, ClubConfiguration config)
        {
            // The member and the transaction list are passed as given, and the handler reads them
            // back with casts.
            _dataObject = new
            {
                Member = member,
                Transactions = transactions
            };
            _config = config;
            ExecutePrint(Pd_CreditTransactions_PrintPage);
        }

        /// <summary>
        /// This lays out a member statement: member details, two lines for each transaction, then
        /// totals by type.
        /// </summary>
        private static void Pd_CreditTransactions_PrintPage(object? sender, PrintPageEventArgs e)
        {
            if (e.Graphics == null || _dataObject == null || _config == null) return;

            dynamic data = _dataObject;
            Member member = (Member)data.Member;
            List<Transaction> transactions = (List<Transaction>)data.Transactions;

            Graphics g = e.Graphics;
            float yPos = 10;
            float xPos = 5;

            using (Font headerFont = new Font("Consolas", 12, FontStyle.Bold))
            using (Font smallFont = new Font("Consolas", 9, FontStyle.Bold))
            using (Font regularFont = new Font("Consolas", 9))
            {
                DrawHeader(g, ref yPos, xPos, headerFont, smallFont);

                DrawLine(g, ref yPos, xPos, regularFont);
                g.DrawString("Credit Account — Today", smallFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                g.DrawString($"Member: {member.Name}", regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                // The balance shown is the member's stored Balance, not a figure worked out from
                // the transactions listed below.
                g.DrawString($"Balance: {_config.CurrencySymbol}{member.Balance:0.00}", regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                // Scoped to today only — end-of-day statement.
                g.DrawString($"Date: {DateTime.Today:dd/MM/yyyy}", regularFont, Brushes.Black, xPos, yPos);
                yPos += 15;

                DrawLine(g, ref yPos, xPos, regularFont);

                // These running totals are built while the lines are drawn and feed the three
                // summary lines after the loop.
                decimal creditsToday = 0m, paymentsToday = 0m, waiveOffsToday = 0m;
                // Transactions print in the order given and are not filtered by date here, so the
                // scope of "today" depends on the list the caller passes.
                foreach (var t in transactions)
                {
                    // Credit, WaiveOff and Bank get their own labels. Every other type, Payment
                    // included, prints as PAYMENT.
                    string typeText = t.Type switch
                    {
                        TransactionType.Credit  => "CREDIT",
                        TransactionType.WaiveOff => "WRITE-OFF",
                        TransactionType.Bank    => "BANK",
                        _ => "PAYMENT"
                    };

                    // Use description if available, otherwise the type text
                    string desc = string.IsNullOrWhiteSpace(t.Description) ? typeText : t.Description;

                    // The ",-9" alignment pads the label on the right to 9 characters, the length
                    // of WRITE-OFF, so amounts line up. For example, BANK gets five trailing
                    // spaces.
                    g.DrawString($"{t.Date:HH:mm}  {typeText,-9} {_config.CurrencySymbol}{t.Amount:0.00}", regularFont, Brushes.Black, xPos, yPos);
                    yPos += 11;
                    // This is the second line of each entry, indented two spaces. When Description
                    // is blank it repeats the type label.
                    g.DrawString("  " + desc, regularFont, Brushes.Black, xPos, yPos);
                    yPos += 12;

                    // Only Credit, WaiveOff and Payment are summed. Bank entries and any other
                    // type are listed above but counted in none of the three totals.
                    if (t.Type == TransactionType.Credit)
                        creditsToday += t.Amount;
                    else if (t.Type == TransactionType.WaiveOff)
                        waiveOffsToday += t.Amount;
                    else if (t.Type == TransactionType.Payment)
                        paymentsToday += t.Amount;
                }

                DrawLine(g, ref yPos, xPos, regularFont);
                g.DrawString(AlignText("Credits Today:", $"{_config.CurrencySymbol}{creditsToday:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                g.DrawString(AlignText("Payments Today:", $"{_config.CurrencySymbol}{paymentsToday:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                g.DrawString(AlignText("Write-Offs Today:", $"{_config.CurrencySymbol}{waiveOffsToday:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                // A wider gap is left before the footer.
                yPos += 20;

                DrawFooter(g, ref yPos, xPos, smallFont, regularFont);
            }
        }

        // =========================================================
        // ALL CREDITS REPORT PRINT
        // =========================================================
        public static void PrintAllCreditsReport(List<PlayerCreditViewModel> credits, ClubConfiguration config)
        {
            _dataObject = new
            {
                Credits = credits
            };
            _config = config;
            ExecutePrint(Pd_AllCredits_PrintPage);
        }

        /// <summary>
        /// This lays out the outstanding-credits list: a count, one aligned line for each entry,
        /// and the total.
        /// </summary>
        private static void Pd_AllCredits_PrintPage(object? sender, PrintPageEventArgs e)
        {
            if (e.Graphics == null || _dataObject == null || _config == null) return;

            dynamic data = _dataObject;
            List<PlayerCreditViewModel> credits = (List<PlayerCreditViewModel>)data.Credits;

            Graphics g = e.Graphics;
            float yPos = 10;
            float xPos = 5;

            using (Font headerFont = new Font("Consolas", 12, FontStyle.Bold))
            using (Font smallFont = new Font("Consolas", 9, FontStyle.Bold))
            using (Font regularFont = new Font("Consolas", 9))
            {
                DrawHeader(g, ref yPos, xPos, headerFont, smallFont);

                DrawLine(g, ref yPos, xPos, regularFont);
                g.DrawString("Outstanding Credits Report", smallFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                g.DrawString($"Date: {DateTime.Now:dd/MM/yyyy HH:mm}", regularFont, Brushes.Black, xPos, yPos);
                yPos += 12;
                // Count is taken from the list as passed, so every entry is counted and listed,
                // whatever its balance.
                g.DrawString($"Total Members: {credits.Count}", regularFont, Brushes.Black, xPos, yPos);
                yPos += 15;

                DrawLine(g, ref yPos, xPos, regularFont);

                decimal totalOutstanding = 0m;
                foreach (var credit in credits)
                {
                    // When a name and amount together exceed 40 characters, AlignText keeps only
                    // one space. The line then grows past the separator width instead of being
                    // cut.
                    string line = AlignText($"{credit.Name}", $"{_config.CurrencySymbol}{credit.Balance:0.00}");
                    g.DrawString(line, regularFont, Brushes.Black, xPos, yPos);
                    yPos += 12;
                    // The total adds every listed balance as is, so negative balances, if any are
                    // passed, reduce it.
                    totalOutstanding += credit.Balance;
                }

                DrawLine(g, ref yPos, xPos, regularFont);
                g.DrawString(AlignText("TOTAL OUTSTANDING:", $"{_config.CurrencySymbol}{totalOutstanding:0.00}"), smallFont, Brushes.Black, xPos, yPos);
                yPos += 20;

                DrawFooter(g, ref yPos, xPos, smallFont, regularFont);
            }
        }

        /// <summary>
        /// This builds the CSV in memory and returns it as a string; the caller does the writing.
        /// The layout is a header row, a row for each credit, a blank line, then three summary rows
        /// in the same two columns.
        /// </summary>
        public static string ExportCreditsToCSV(List<PlayerCreditViewModel> credits, ClubConfiguration config)
        {
            // A null CurrencySymbol falls back to "Rs" here only. The printed receipts use
            // CurrencySymbol directly.
            string currency = config.CurrencySymbol ?? "Rs";
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Player Name,Credit Balance");

            decimal total = 0m;
            // A name or an amount that holds a comma is quoted, so it stays in one CSV column.
            static string Field(string text) => text.Contains(',') ? $"\"{text}\"" : text;
            // The amount field is the currency, a space and the N2 value. For example, a player
            // named Guest with balance 1250 under a comma-grouping culture gives the row Guest,"Rs
            // 1,250.00".
            foreach (var credit in credits)
            {
                // Escape commas in names if needed
                string escapedName = Field(credit.Name);
                // N2 uses the current culture's group separator, which in many locales is a comma,
                // as in 1,250.00.
                sb.AppendLine($"{escapedName},{Field($"{currency} {credit.Balance:N2}")}");
                total += credit.Balance;
            }

            // The blank line separates the player rows from the summary rows.
            sb.AppendLine();
            sb.AppendLine($"Total Outstanding,{Field($"{currency} {total:N2}")}");
            // The generation time is read from the local clock when the export runs.
            sb.AppendLine($"Report Generated,{DateTime.Now:dd/MM/yyyy HH:mm}");
            sb.AppendLine($"Total Members,{credits.Count}");

            return sb.ToString();
        }

        // =========================================================
        // PLAYER CHECKOUT PRINT
        // =========================================================
        public static void PrintPlayerCheckoutReceipt(PlayerSession session, PlayerBill bill, ClubConfiguration config, SnookerTable table, string paymentMethod, decimal cashPaid, decimal bankPaid, decimal creditAdded)
        {
            // The three payment amounts travel with the method so that DrawPaymentInfo can show a
            // split or a remaining credit.
            _dataObject = new
            {
                Session = session,
                Bill = bill,
                Table = table,
                // Payment
                PaymentMethod = paymentMethod,
                CashPaid = cashPaid,
                BankPaid = bankPaid,
                CreditAdded = creditAdded
            };
            _config = config;
            ExecutePrint(Pd_PlayerCheckout_PrintPage);
        }

        /// <summary>
        /// This lays out a single player's receipt: session details, game charges from the segments
        /// or from the session-level fallback, canteen items, discount, the grand total, payment
        /// details and the footer.
        /// </summary>
        private static void Pd_PlayerCheckout_PrintPage(object? sender, PrintPageEventArgs e)
        {
            if (e.Graphics == null || _dataObject == null || _config == null) return;

            dynamic data = _dataObject;

            // Unpack data
            PlayerSession session = (PlayerSession)data.Session;
            PlayerBill bill = (PlayerBill)data.Bill;
            // table is read only in the fallback paths below, where it chooses between the special
            // and the normal rates.
            SnookerTable table = (SnookerTable)data.Table;

            // Calculate totals
            decimal canteenTotal = bill.CanteenCost;
            // The printed discount joins the frame and canteen discounts. For example, 50.00 off
            // frames and 20.00 off canteen prints 70.00.
            decimal totalDiscount = bill.FramesDiscount + bill.CanteenDiscount;
            // The grand total comes from the bill as given and is not rebuilt from the lines drawn
            // on this receipt.
            decimal grandTotal = bill.TotalBill;

            Graphics g = e.Graphics;
            float yPos = 10;
            float xPos = 5;

            using (Font headerFont = new Font("Consolas", 12, FontStyle.Bold))
            using (Font smallFont = new Font("Consolas", 9, FontStyle.Bold))
            using (Font regularFont = new Font("Consolas", 9))
            {
                DrawHeader(g, ref yPos, xPos, headerFont, smallFont);

                DrawLine(g, ref yPos, xPos, regularFont);
                g.DrawString("Player: " + session.PlayerName, regularFont, Brushes.Black, xPos, yPos);
                yPos += 10;
                g.DrawString("Table: " + session.TableName, regularFont, Brushes.Black, xPos, yPos);
                yPos += 11;
                g.DrawString($"Start: {session.StartTime:g}", regularFont, Brushes.Black, xPos, yPos);
                yPos += 11;
                // yPos moves down even when EndTime is null, so an open session leaves a blank
                // line where End would appear.
                if (session.EndTime.HasValue) g.DrawString($"End: {session.EndTime:g}", regularFont, Brushes.Black, xPos, yPos);
                yPos += 14;

                DrawLine(g, ref yPos, xPos, regularFont);

                // When the bill has segment bills, each segment is drawn from its own data and the
                // session-level fallback is skipped. The bare else after this block ties that
                // fallback to this if.
                if (bill.SegmentBills.Count > 0)
                {
                    // This decides the header style. When every segment is per-minute, segments
                    // are numbered as sessions; otherwise each header names its game category and
                    // table.
                    bool allPerMinute = bill.SegmentBills.All(s => s.BillingMode == TableBillingMode.PerMinute);
                    decimal totalGameCost = 0;
                    int segNum = 0;
                    foreach (var seg in bill.SegmentBills)
                    {
                        segNum++;
                        // For example, a per-frame snooker segment on table T2 prints "--- Snooker
                        // (T2) ---". Any category other than Billiards is labelled Snooker.
                        string segHeader = allPerMinute ? $"--- Session {segNum} ---" : $"--- {(seg.GameCategory == TableGameCategory.Billiards ? "Billiards" : "Snooker")} ({seg.TableName}) ---";
                        g.DrawString(segHeader, smallFont, Brushes.Black, xPos, yPos);
                        yPos += 12;
                        // The 0 format rounds TotalMinutes, so 45.6 minutes prints as "46 min".
                        g.DrawString($"Time Played: {seg.Duration.TotalMinutes:0} min", regularFont, Brushes.Black, xPos, yPos);
                        yPos += 10;

                        // Per-minute segments show only the time cost. Billiards segments that are
                        // not per-minute show the game count and cost. All other segments are
                        // treated as snooker frames.
                        if (seg.BillingMode == TableBillingMode.PerMinute)
                        {
                            g.DrawString(AlignText("Time Cost:", $"{_config.CurrencySymbol}{seg.TimeCost:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                            yPos += 10;
                        }
                        else if (seg.GameCategory == TableGameCategory.Billiards)
                        {
                            // A segment's BilliardGameType may be null, and the label then falls
                            // back to "Billiards".
                            string gameType = seg.BilliardGameType?.ToString() ?? "Billiards";
                            g.DrawString($"Games ({gameType}): {seg.BilliardGamesPlayed}", regularFont, Brushes.Black, xPos, yPos);
                            yPos += 10;
                            g.DrawString(AlignText("Games Cost:", $"{_config.CurrencySymbol}{seg.BilliardGamesCost:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                            yPos += 10;
                        }
                        else
                        {
                            // Only frame sizes with at least one lost frame get a line. Frames
                            // Cost always prints, even when every count is zero.
                            if (seg.FramesLost6Red > 0) { g.DrawString($"6-Red Frames: {seg.FramesLost6Red}", regularFont, Brushes.Black, xPos, yPos); yPos += 10; }
                            if (seg.FramesLost10Red > 0) { g.DrawString($"10-Red Frames: {seg.FramesLost10Red}", regularFont, Brushes.Black, xPos, yPos); yPos += 10; }
                            if (seg.FramesLost15Red > 0) { g.DrawString($"15-Red Frames: {seg.FramesLost15Red}", regularFont, Brushes.Black, xPos, yPos); yPos += 10; }
                            g.DrawString(AlignText("Frames Cost:", $"{_config.CurrencySymbol}{seg.FramesCost:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                            yPos += 10;
                        }

                        g.DrawString(AlignText("Segment Total:", $"{_config.CurrencySymbol}{seg.TotalSegmentCost:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                        yPos += 12;
                        // totalGameCost is the sum of the segment totals printed above, so the two
                        // always agree.
                        totalGameCost += seg.TotalSegmentCost;
                    }

                    DrawLine(g, ref yPos, xPos, regularFont);
                    if (allPerMinute)
                    {
                        double totalMins = bill.SegmentBills.Sum(s => s.Duration.TotalMinutes);
                        // For example, segments of 30.2 and 15.4 minutes print "Total Time: 46 min
                        // (2 sessions)". A single segment prints "session".
                        g.DrawString($"Total Time: {totalMins:0} min ({segNum} session{(segNum > 1 ? "s" : "")})", regularFont, Brushes.Black, xPos, yPos);
                        yPos += 11;
                    }
                    g.DrawString(AlignText("Total Game Cost:", $"{_config.CurrencySymbol}{totalGameCost:0.00}"), smallFont, Brushes.Black, xPos, yPos);
                    yPos += 15;
                }
                else

                if (session.BillingMode == TableBillingMode.PerMinute)
                {
                    // This is now a fallback path for older session data.
                    bool isBilliardsPerMinute = session.BilliardGameType.HasValue;
                    // The rate comes from four config values chosen by two tests: a set
                    // BilliardGameType means billiards, and IsSpecial selects the special-table
                    // rate. The rate is shown for reference only; Time Cost comes from the bill.
                    decimal perMinuteRate = isBilliardsPerMinute
                        ? (table.IsSpecial ? _config.SpecialBilliardPerMinuteRate : _config.BilliardPerMinuteRate)
                        : (table.IsSpecial ? _config.SpecialTablePerMinuteRate : _config.PerMinuteRate);

                    g.DrawString($"Time Played: {session.Duration.TotalMinutes:0} min", regularFont, Brushes.Black, xPos, yPos);
                    yPos += 10;
                    // With an empty right side, AlignText only adds trailing spaces after the rate
                    // text, and those do not show on paper.
                    g.DrawString(AlignText($"Rate: {_config.CurrencySymbol}{perMinuteRate:0.00}/min", ""), regularFont, Brushes.Black, xPos, yPos);
                    yPos += 10;
                    g.DrawString(AlignText("Time Cost:", $"{_config.CurrencySymbol}{bill.TimeCost:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                    yPos += 10;
                }
                else // Per Frame / Per Game
                {
                    // In this fallback a set BilliardGameType marks a per-game billiards session.
                    // Without it, the session is treated as snooker frames.
                    if (session.BilliardGameType.HasValue)
                    {
                        string gameType = session.BilliardGameType.Value.ToString();
                        decimal gameRate = table.IsSpecial ? _config.SpecialBilliardPerGameRate : _config.BilliardPerGameRate;
                        g.DrawString($"Games ({gameType}): {session.BilliardGamesPlayed} @ {_config.CurrencySymbol}{gameRate:0.00}", regularFont, Brushes.Black, xPos, yPos); yPos += 12;
                        g.DrawString(AlignText("Total Games Cost:", $"{_config.CurrencySymbol}{bill.BilliardGamesCost:0.00}"), regularFont, Brushes.Black, xPos, yPos); yPos += 15;
                    }
                    else
                    {
                        // Fallback for older session data
                        if (session.FramesLost6Red > 0) { decimal rate6 = table.IsSpecial ? _config.SpecialTablePerFrameRate6Red : _config.PerFrameRate6Red; g.DrawString($"6-Red Frames Lost: {session.FramesLost6Red} @ {_config.CurrencySymbol}{rate6:0.00}", regularFont, Brushes.Black, xPos, yPos); yPos += 12; }
                        // Each frame line pairs the count with the current config rate for that
                        // frame size. The cost line below is bill.FramesCost, not a product of
                        // these counts and rates.
                        if (session.FramesLost10Red > 0) { decimal rate10 = table.IsSpecial ? _config.SpecialTablePerFrameRate10Red : _config.PerFrameRate10Red; g.DrawString($"10-Red Frames Lost: {session.FramesLost10Red} @ {_config.CurrencySymbol}{rate10:0.00}", regularFont, Brushes.Black, xPos, yPos); yPos += 12; }
                        if (session.FramesLost15Red > 0) { decimal rate15 = table.IsSpecial ? _config.SpecialTablePerFrameRate15Red : _config.PerFrameRate15Red; g.DrawString($"15-Red Frames Lost: {session.FramesLost15Red} @ {_config.CurrencySymbol}{rate15:0.00}", regularFont, Brushes.Black, xPos, yPos); yPos += 12; }
                        g.DrawString(AlignText("Total Frames Cost:", $"{_config.CurrencySymbol}{bill.FramesCost:0.00}"), regularFont, Brushes.Black, xPos, yPos); yPos += 15;
                    }
                }

                // The canteen section is skipped entirely when the item list is null or empty.
                if (session.CanteenItems != null && session.CanteenItems.Count > 0)
                {
                    DrawLine(g, ref yPos, xPos, regularFont);
                    g.DrawString("Canteen Items:", smallFont, Brushes.Black, xPos, yPos);
                    yPos += 15;

                    // A two-column DataTable feeds the Description/Amount layout of DrawDataTable.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Item");
                    dt.Columns.Add("Amount");

                    // Items with the same Name are merged, in order of first appearance. For
                    // example, Tea x1 @ 50 and Tea x2 @ 50 become one row, "Tea x 3", at 150.00.
                    // The subtotal sums quantity times price for each entry, so same-named items
                    // at different prices still add correctly.
                    var groupedItems = session.CanteenItems
                        .GroupBy(i => i.Name)
                        .Select(grp => new
                        {
                            Name = grp.Key,
                            Qty = grp.Sum(i => i.Quantity),
                            Subtotal = grp.Sum(i => i.Quantity * i.Price)
                        });

                    foreach (var item in groupedItems)
                    {
                        dt.Rows.Add($"{item.Name} x {item.Qty}", $"{_config.CurrencySymbol}{item.Subtotal:0.00}");
                    }

                    DrawDataTable(g, ref yPos, xPos, dt, smallFont, regularFont, isFourColumn: false);
                    // Canteen Total is bill.CanteenCost, not the sum of the grouped rows above.
                    g.DrawString(AlignText("Canteen Total:", $"{_config.CurrencySymbol}{canteenTotal:0.00}"), regularFont, Brushes.Black, xPos, yPos);
                    yPos += 10;
                }

                DrawLine(g, ref yPos, xPos, regularFont);
                // The discount line prints even when the discount is zero.
                g.DrawString(AlignText("Discount:", $"{_config.CurrencySymbol}{totalDiscount:0.00}"), smallFont, Brushes.Black, xPos, yPos); yPos += 15;
                g.DrawString(AlignText("GRAND TOTAL:", $"{_config.CurrencySymbol}{grandTotal:0.00}"), smallFont, Brushes.Black, xPos, yPos);
                yPos += 20;

                // Call the helper function to print payment details
                DrawPaymentInfo(g, ref yPos, xPos, regularFont, (string)data.PaymentMethod, (decimal)data.CashPaid, (decimal)data.BankPaid, (decimal)data.CreditAdded);

                // The footer follows the payment block, whose height depends on the method and on
                // any credit.
                DrawFooter(g, ref yPos, xPos, smallFont, regularFont);
            }
        }

        // =========================================================
        // CANTEEN RECEIPT PRINT
        // =========================================================
        public static void PrintCanteenReceipt(List<CartItem> cart, string customerName, ClubConfiguration config, decimal discountAmount, decimal paidAmount, string paymentMethod, decimal cashPaid, decimal bankPaid, decimal creditAdded)
        {
            _dataObject = new
            {
                Cart = cart,
                Customer = customerName,
                Discount = discountAmount,
                PaidAmount = paidAmount,

                // Payment
                PaymentMethod = paymentMethod,
                CashPaid = cashPaid,
                BankPaid = bankPaid,
                CreditAdded = creditAdded
            };
            _config = config;
            ExecutePrint(Pd_CanteenReceipt_PrintPage);
        }

        /// <summary>
        /// This lays out a walk-in canteen sale: an optional customer line, a four-column item
        /// table, the subtotal, discount and total, payment details, and the footer.
        /// </summary>
        private static void Pd_CanteenReceipt_PrintPage(object? sender, PrintPageEventArgs e)
        {
            if (e.Graphics == null || _dataObject == null || _config == null) return;

            dynamic data = _dataObject;

            List<CartItem> cart = (List<CartItem>)data.Cart;
            string customerName = (string)data.Customer;
            // The discount is an absolute amount and is subtracted directly from the cart subtotal
            // below.
            decimal discount = (decimal)data.Discount;

            Graphics g = e.Graphics;
            float yPos = 10;
            float xPos = 5;

            using (Font header = new Font("Consolas", 12, FontStyle.Bold))
            using (Font small = new Font("Consolas", 9, FontStyle.Bold))
            using (Font regular = new Font("Consolas", 9))
            {
                DrawHeader(g, ref yPos, xPos, header, small);
                DrawLine(g, ref yPos, xPos, regular);
                g.DrawString("Walk-in Canteen Sale", regular, Brushes.Black, xPos, yPos);
                yPos += 15;
                // The customer line is optional, but yPos moves down either way, so a sale without
                // a name leaves a gap.
                if (!string.IsNullOrEmpty(customerName)) g.DrawString($"Customer: {customerName}", regular, Brushes.Black, xPos, yPos);
                yPos += 15;
                DrawLine(g, ref yPos, xPos, regular);

                DataTable dt = new DataTable();
                dt.Columns.Add("Item"); dt.Columns.Add("Qty"); dt.Columns.Add("Price"); dt.Columns.Add("Total");

                decimal subTotalCalc = 0;
                foreach (var item in cart)
                {
                    decimal lineTotal = item.Quantity * item.Price;
                    // Quantity is stored as is, while the price and line total are formatted to
                    // two decimals as strings, because DrawDataTable only calls ToString on each
                    // cell.
                    dt.Rows.Add(item.Name, item.Quantity, item.Price.ToString("0.00"), lineTotal.ToString("0.00"));
                    // The subtotal is rebuilt from the cart here, so these totals depend only on
                    // the cart and the discount argument.
                    subTotalCalc += lineTotal;
                }

                DrawDataTable(g, ref yPos, xPos, dt, small, regular, isFourColumn: true);
                DrawLine(g, ref yPos, xPos, regular);

                // These three amounts use default decimal formatting instead of 0.00, so the
                // number of decimals follows each value's own scale. For example, 150.5m prints as
                // 150.5.
                g.DrawString(AlignText("Sub Total:", $"{_config.CurrencySymbol}{subTotalCalc}"), small, Brushes.Black, xPos, yPos);
                yPos += 15;
                g.DrawString(AlignText("Discount:", $"{_config.CurrencySymbol}{discount}"), small, Brushes.Black, xPos, yPos);
                yPos += 15;
                // For example, a subtotal of 300.00 with a discount of 25 prints a GRAND TOTAL of
                // Rs275.00.
                g.DrawString(AlignText("GRAND TOTAL:", $"{_config.CurrencySymbol}{subTotalCalc - discount}"), small, Brushes.Black, xPos, yPos);
                yPos += 20;

                // Call the helper function to print payment details
                DrawPaymentInfo(g, ref yPos, xPos, regular, (string)data.PaymentMethod, (decimal)data.CashPaid, (decimal)data.BankPaid, (decimal)data.CreditAdded);

                DrawFooter(g, ref yPos, xPos, small, regular);
            }
        }

        // =========================================================
        // GENERIC HELPER FUNCTIONS
        // =========================================================

        private static void DrawHeader(Graphics g, ref float yPos, float xPos, Font titleFont, Font regularFont)
        {
            // The x value 150 with Center alignment makes 150 the midpoint of each header line,
            // not its left edge.
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;

            // The pattern takes the club name only when it is non-null and non-empty. Otherwise
            // the fixed title is used, including when _config itself is null.
            var lines = TextWrapper.WrapText((_config?.ClubName is { Length: > 0 } name) ? name : "SNOOKER MANAGER POS", MaxTitleChars);

            foreach(var line in lines)
            {
                g.DrawString(line, titleFont, Brushes.Black, 150, yPos, format);
                // yPos moves down by the font's line height for each line, so wrapped lines stack
                // without overlapping, however many TextWrapper returns.
                yPos += titleFont.GetHeight(g);
            }

            // The printed time is read from the local clock at drawing time, not from any session
            // or report time.
            g.DrawString($"Date: {DateTime.Now:g}", regularFont, Brushes.Black, 150, yPos, format);
            yPos += regularFont.GetHeight(g) + 5;

            // The address wraps at 40 characters because it uses the smaller font, and it falls
            // back the same way the club name does.
            var lines_address_name = TextWrapper.WrapText((_config?.ClubAddress is { Length: > 0 } address) ? address : "Example Software House", MaxChars);
            foreach (var line in lines_address_name)
            {
                g.DrawString(line, regularFont, Brushes.Black, 150, yPos, format);
                yPos += regularFont.GetHeight(g);
            }
            yPos += 5;

            // The owner contact block is wrapped and centered like the address and has its own
            // fallback text.
            var lines_address = TextWrapper.WrapText((_config?.ClubOwnerContact is { Length: > 0 } ownerContact) ? ownerContact : "0000-0000000", MaxChars);
            foreach (var line in lines_address)
            {
                g.DrawString(line, regularFont, Brushes.Black, 150, yPos, format);
                yPos += regularFont.GetHeight(g);
            }
            yPos += 10;
        }

        // Helper to draw the Payment Body
        private static void DrawPaymentInfo(Graphics g, ref float yPos, float xPos, Font font, string method, decimal cash, decimal bank, decimal credit)
        {
            // Both the player receipt and the canteen receipt use this. The method line always
            // prints; the Split breakdown and the credit line depend on the arguments.
            g.DrawString($"Payment Method: {method}", font, Brushes.Black, xPos, yPos);
            yPos += 15;

            // The comparison is exact and case-sensitive. Only "Split" shows the cash and bank
            // amounts.
            if (method == "Split")
            {
                g.DrawString($"  Cash: {_config.CurrencySymbol}{cash:0.00}", font, Brushes.Black, xPos, yPos); yPos += 12;
                g.DrawString($"  Bank: {_config.CurrencySymbol}{bank:0.00}", font, Brushes.Black, xPos, yPos); yPos += 12;
            }

            // The credit line appears only for a positive amount; zero or a negative value prints
            // nothing.
            if (credit > 0)
            {
                g.DrawString($"Remaining (Credit): {_config.CurrencySymbol}{credit:0.00}", font, Brushes.Black, xPos, yPos);
                yPos += 15;
            }
        }

        /// <summary>
        /// This draws a separator, a centered "Thank You!" in the bold font, then ContactInfo
        /// broken into centered lines.
        /// </summary>
        private static void DrawFooter(Graphics g, ref float yPos, float xPos, Font headerFont, Font regularFont)
        {
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;

            DrawLine(g, ref yPos, xPos, regularFont);
            g.DrawString("Thank You!", headerFont, Brushes.Black, 150, yPos, format);
            yPos += 15;

            // A null config or ContactInfo gives an empty string, so Split returns one blank
            // segment and no contact lines print.
            string contactBlock = _config?.ContactInfo ?? string.Empty;
            // Every period starts a new line. For example, "Open daily. See you soon." prints
            // "Open daily" and "See you soon", and the empty text after the last period is
            // skipped.
            string[] segments = contactBlock.Split('.'); // Split by dot

            foreach (string segment in segments)
            {
                if (!string.IsNullOrWhiteSpace(segment))
                {
                    // Centered in the middle column
                    g.DrawString(segment.Trim(), regularFont, Brushes.Black, 150, yPos, format);
                    yPos += 15;
                }
            }
        }

        /// <summary>
        /// This draws 40 dashes at xPos and moves yPos down one line of the given font, so the next
        /// text starts below the separator.
        /// </summary>
        private static void DrawLine(Graphics g, ref float yPos, float xPos, Font font)
        {
            string separator = new string('-', MaxChars);
            g.DrawString(separator, font, Brushes.Black, xPos, yPos);
            yPos += font.GetHeight(g);
        }

        /// <summary>
        /// The spaces placed between left and right make the pair span exactly MaxChars characters,
        /// which right-aligns the amount in a monospaced font. When the pair already fills or
        /// exceeds 40 characters, one space is kept and the result is longer than 40.
        /// </summary>
        private static string AlignText(string left, string right)
        {
            int totalWidth = MaxChars;
            int spaces = totalWidth - left.Length - right.Length;
            if (spaces < 1) spaces = 1;
            return left + new string(' ', spaces) + right;
        }

        /// <summary>
        /// This draws a bold header row and then every DataRow at fixed x positions: 130, 170 and
        /// 220 for Qty, Price and Total, or 220 for Amount. Each row moves yPos down one line, and
        /// cell order in dt must match these columns.
        /// </summary>
        private static void DrawDataTable(Graphics g, ref float yPos, float xPos, DataTable dt, Font headerFont, Font regularFont, bool isFourColumn = false)
        {
            if (isFourColumn)
            {
                g.DrawString("Item", headerFont, Brushes.Black, xPos, yPos);
                g.DrawString("Qty", headerFont, Brushes.Black, 130, yPos);
                g.DrawString("Price", headerFont, Brushes.Black, 170, yPos);
                g.DrawString("Total", headerFont, Brushes.Black, 220, yPos);
            }
            else
            {
                g.DrawString("Description", headerFont, Brushes.Black, xPos, yPos);
                g.DrawString("Amount", headerFont, Brushes.Black, 220, yPos);
            }
            // The body starts one header-font line below the column titles.
            yPos += headerFont.GetHeight(g);

            foreach (DataRow row in dt.Rows)
            {
                if (isFourColumn)
                {
                    g.DrawString(row[0].ToString(), regularFont, Brushes.Black, xPos, yPos);
                    g.DrawString(row[1].ToString(), regularFont, Brushes.Black, 130, yPos);
                    g.DrawString(row[2].ToString(), regularFont, Brushes.Black, 170, yPos);
                    g.DrawString(row[3].ToString(), regularFont, Brushes.Black, 220, yPos);
                }
                else
                {
                    g.DrawString(row[0].ToString(), regularFont, Brushes.Black, xPos, yPos);
                    g.DrawString(row[1].ToString(), regularFont, Brushes.Black, 220, yPos);
                }
                // Each row moves down one line of the regular font, so the table height is that
                // line height times the row count.
                yPos += regularFont.GetHeight(g);
            }
        }
    }
}
