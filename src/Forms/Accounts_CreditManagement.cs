/*
 * Runs a member account screen: a name search loads one member into _selectedMember, and every
 * later action (credit, payment, write-off, print today, frame refresh) reads or changes that
 * shared member. Balances follow one sign rule: negative means the member owes the club, so
 * credits subtract and payments add. Each money change writes the transaction row, any cashbook
 * row and the updated member inside one database transaction, and the grid and labels change only
 * after the commit succeeds. On failure the in-memory balance is put back so the screen keeps
 * matching the database. Report and export buttons work across all members rather than the
 * selected one.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Helper;
using Snooker_Manager_POS.Models;
using Snooker_Manager_POS.ViewModels;

namespace Snooker_Manager_POS.Forms
{
    public partial class Accounts_CreditManagement : Form
    {
        /// <summary>
        /// Shared service hub; every database, configuration, notification and member lookup in
        /// this form goes through it.
        /// </summary>
        private readonly IAppServices _services;
        /// <summary>
        /// Null until a search finds a member; the add, waive and print handlers all return early
        /// while it is null.
        /// </summary>
        private Member? _selectedMember = null;
        /// <summary>
        /// Bound to the grid once in Load, so clearing and refilling it refreshes the grid in
        /// place; kept newest first.
        /// </summary>
        private readonly BindingList<TransactionViewModel> _transactionViewModels = new();
        /// <summary>
        /// Set only by the name-taking constructor; read once in Load to pre-fill the search and
        /// run it.
        /// </summary>
        private readonly string? _initialPlayerName;

        public Accounts_CreditManagement(IAppServices services)
        {
            // Must run first so the controls exist before the theme, footer text and click
            // handlers below touch them.
            InitializeComponent();
            _services = services;
            ThemeManager.ApplyThemeToForm(this);
            lblFooter.Text = _services.Configuration.GetConfigValue("ContactInfo") ?? string.Empty;

            // Buttons are wired here rather than in the designer; the credit and payment buttons
            // share AddTransaction and differ only in the TransactionType passed.
            btnSearch.Click += BtnSearch_Click;
            btnAddCredit.Click += (s, e) => AddTransaction(TransactionType.Credit);
            btnAddPayment.Click += (s, e) => AddTransaction(TransactionType.Payment);
            btnWaiveBalance.Click += BtnWaiveBalance_Click;
            btnPrintToday.Click  += BtnPrintToday_Click;
            // Prints every member with a negative balance, not just the selected one.
            btnPrintAllCredits.Click += (s, e) => PrintingLogic.PrintAllCreditsReport(GetOutstandingCredits(), _services.Configuration.GetClubConfiguration());
            btnExportCredits.Click += BtnExportCredits_Click;
        }

        /// <summary>
        /// Overload that opens the form with a player name pre-filled and searched
        /// in the search box.
        /// </summary>
        public Accounts_CreditManagement(string playerName, IAppServices services) : this(services)
        {
            // Runs after the chained constructor, so the services and handlers are already in
            // place when the name is stored.
            _initialPlayerName = playerName;
        }

        private void PlayerCreditForm_Load(object sender, EventArgs e)
        {
            lblFooter.Text = _services.Configuration.GetConfigValue("ContactInfo") ?? string.Empty;
            // Columns are built before the data source is set, so binding uses the four declared
            // columns instead of generating its own.
            SetupTransactionHistoryGrid();
            dgvTransactionHistory.DataSource = _transactionViewModels;

            // Set up AutoComplete from all members
            var autoCompleteSource = new AutoCompleteStringCollection();
            // The suggestion list is a snapshot of names at load time; a member created while the
            // form is open will not appear until it is reopened.
            var allMembers = _services.Members.GetAll().Select(m => m.Name).ToArray();
            autoCompleteSource.AddRange(allMembers);
            txtSearchMember.AutoCompleteCustomSource = autoCompleteSource;
            txtSearchMember.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtSearchMember.AutoCompleteSource = AutoCompleteSource.CustomSource;

            // Clear member data if user manually clears the search box
            txtSearchMember.TextChanged += (s, ev) =>
            {
                // Only hides the panels; _selectedMember is left as it was, so a new search is
                // what replaces it.
                if (string.IsNullOrEmpty(txtSearchMember.Text.Trim()))
                {
                    grpMemberInfo.Visible = false;
                    grpAddTransaction.Visible = false;
                }
            };

            txtSearchMember.Focus();

            // Panels start hidden and appear only once DisplayMemberDetails has a member to show.
            grpMemberInfo.Visible = false;
            grpAddTransaction.Visible = false;

            // If opened with a specific name, pre-fill and auto-search.
            // Otherwise leave the search box empty so the user can browse all accounts.
            if (!string.IsNullOrEmpty(_initialPlayerName))
            {
                // Setting Text fires the TextChanged handler above, but the name is non-empty so
                // nothing is hidden before the search runs.
                txtSearchMember.Text = _initialPlayerName;
                BtnSearch_Click(this, EventArgs.Empty);
            }
            else
            {
                txtSearchMember.Focus();
            }
        }

        private void SetupTransactionHistoryGrid()
        {
            // With auto-generation off only the four columns below appear, whatever other
            // properties TransactionViewModel has; DataPropertyName ties each to a property of the
            // same name.
            dgvTransactionHistory.AutoGenerateColumns = false;
            // Clearing first makes the setup safe to repeat without duplicate columns.
            dgvTransactionHistory.Columns.Clear();

            dgvTransactionHistory.Columns.Add(new DataGridViewTextBoxColumn { Name = "Date", HeaderText = "Date", DataPropertyName = "Date", Width = 150, DefaultCellStyle = new DataGridViewCellStyle { Format = "dd/MM/yyyy HH:mm:ss" } });
            dgvTransactionHistory.Columns.Add(new DataGridViewTextBoxColumn { Name = "Type", HeaderText = "Type", DataPropertyName = "Type", Width = 80 });
            // Amounts are shown as currency with two decimals under the ur-PK culture, whatever
            // the machine culture or the configured currency symbol.
            dgvTransactionHistory.Columns.Add(new DataGridViewTextBoxColumn { Name = "Amount", HeaderText = "Amount", DataPropertyName = "Amount", Width = 100, DefaultCellStyle = new DataGridViewCellStyle { Format = "C2", FormatProvider = new System.Globalization.CultureInfo("ur-PK") } });
            dgvTransactionHistory.Columns.Add(new DataGridViewTextBoxColumn { Name = "Description", HeaderText = "Description", DataPropertyName = "Description", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
        }

        private void BtnSearch_Click(object sender, EventArgs e)
        {
            // Trimmed so stray spaces around a typed or auto-completed name do not block an exact
            // match.
            var searchName = txtSearchMember.Text.Trim();
            if (string.IsNullOrEmpty(searchName))
            {
                MessageBox.Show("Please enter a member name to search.", "Search Empty", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Validate input
            if (!InputValidators.IsAlphaAndSpaces(searchName))
            {
                MessageBox.Show("Member name may only contain letters, digits, hyphens, parentheses and spaces (no quotes).",
                    "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtSearchMember.Focus();
                return;
            }

            // Exact name match, ignoring case: typing "ACE" finds a member stored as "Ace", but a
            // partial name such as "Ac" finds nothing; the first match wins if names repeat.
            _selectedMember = _services.Members.GetAll().FirstOrDefault(m => m.Name.Equals(searchName, StringComparison.OrdinalIgnoreCase));

            if (_selectedMember != null)
                DisplayMemberDetails();
            else
            {
                MessageBox.Show($"Member '{searchName}' not found.", "Search Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtSearchMember.Focus();
                // Clearing the box also fires the TextChanged handler, which hides the panels as
                // the next lines do.
                txtSearchMember.Clear();
                grpMemberInfo.Visible = false;
                grpAddTransaction.Visible = false;
            }
        }

        private void DisplayMemberDetails()
        {
            // Shows the panels and fills every member-dependent label and the grid from
            // _selectedMember; also called after a frame transfer to redraw with reloaded data.
            grpMemberInfo.Visible = true;
            grpAddTransaction.Visible = true;
            if (btnPrintToday != null) btnPrintToday!.Enabled = true;
            lblSelectedMemberName.Text = _selectedMember!.Name;
            UpdateBalanceDisplay();

            // The write-off button shows only to an admin and only while the member owes money,
            // for example at a balance of -250.00.
            btnWaiveBalance.Visible = AuthManager.CurrentUser?.Role == UserRole.Admin && _selectedMember!.Balance < 0;

            lblFrames6Red.Text  = $"6-Red Frames Held: {_selectedMember.AdvancedFrames6Red}";
            lblFrames10Red.Text = $"10-Red Frames Held: {_selectedMember.AdvancedFrames10Red}";
            lblFrames15Red.Text = $"15-Red Frames Held: {_selectedMember.AdvancedFrames15Red}";

            // Loads every transaction and filters in memory to this member, newest first, matching
            // the order AddTransaction keeps by inserting at index 0.
            var transactions = _services.Members.GetAllTransactions()
                .Where(t => t.MemberId == _selectedMember.Id)
                .OrderByDescending(t => t.Date)
                .ToList();

            _transactionViewModels.Clear();
            transactions.ForEach(t => _transactionViewModels.Add(new TransactionViewModel(t)));
        }

        private void UpdateBalanceDisplay()
        {
            // Shown with two decimals and coloured by sign: -250 displays red, while 0 and
            // positive balances display green.
            var currencySymbol = _services.Configuration.GetClubConfiguration().CurrencySymbol;
            lblCurrentBalance.Text = $"{currencySymbol} {_selectedMember!.Balance:0.00}";
            if (_selectedMember.Balance < 0) lblCurrentBalance.ForeColor = Color.Red;
            else lblCurrentBalance.ForeColor = Color.Green;
        }

        private void AddTransaction(TransactionType type)
        {
            // Reached with no member if a button is clicked before a successful search; nothing
            // happens then.
            if (_selectedMember == null) return;

            decimal amount = nudAmount.Value;
            // The amount box allows 0 to 1,000,000, so this mainly rejects the default 0; the
            // Credit or Payment type, not the sign, decides the balance direction.
            if (amount <= 0)
            {
                MessageBox.Show("Please enter a valid amount.", "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var transaction = new Transaction
            {
                MemberId = _selectedMember.Id,
                Type = type,
                Amount = amount,
                Description = txtDescription.Text.Trim()
            };

            // Kept so the catch block can restore the in-memory balance, which is changed before
            // the database work commits.
            decimal originalBalance = _selectedMember.Balance;

            // The member's transaction, the cashbook entry and the member update share one
            // connection and transaction, so either all are saved or none are.
            using (var conn = _services.Database.GetConnection())
            {
                conn.Open();
                using (var dbTransaction = conn.BeginTransaction())
                {
                    try
                    {
                        // 1. Insert the transaction record
                        _services.Members.InsertTransaction(transaction, dbTransaction);

                        // 2. Update balance and cashbook
                        if (type == TransactionType.Credit)
                        {
                            // New credit (Borrow) - Decrease balance and RECORD CASH OUT (PAYOUT)
                            _selectedMember.Balance -= amount;
                            // Example: at a balance of 0, a credit of 500 makes it -500 and logs
                            // 500 as cash out.
                            var cashbookCredit = new CashbookEntry
                            {
                                FlowType = CashFlowType.Out,
                                Amount = amount,
                                Category = "Credit Payment",
                                Description = $"Paid to {_selectedMember.Name}."
                            };
                            _services.Cashbook.Insert(cashbookCredit, dbTransaction);
                        }
                        else
                        {
                            // Payment received - Increase balance and RECORD CASH IN/BANK
                            _selectedMember.Balance += amount;

                            // Tolerance: snap sub-paisa residues to exact zero
                            if (Math.Abs(_selectedMember.Balance) <= 0.009m)
                                _selectedMember.Balance = 0m;

                            // The radio choice picks where the money lands: cash in for the drawer
                            // or bank in for a bank deposit; a credit ignores this choice.
                            if (rbCash.Checked)
                            {
                                var cashbookCredit = new CashbookEntry
                                {
                                    FlowType = CashFlowType.In,
                                    Amount = amount,
                                    Category = "Credit Payment",
                                    Description = $"Payment received from {_selectedMember.Name}."
                                };
                                _services.Cashbook.Insert(cashbookCredit, dbTransaction);
                            }
                            else if (rbBank.Checked)
                            {
                                var cashbookCredit = new CashbookEntry
                                {
                                    FlowType = CashFlowType.BankIn,
                                    Amount = amount,
                                    Category = "Credit Payment",
                                    Description = $"Bank payment received from {_selectedMember.Name}."
                                };
                                _services.Cashbook.Insert(cashbookCredit, dbTransaction);
                            }
                        }

                        // 3. Update database
                        _services.Members.Update(_selectedMember, dbTransaction);

                        // 4. Commit everything atomically
                        dbTransaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        dbTransaction.Rollback();
                        // Rolling back the database does not touch the object in memory, so
                        // without this the screen would show a balance that was never saved.
                        _selectedMember.Balance = originalBalance;

                        MessageBox.Show($"Failed to record transaction. All changes have been reverted.\n\nError: {ex.Message}",
                            "Transaction Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Returning here leaves the amount and description as typed so the user
                        // can retry.
                        return;
                    }
                }
            }

            // Update UI only after successful database commit
            var transactionViewModel = new TransactionViewModel(transaction);
            // Added at the top to keep newest first without reloading all transactions.
            _transactionViewModels.Insert(0, transactionViewModel);
            UpdateBalanceDisplay();

            // Reset to 0 so pressing a button again without entering a new amount is rejected by
            // the check above.
            nudAmount.Value = 0;
            txtDescription.Clear();

            _services.Notifications.ShowMessage("Transaction recorded successfully.", "Success", NotificationType.Information);
        }

        /// <summary>
        /// Writes off part or all of a negative balance for an admin, after prompting for an amount
        /// and a reason and asking for confirmation.
        /// </summary>
        private void BtnWaiveBalance_Click(object sender, EventArgs e)
        {
            if (_selectedMember == null) return;

            // Admin-only guard — the button is already hidden for non-admins,
            // but enforce again in code as defense-in-depth.
            if (AuthManager.CurrentUser?.Role != UserRole.Admin)
            {
                MessageBox.Show("Only administrators can waive credit balances.",
                    "Access Denied", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A zero or positive balance has nothing to waive, so the button can only act while
            // the member owes.
            if (_selectedMember.Balance >= 0)
            {
                MessageBox.Show("This member does not have an outstanding credit balance to waive.",
                    "No Balance", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Debt as a positive number: a balance of -300 gives 300, which is also the prompt's
            // default.
            decimal currentDebt = Math.Abs(_selectedMember.Balance);
            // Falls back to "Rs" when no CurrencySymbol value is configured.
            string currencySymbol = _services.Configuration.GetConfigValue("CurrencySymbol") ?? "Rs";

            // Ask how much to waive — use a simple input prompt
            string? amountStr = ShowInputDialog(
                $"Outstanding balance: {currencySymbol} {currentDebt:0.00}\n\nEnter amount to waive:",
                "Waive Credit Balance",
                currentDebt.ToString("0.00"));

            // Cancel and an emptied box both return null or blank, and both end the write-off
            // silently.
            if (string.IsNullOrWhiteSpace(amountStr)) return;

            // Parsed with the current culture's number rules; zero and negatives are refused.
            if (!decimal.TryParse(amountStr, out decimal waiveAmount) || waiveAmount <= 0)
            {
                MessageBox.Show("Please enter a valid positive amount.", "Invalid Amount",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Caps the write-off at the debt: with 300 owed, 150 leaves -150 and 300 clears it,
            // while 300.01 is refused.
            if (waiveAmount > currentDebt)
            {
                MessageBox.Show($"Cannot waive more than the outstanding balance ({currencySymbol} {currentDebt:0.00}).",
                    "Amount Exceeded", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Ask for reason
            string? waiveReason = ShowInputDialog(
                "Please provide a reason for this write-off:",
                "Waive Reason",
                "");

            // A blank reason blocks the write-off, so every write-off carries text.
            if (string.IsNullOrWhiteSpace(waiveReason))
            {
                MessageBox.Show("A reason is required for credit write-offs.", "Reason Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var confirm = MessageBox.Show(
                $"Waive {currencySymbol} {waiveAmount:0.00} from {_selectedMember.Name}'s balance?\n\nReason: {waiveReason}",
                "Confirm Write-Off",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (confirm != DialogResult.Yes) return;

            // The transaction to save comes from CreditManager; a null result means nothing was
            // built, so nothing is written.
            var transaction = CreditManager.WaiveCreditBalance(_selectedMember, waiveAmount, waiveReason);
            if (transaction == null)
            {
                MessageBox.Show("Waive operation failed validation. No changes made.",
                    "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Persist atomically
            using (var conn = _services.Database.GetConnection())
            {
                conn.Open();
                // Transaction row and member update commit together; a failure in either rolls
                // both back.
                using var dbTransaction = conn.BeginTransaction();
                try
                {
                    _services.Members.InsertTransaction(transaction, dbTransaction);
                    _services.Members.Update(_selectedMember, dbTransaction);
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    _selectedMember.Balance -= waiveAmount; // revert in-memory change
                    MessageBox.Show($"Failed to record write-off. All changes reverted.\n\nError: {ex.Message}",
                        "Transaction Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Refresh UI
            var vm = new TransactionViewModel(transaction);
            _transactionViewModels.Insert(0, vm);
            UpdateBalanceDisplay();

            // Recomputed after saving: waiving the full debt brings the balance to zero and hides
            // the button.
            btnWaiveBalance.Visible = _selectedMember.Balance < 0;

            MessageBox.Show($"Successfully waived {currencySymbol} {waiveAmount:0.00} from {_selectedMember.Name}'s balance.",
                "Write-Off Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void txtSearchMember_KeyDown(object sender, KeyEventArgs e)
        {
            // SuppressKeyPress stops the Enter from also reaching the text box; after searching,
            // focus moves to the amount so Enter can move through amount, description and then
            // submit.
            if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; BtnSearch_Click(sender, e); nudAmount.Focus(); }
        }

        private void nudAmount_KeyDown(object sender, KeyEventArgs e)
        {
            // Second step of the Enter chain: amount to description.
            if (e.KeyCode == Keys.Enter) txtDescription.Focus();
        }

        private void txtDescription_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the description always submits a payment; a credit needs its own button.
            if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; btnAddPayment.PerformClick(); }
        }

        private void Accounts_CreditManagement_KeyDown(object sender, KeyEventArgs e)
        {
            // The T key opens the frame transfer dialog as a modal child of this form, unless it
            // is being typed into a text box (a member's name or a description).
            if (e.KeyCode == Keys.T && ActiveControl is not TextBoxBase)
            {
                using var f = new TransferFramesForm();
                // A saved transfer changed frame counts in the database; the selected member is
                // read again so its display and its next save carry them.
                if (f.ShowDialog(this) == DialogResult.OK && _selectedMember != null)
                {
                    // The member is read again by id rather than kept, so frame counts and balance
                    // come from the database.
                    _selectedMember = _services.Members.GetById(_selectedMember.Id);
                    DisplayMemberDetails();
                }
                // Marked handled so the key is not processed again after the dialog closes.
                e.Handled = true;
            }
        }

        private void Accounts_CreditManagement_Shown(object sender, EventArgs e)
        {
            // Focus set again once the form is visible, since focus set during Load may not stay
            // once the window is shown.
            txtSearchMember.Focus();
        }

        private void BtnPrintToday_Click(object sender, EventArgs e)
        {
            if (_selectedMember == null) return;

            // Club configuration is passed through for the printed header and currency details.
            var cfg = _services.Configuration.GetClubConfiguration();
            // Local calendar date; each transaction's Date is cut to its date part and compared,
            // so anything dated today at any time matches.
            var today = DateTime.Today;

            // Re-query DB for today's transactions for this member
            var todayTransactions = _services.Members.GetAllTransactions()
                .Where(t => t.MemberId == _selectedMember.Id && t.Date.Date == today)
                .OrderBy(t => t.Date)
                .ToList();

            // Prevents printing an empty slip when nothing was recorded today for this member.
            if (!todayTransactions.Any())
            {
                MessageBox.Show("No transactions today for this member.", "Print Today",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            PrintingLogic.PrintCreditTransactions(_selectedMember, todayTransactions, cfg);
        }

        /// <summary>
        /// The all-members credit report: each member who owes the club, with the balance.
        /// </summary>
        internal List<PlayerCreditViewModel> GetOutstandingCredits()
        {
            // Members at zero or in credit are left out; sorted by name so print and export list
            // them in the same order.
            return _services.Members.GetAll().Where(m => m.Balance < 0).OrderBy(m => m.Name)
                .Select(m => new PlayerCreditViewModel { Name = m.Name, Balance = m.Balance }).ToList();
        }

        /// <summary>
        /// Writes the outstanding-credits list to a CSV file the user names, defaulting to today's
        /// date in the file name.
        /// </summary>
        private void BtnExportCredits_Click(object sender, EventArgs e)
        {
            using var dlg = new SaveFileDialog
            {
                Filter = "CSV Files|*.csv",
                FileName = $"Credits_{DateTime.Today:yyyyMMdd}.csv",
                InitialDirectory = ExportPathHelper.GetDefaultExportDirectory(_services.Configuration)
            };
            // Closing or cancelling the dialog writes nothing.
            if (dlg.ShowDialog(this) != DialogResult.OK) return;

            try
            {
                string csv = PrintingLogic.ExportCreditsToCSV(GetOutstandingCredits(), _services.Configuration.GetClubConfiguration());
                // Overwrites an existing file of the same name; Encoding.UTF8 writes a byte order
                // mark at the start of the file.
                System.IO.File.WriteAllText(dlg.FileName, csv, System.Text.Encoding.UTF8);
                _services.Notifications.ShowMessage($"Exported to {dlg.FileName}.", "Export", NotificationType.Information);
            }
            catch (Exception ex)
            {
                // Write errors such as a locked file or a denied folder are reported here instead
                // of ending the form.
                _services.Notifications.ShowMessage($"Export failed: {ex.Message}", "Export Error", NotificationType.Error);
            }
        }

        private void txtSearchMember_Enter(object sender, EventArgs e)
        {
            // Selects the whole current name on entry so typing replaces it instead of adding to
            // it.
            txtSearchMember.SelectAll();
        }

        // ── Input dialog helper ──────────────────────────────────────────────

        /// <summary>
        /// Simple modal text-input dialog. Returns the entered string,
        /// or null if the user cancelled.
        /// </summary>
        private static string? ShowInputDialog(string prompt, string title, string defaultValue)
        {
            // Built in code each call and disposed on return, so no state carries over between
            // prompts.
            using var form = new Form();
            form.Text            = title;
            form.StartPosition   = FormStartPosition.CenterParent;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MinimizeBox     = false;
            form.MaximizeBox     = false;
            form.ClientSize      = new Size(350, 140);

            var lbl = new Label { Text = prompt, Left = 10, Top = 10, Width = 330, Height = 50 };
            var txt = new TextBox { Text = defaultValue, Left = 10, Top = 65, Width = 330 };
            var ok  = new Button { Text = "OK",     DialogResult = DialogResult.OK,     Left = 180, Top = 100, Width = 75 };
            var can = new Button { Text = "Cancel",  DialogResult = DialogResult.Cancel, Left = 265, Top = 100, Width = 75 };

            form.Controls.AddRange(new Control[] { lbl, txt, ok, can });
            // Enter clicks OK and Escape clicks Cancel, so the prompt can be answered from the
            // keyboard.
            form.AcceptButton = ok;
            form.CancelButton = can;

            txt.SelectAll();
            txt.Focus();

            // Any close other than OK, including the title-bar close button, returns null; OK with
            // an empty box returns an empty string, which callers treat like cancel.
            return form.ShowDialog() == DialogResult.OK ? txt.Text : null;
        }
    }
}
