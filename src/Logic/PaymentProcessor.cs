/*
 * Settles payments for snooker table sessions and standalone canteen sales. Each public entry
 * point opens its own connection and transaction, so the bill, cashbook, member balance, history,
 * table and inventory writes either all commit or all roll back. Session payments go through
 * FinalizeSessionPayment or FinalizeSessionWithSplitPayment into ProcessPayment; a split payment
 * writes its cash and bank cashbook rows before that hand-off. A reservation deposit credit counts
 * as money already received: it is left out of sale rows, added to what was tendered, and any
 * excess over the bill is refunded as a separate row. On failure the transaction is rolled back,
 * the error is logged and the user is notified, and the method returns false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Holds no per-payment state; every call gets its data as arguments and runs against a
    /// transaction it is handed or opens itself.
    /// </summary>
    public class PaymentProcessor
    {
        private readonly IDatabaseService _dbService;
        /// <summary>
        /// Set only by the ClubConfiguration constructor; otherwise null, and ProcessPayment then
        /// reads the stored configuration on each payment.
        /// </summary>
        private readonly Snooker_Manager_POS.Models.ClubConfiguration _clubConfig;
        private readonly INotificationService _notificationService;
        private readonly ILogger _logger;
        private readonly Snooker_Manager_POS.Logic.Repositories.IMemberRepository _members;
        private readonly Snooker_Manager_POS.Logic.Repositories.ISessionRepository _sessions;
        private readonly Snooker_Manager_POS.Logic.Repositories.IHistoryRepository _history;
        private readonly Snooker_Manager_POS.Logic.Repositories.ICashbookRepository _cashbook;
        private readonly Snooker_Manager_POS.Logic.Repositories.ITableRepository _tables;
        private readonly Snooker_Manager_POS.Logic.Repositories.ICanteenRepository _canteen;
        private readonly Snooker_Manager_POS.Logic.Repositories.IConfigurationRepository _configuration;

        /// <summary>
        /// Chains to the logger constructor with NullLogger.Instance, so billing reads the stored
        /// club configuration.
        /// </summary>
        public PaymentProcessor(IDatabaseService dbService, INotificationService notificationService)
            : this(dbService, notificationService, NullLogger.Instance)
        {
        }

        /// <summary>
        /// Builds each repository from the GetConnection method group, so repositories receive a
        /// connection factory rather than an open connection; writes still join the transaction
        /// passed to each call. The table repository also gets the session repository built just
        /// above.
        /// </summary>
        public PaymentProcessor(IDatabaseService dbService, INotificationService notificationService, ILogger logger)
        {
            _dbService = dbService;
            _notificationService = notificationService;
            _logger = logger;
            _members = new Snooker_Manager_POS.Logic.Repositories.MemberRepository(dbService.GetConnection);
            _sessions = new Snooker_Manager_POS.Logic.Repositories.SessionRepository(dbService.GetConnection);
            _history = new Snooker_Manager_POS.Logic.Repositories.HistoryRepository(dbService.GetConnection);
            _cashbook = new Snooker_Manager_POS.Logic.Repositories.CashbookRepository(dbService.GetConnection);
            _tables = new Snooker_Manager_POS.Logic.Repositories.TableRepository(dbService.GetConnection, _sessions);
            _canteen = new Snooker_Manager_POS.Logic.Repositories.CanteenRepository(dbService.GetConnection);
            _configuration = new Snooker_Manager_POS.Logic.Repositories.ConfigurationRepository(dbService.GetConnection);
        }

        /// <summary>
        /// Reuses the repository wiring, then fixes the configuration that ProcessPayment uses for
        /// billing. HandleMemberBalanceAndChange still reads the currency symbol from the
        /// repository.
        /// </summary>
        public PaymentProcessor(IDatabaseService dbService, INotificationService notificationService, Snooker_Manager_POS.Models.ClubConfiguration clubConfig)
            : this(dbService, notificationService, NullLogger.Instance)
        {
            _clubConfig = clubConfig;
        }

        /// <summary>
        /// Takes every dependency from the services container; _clubConfig stays null here.
        /// </summary>
        public PaymentProcessor(IAppServices services)
        {
            _dbService = services.Database;
            _notificationService = services.Notifications;
            _logger = services.Logger;
            _members = services.Members;
            _sessions = services.Sessions;
            _history = services.History;
            _cashbook = services.Cashbook;
            _tables = services.Tables;
            _canteen = services.Canteen;
            _configuration = services.Configuration;
        }

        /// <summary>
        /// Only "Cash" and "Bank" make ProcessPayment write a sale row. Any other string still
        /// saves the bill, settles the balance and closes the session, but adds no sale row.
        /// Returns false if processing failed and was rolled back.
        /// </summary>
        public bool FinalizeSessionPayment(PlayerSession session, Snooker_Manager_POS.Models.SnookerTable table, decimal amountPaid, string transactionType, PaymentDecisions decisions = null)
        {
            using (var connection = _dbService.GetConnection())
            {
                // The connection must be open before BeginTransaction. The transaction is disposed
                // once ProcessPayment has committed or rolled it back.
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                {
                    return ProcessPayment(session, table, amountPaid, transactionType, transaction, decisions);
                }
            }
        }

        /// <summary>
        /// Finalizes a session with split payment (cash + bank).
        /// </summary>
        public bool FinalizeSessionWithSplitPayment(PlayerSession session, Snooker_Manager_POS.Models.SnookerTable table, decimal cashAmount, decimal bankAmount, PaymentDecisions decisions = null)
        {
            using (var connection = _dbService.GetConnection())
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                {
                    // A missing deposit credit counts as zero, so ComputeSplitCashbookAmounts
                    // returns the amounts unchanged.
                    var depositCredit = session.ReservationDepositCredit ?? 0m;
                    // The amounts the customer handed over are reduced by the deposit before they
                    // are logged. The full cash plus bank total is still passed on to
                    // ProcessPayment as the amount paid.
                    var (cashbookCash, cashbookBank) = ComputeSplitCashbookAmounts(cashAmount, bankAmount, depositCredit);

                    // Log separate entries for cash and bank
                    if (cashbookCash > 0)
                    {
                        // These rows share the transaction that ProcessPayment later commits or
                        // rolls back. Passing "Split" to ProcessPayment stops it from writing a
                        // second sale row and from logging the cashbook row for debt reduction.
                        _cashbook.Insert(new Snooker_Manager_POS.Models.CashbookEntry
                        {
                            Amount = cashbookCash,
                            FlowType = Snooker_Manager_POS.Models.CashFlowType.In,
                            Category = "Sale",
                            Description = $"{session.PlayerName} - {session.TableName} - Cash Paid In Split Payment"
                        }, transaction);
                    }
                    if (cashbookBank > 0)
                    {
                        _cashbook.Insert(new Snooker_Manager_POS.Models.CashbookEntry
                        {
                            Amount = cashbookBank,
                            FlowType = Snooker_Manager_POS.Models.CashFlowType.BankIn,
                            Category = "Sale",
                            Description = $"{session.PlayerName} - {session.TableName} - Bank Paid In Split Payment"
                        }, transaction);
                    }

                    // Any deposit refund is logged by ProcessPayment.
                    return ProcessPayment(session, table, (cashAmount + bankAmount), "Split", transaction, decisions);
                }
            }
        }

        /// <summary>
        /// Splits the money handed over in a split payment into the cash part and the bank part
        /// that should actually be recorded in the cashbook, after accounting for any reservation
        /// deposit credit.
        /// </summary>
        internal static (decimal Cash, decimal Bank) ComputeSplitCashbookAmounts(decimal cashAmount, decimal bankAmount, decimal depositCredit)
        {
            // A zero or negative credit leaves both amounts as they are.
            if (depositCredit <= 0)
                return (cashAmount, bankAmount);

            // The deposit is taken from the cash first, and only what the cash cannot cover is
            // taken from the bank. With cash 10, bank 30 and deposit 25: cash gives 0, 15 is left
            // over, and bank gives 30 − 15 = 15. With cash 40, bank 30 and deposit 25 the result
            // is (15, 30). Neither part ever drops below zero.
            decimal cashPortion = Math.Max(0, cashAmount - depositCredit);
            decimal depositAppliedToCash = Math.Max(0, depositCredit - cashAmount);
            decimal bankPortion = Math.Max(0, bankAmount - depositAppliedToCash);

            return (cashPortion, bankPortion);
        }

        /// <summary>
        /// When a pre-chargeable reservation deposit exceeds the session's actual bill, the excess
        /// is refunded back to the customer. Positive result means money has to leave the drawer.
        /// </summary>
        internal static decimal ComputeDepositRefundAmount(decimal totalBill, decimal depositCredit)
        {
            // Bill 18 with deposit 25 gives 7. Bill 30 with deposit 25 gives 0, since nothing is
            // returned when the bill uses up the whole deposit.
            return Math.Max(0, depositCredit - totalBill);
        }

        /// <summary>
        /// The caller owns the connection and transaction; this method either commits or rolls back
        /// itself. The steps run in a fixed order: bill, cashbook, refund, balance, history, table,
        /// session. The session is only marked Completed after every earlier write has succeeded.
        /// </summary>
        private bool ProcessPayment(PlayerSession session, Snooker_Manager_POS.Models.SnookerTable table, decimal amountPaid, string transactionType, IDbTransaction transaction, PaymentDecisions decisions = null)
        {
            // Rollback tracking for in-memory state
            string originalStatus = session.Status;
            // These snapshots let the catch block restore the session object, because EndTime,
            // Status and TotalAmount are changed in memory during processing.
            decimal originalTotal = session.TotalAmount;
            DateTime? originalEndTime = session.EndTime;

            try
            {
                // Sessions without a registered member are refused. The exception falls into the
                // catch block, so nothing is written and the method returns false.
                var member = _members.GetById(session.MemberId);
                if (member == null)
                {
                    throw new InvalidOperationException("Cannot process payment. Player is not a registered member.");
                }

                // Fixes the end time before the bill is calculated; an end time that is already
                // set is kept.
                FinalizeSessionTiming(session);

                // An injected configuration takes precedence over the stored one.
                var config = _clubConfig ?? _configuration.GetClubConfiguration();
                var bill = BillingCalculator.CalculatePlayerBill(session, table, config);

                // The bill is saved together with the payment type and the amount handed over,
                // inside the same transaction.
                Snooker_Manager_POS.Logic.BillGrid.BillPersistenceService.SaveBill(session, bill, table, transactionType, amountPaid, _history, transaction);

                // Cash and Bank transactions are recorded in the Cashbook here.
                // Split payments record their cash/bank portions in FinalizeSessionWithSplitPayment.
                // When a pre-chargeable reservation deposit is counting towards this bill,
                // that money was already received when the reservation was made, so it is
                // left out of this session's cashbook entry to avoid double counting.
                var depositCredit = session.ReservationDepositCredit ?? 0m;
                // Split payments already wrote their rows in FinalizeSessionWithSplitPayment, so
                // only Cash and Bank are logged here.
                if (transactionType == "Cash" || transactionType == "Bank")
                {
                    LogCashbookEntry(session, bill, amountPaid, transactionType, depositCredit, transaction);
                }

                // Deposit refund: if the deposit exceeds this session's actual bill, the excess
                // goes back out of the drawer. Logged separately so it isn't counted as sales.
                var depositRefund = ComputeDepositRefundAmount(bill.TotalBill, depositCredit);
                // The refund row is written whatever the payment type, including Split.
                if (depositRefund > 0)
                {
                    // A missing deposit method counts as cash. Any value other than "Bank" becomes
                    // a drawer outflow, and "Bank" becomes a bank outflow.
                    var method = session.ReservationDepositMethod ?? "Cash";
                    _cashbook.Insert(new Snooker_Manager_POS.Models.CashbookEntry
                    {
                        Amount = depositRefund,
                        FlowType = method == "Bank"
                            ? Snooker_Manager_POS.Models.CashFlowType.BankOut
                            : Snooker_Manager_POS.Models.CashFlowType.Out,
                        Category = "Reservation Deposit Refund",
                        Description = $"{session.PlayerName} - {session.TableName} - Deposit refund ({depositCredit:0.##} deposited, {bill.TotalBill:0.##} billed)"
                    }, transaction);
                }

                // The deposit counts as money already received for the member's bill,
                // just like the physical cash/bank would have if no reservation had taken place.
                var totalTendered = amountPaid + depositCredit;

                // The deposit is added to the amount paid before the balance is compared. With
                // bill 40, paid 10 and deposit 25, the customer tendered 35, which leaves a
                // shortfall of 5.
                HandleMemberBalanceAndChange(member, totalTendered, bill.TotalBill, transactionType, "Unpaid balance from session on " + session.TableName, transaction, session, decisions);

                // Match history is recorded before the table is updated, and inside the same
                // transaction.
                RecordMatchHistory(session, table, bill, transaction);

                // Reloads the table from the repository instead of using the table argument.
                UpdateTableState(session, transaction);

                // Status and total are set only after every write above has succeeded, so a
                // failure earlier leaves them for the catch block to restore.
                session.Status = "Completed";
                session.TotalAmount = bill.TotalBill;
                _sessions.Update(session, transaction);

                // Nothing is permanent until this commit; every repository call above used this
                // transaction.
                transaction.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // EXPLICIT ROLLBACK of in-memory state
                session.Status = originalStatus;
                // Only these three session fields are restored. Other in-memory objects touched
                // during processing are not reset here.
                session.TotalAmount = originalTotal;
                session.EndTime = originalEndTime;

                // Undoes every database write made in this transaction, including split cashbook
                // rows inserted by the caller before the call.
                transaction.Rollback();
                _logger.LogError($"Payment processing failed for session {session.SessionId} on table {session.TableName}.", ex);
                // The raw exception message is shown to the user, and the method returns false
                // instead of rethrowing.
                _notificationService.ShowMessage($"A critical error occurred during payment processing. All changes have been reverted.\n\nError: {ex.Message}", "Payment Failed", NotificationType.Error);
                return false;
            }
        }

        /// <summary>
        /// Uses local time and only fills an end time that is missing.
        /// </summary>
        private void FinalizeSessionTiming(PlayerSession session)
        {
            if (session.EndTime == null)
            {
                session.EndTime = DateTime.Now;
            }
        }

        /// <summary>
        /// How much cash/bank money is recorded as "sale income" in the cashbook for one
        /// customer's share of a bill. Any portion already paid upfront with a pre-chargeable
        /// reservation deposit (credit held at the venue) is left out because it was already
        /// received at the time of booking.
        /// </summary>
        /// <param name="totalBill">What this customer's share of the bill is.</param>
        /// <param name="tendered">Money physically handed over (cash or bank).</param>
        /// <param name="depositCredit">Pre-chargeable reservation deposit already counting towards the bill (0 if none).</param>
        internal static decimal ComputeSaleEntryAmount(decimal totalBill, decimal tendered, decimal depositCredit)
        {
            // Counts only the part of the bill not already covered by the deposit, capped at the
            // bill. Bill 40, tendered 20, deposit 25: min(40, 45) − 25 = 15. Bill 40, tendered 50,
            // no deposit: 40, so overpaid change is not counted as a sale. Bill 18, tendered 0,
            // deposit 25: 18 − 25 is negative, which gives 0.
            return Math.Max(0, Math.Min(totalBill, tendered + depositCredit) - depositCredit);
        }

        /// <summary>
        /// Logs the cash or bank money received for a session bill to the cashbook.
        /// When the session has a Pre-Chargeable reservation deposit as its credit to it, the part
        /// of the bill that the deposit pays for is already accounted for (received at reservation
        /// time), so it isn't counted as a second sale here. Cash/bank handed over on top of the
        /// deposit still is.
        /// </summary>
        private void LogCashbookEntry(PlayerSession session, Snooker_Manager_POS.Models.PlayerBill bill, decimal amountpaid, string transactionType, decimal depositCredit, IDbTransaction transaction)
        {
            // A zero bill writes no row.
            if (bill.TotalBill > 0)
            {
                var saleAmount = ComputeSaleEntryAmount(bill.TotalBill, amountpaid, depositCredit);
                // Skips the row when the deposit already covers everything that was tendered
                // against the bill.
                if (saleAmount <= 0) return;

                var totalTendered = amountpaid + depositCredit;
                // The label compares the bill with the total tendered including the deposit, not
                // with the sale amount actually logged.
                var description = totalTendered == bill.TotalBill
                    ? $"Bill Total"
                    : (totalTendered < bill.TotalBill ? $"Partial Payment" : $"Bill Total (Overpaid)");

                // Only Cash and Bank produce rows; any other type writes nothing. ProcessPayment
                // calls this method only for those two types.
                if (transactionType == "Cash")
                {
                    _cashbook.Insert(new Snooker_Manager_POS.Models.CashbookEntry
                    {
                        Amount = saleAmount,
                        FlowType = Snooker_Manager_POS.Models.CashFlowType.In,
                        Category = "Sale",
                        Description = $"{session.PlayerName} - {session.TableName} - {description}"
                    }, transaction);
                }
                else if (transactionType == "Bank")
                {
                    _cashbook.Insert(new Snooker_Manager_POS.Models.CashbookEntry
                    {
                        Amount = saleAmount,
                        FlowType = Snooker_Manager_POS.Models.CashFlowType.BankIn,
                        Category = "Sale",
                        Description = $"{session.PlayerName} - {session.TableName} - {description}"
                    }, transaction);
                }
            }
        }

        /// <summary>
        /// amountPaid is whatever the caller treats as tendered; for sessions that includes the
        /// deposit credit. A shortfall is added as member credit, and an overpayment can first
        /// reduce existing debt. Each step happens only when the matching flag in decisions is set.
        /// </summary>
        private void HandleMemberBalanceAndChange(Member member, 
                                                 decimal amountPaid, 
                                                 decimal totalBill, 
                                                 string paymentMethod, 
                                                 string creditDescription, 
                                                 IDbTransaction transaction,
                                                 PlayerSession session = null,
                                                 PaymentDecisions decisions = null)
        {
            // Positive means overpaid and negative means underpaid; exactly zero does nothing.
            decimal difference = amountPaid - totalBill;
            
            if (difference < 0) // Partial payment
            {
                decimal shortfall = Math.Abs(difference);
                // Shortfalls of 0.009 or less are ignored as rounding. Without a decision to add
                // the rest to credit, a shortfall is not recorded by this method.
                if (shortfall > 0.009m)
                {
                    if (decisions != null && decisions.AddRemainingToCredit)
                    {
                        // A null transaction from CreditManager means no transaction is inserted
                        // and the member is not updated.
                        var creditTxn = CreditManager.AddCreditToMember(member, shortfall, creditDescription);
                        if (creditTxn != null)
                        {
                            _members.InsertTransaction(creditTxn, transaction);
                            _members.Update(member, transaction);
                        }
                    }
                }
            }
            else if (difference > 0) // Overpayment
            {
                // change starts as the full overpayment and is reduced by any debt paid off.
                decimal change = difference;

                // If member has credit debt, use overpayment to reduce debt first
                if (member.Balance < 0)
                {
                    // Only members with a negative balance and an explicit decision take this
                    // path. Change 10 with balance −6 pays off 6 and leaves 4 change. Change 10
                    // with balance −20 pays off 10 and leaves 0.
                    if (decisions != null && decisions.UseOverpaymentToReduceDebt)
                    {
                        var debtToReduce = Math.Min(change, Math.Abs(member.Balance));
                        var paymentTxn = CreditManager.AddPaymentFromMember(member, debtToReduce, "Credit reduction from table overpayment - " + paymentMethod);
                        if (paymentTxn != null)
                        {
                            _members.InsertTransaction(paymentTxn, transaction);
                            // Cashbook logging: only log if NOT a split payment (because split handles its own entries)
                            if (paymentMethod != "Split")
                            {
                                // The cashbook row records only the amount used against the debt.
                                // The flow is bank for "Bank" and drawer for any other type except
                                // Split, which is skipped.
                                _cashbook.Insert(new Snooker_Manager_POS.Models.CashbookEntry
                                {
                                    Amount = debtToReduce,
                                    FlowType = paymentMethod == "Bank" ? Snooker_Manager_POS.Models.CashFlowType.BankIn : Snooker_Manager_POS.Models.CashFlowType.In,
                                    Category = "Credit Payment",
                                    Description = "Credit debt reduced via overpayment for " + member.Name
                                }, transaction);
                            }
                        }
                        // The member is saved and change is reduced even when CreditManager
                        // returned no transaction.
                        _members.Update(member, transaction);
                        change -= debtToReduce;
                    }
                    // If user chose not to reduce debt, whole amount becomes change
                }

                // If there is any remaining change, show it
                if (change > 0)
                {
                    // The currency symbol always comes from the stored configuration, even when a
                    // configuration was injected.
                    var config = _configuration.GetClubConfiguration();
                    _notificationService.ShowMessage($"Change Due: {config.CurrencySymbol}{change:0.00}", "Change", NotificationType.Information);
                }
            }
        }

        /// <summary>
        /// Finalizes a standalone canteen sale (no table session).
        /// </summary>
        public bool FinalizeCanteenSale(Member? member, List<Snooker_Manager_POS.Models.CartItem> cart, decimal totalBill, decimal amountPaid, string paymentMethod, decimal cashAmount, decimal bankAmount, Snooker_Manager_POS.Models.HeldCanteenBill? heldBill = null, PaymentDecisions? decisions = null)
        {
            // Everything below runs in one transaction. cashAmount and bankAmount drive the
            // cashbook rows, while amountPaid and totalBill drive the balance check. The cashbook
            // amounts are logged as given, not capped at the bill.
            using (var connection = _dbService.GetConnection())
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // The "Walk-in" label is used in cashbook descriptions and in the sale
                        // record.
                        string customerName = member?.Name ?? "Walk-in";

                        // 1. Cashbook logging (Cash, Bank, or Split)
                        if (paymentMethod == "Cash" && cashAmount > 0)
                        {
                            // For Cash and Bank only the matching amount is logged, and only when
                            // it is positive; amountPaid is not used for the cashbook.
                            _cashbook.Insert(new Snooker_Manager_POS.Models.CashbookEntry
                            {
                                Amount = cashAmount,
                                FlowType = Snooker_Manager_POS.Models.CashFlowType.In,
                                Category = "Standalone Canteen Sale",
                                Description = $"Canteen sale for {customerName}"
                            }, transaction);
                        }
                        else if (paymentMethod == "Bank" && bankAmount > 0)
                        {
                            _cashbook.Insert(new Snooker_Manager_POS.Models.CashbookEntry
                            {
                                Amount = bankAmount,
                                FlowType = Snooker_Manager_POS.Models.CashFlowType.BankIn,
                                Category = "Standalone Canteen Sale",
                                Description = $"Canteen sale for {customerName}"
                            }, transaction);
                        }
                        else if (paymentMethod == "Split")
                        {
                            // Each part of a split is logged separately, and a zero part is
                            // skipped.
                            if (cashAmount > 0)
                            {
                                _cashbook.Insert(new Snooker_Manager_POS.Models.CashbookEntry
                                {
                                    Amount = cashAmount,
                                    FlowType = Snooker_Manager_POS.Models.CashFlowType.In,
                                    Category = "Standalone Canteen Sale",
                                    Description = $"Canteen sale for {customerName} - Cash"
                                }, transaction);
                            }
                            if (bankAmount > 0)
                            {
                                _cashbook.Insert(new Snooker_Manager_POS.Models.CashbookEntry
                                {
                                    Amount = bankAmount,
                                    FlowType = Snooker_Manager_POS.Models.CashFlowType.BankIn,
                                    Category = "Standalone Canteen Sale",
                                    Description = $"Canteen sale for {customerName} - Bank"
                                }, transaction);
                            }
                        }

                        // 2. Handle balance and change — only meaningful for registered members.
                        // A walk-in with no member record has no balance/overpayment to track, so skip it.
                        if (member != null)
                        {
                            // Overpayment and shortfall are handled the same way as in the session
                            // path. With no session, change and debt reduction use paymentMethod
                            // directly.
                            HandleMemberBalanceAndChange(member, amountPaid, totalBill, paymentMethod, $"Unpaid balance from canteen sale", transaction, null, decisions);
                        }
                        else if (amountPaid < totalBill)
                        {
                            // A walk-in must pay in full. The throw happens after the cashbook
                            // rows were inserted, so the catch block rolls them back.
                            throw new InvalidOperationException("Cannot process a credit sale for a non-registered customer. Full payment is required.");
                        }

                        // 3. Inventory adjustment
                        if (heldBill != null)
                        {
                            // Stock for a held bill was already deducted when it was held, so only
                            // the difference is applied. Held 3 and final 1 restores 2; held 0 and
                            // final 4 deducts 4. ToDictionary throws on a repeated item id, which
                            // rolls back the sale.
                            var activeItemsMap = heldBill.Items?.ToDictionary(i => i.OriginalItem.Id, i => i.Quantity) ?? new Dictionary<int, int>();
                            var finalItemsMap = cart?.ToDictionary(i => i.OriginalItem.Id, i => i.Quantity) ?? new Dictionary<int, int>();

                            var allItemIds = activeItemsMap.Keys.Union(finalItemsMap.Keys);

                            foreach (var itemId in allItemIds)
                            {
                                activeItemsMap.TryGetValue(itemId, out int deductedQty);
                                finalItemsMap.TryGetValue(itemId, out int finalQty);

                                // checked makes an integer overflow throw, which the catch block
                                // turns into a rollback.
                                int toRestore = checked(deductedQty - finalQty);
                                if (toRestore != 0)
                                {
                                    // Items no longer in inventory are skipped, but the rest of
                                    // the sale still goes through.
                                    var inventoryItem = _canteen.GetItemById(itemId);
                                    if (inventoryItem != null)
                                    {
                                        inventoryItem.StockQuantity = checked(inventoryItem.StockQuantity + toRestore);
                                        _canteen.UpdateItem(inventoryItem, transaction);
                                    }
                                }
                            }
                            // The held bill is removed in the same transaction, so a failed sale
                            // leaves it in place.
                            _canteen.DeleteHeldBill(heldBill.BillId, transaction);
                        }
                        else
                        {
                            // With no held bill nothing has been deducted yet, so the whole cart
                            // is deducted; cart must not be null on this path.
                            foreach (var item in cart)
                            {
                                var inventoryItem = _canteen.GetItemById(item.OriginalItem.Id);
                                if (inventoryItem != null)
                                {
                                    inventoryItem.StockQuantity = checked(inventoryItem.StockQuantity - item.Quantity);
                                    _canteen.UpdateItem(inventoryItem, transaction);
                                }
                            }
                        }

                        // 4. Persist to Standalone Canteen History
                        var standaloneSale = new Snooker_Manager_POS.Models.StandaloneCanteenSale
                        {
                            Date = DateTime.Now,
                            CustomerName = customerName,
                            TotalAmount = totalBill,
                            Items = cart
                        };
                        // The stored total is totalBill, not the amount paid.
                        _canteen.InsertStandaloneSale(standaloneSale, transaction);

                        transaction.Commit();
                        // The success message is shown only after the commit has succeeded.
                        _notificationService.ShowMessage("Sale finalized successfully.", "Success", NotificationType.Information);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Undoes the cashbook, balance, inventory and held-bill changes made in
                        // this call.
                        transaction.Rollback();
                        _logger.LogError("Canteen payment processing failed.", ex);
                        _notificationService.ShowMessage($"A critical error occurred during canteen payment processing. All changes have been reverted.\n\nError: {ex.Message}", "Payment Failed", NotificationType.Error);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Writes through the shared history and session repositories so that the history joins the
        /// payment transaction.
        /// </summary>
        private void RecordMatchHistory(PlayerSession session, Snooker_Manager_POS.Models.SnookerTable table, Snooker_Manager_POS.Models.PlayerBill bill, IDbTransaction transaction)
        {
            MatchHistoryManager.AddCompletedSession(session, table, bill, _history, _sessions, transaction);
        }

        private void UpdateTableState(PlayerSession session, IDbTransaction transaction)
        {
            // A table that is not found is skipped without an error.
            var table = _tables.GetById(session.TableId);
            if (table != null)
            {
                if (table.ActiveSessions != null)
                {
                    // Removes every entry with this session's id; null entries stay in the list.
                    table.ActiveSessions.RemoveAll(s => s != null && s.SessionId == session.SessionId);
                }

                // The table becomes Available only when the active list exists and is empty; a
                // null list leaves the status unchanged.
                if (table.ActiveSessions != null && !table.ActiveSessions.Any())
                {
                    table.Status = Snooker_Manager_POS.Models.SnookerTableStatus.Available;
                    table.StartTime = null;
                }

                if (table.CompletedSessions == null) table.CompletedSessions = new System.Collections.Generic.List<PlayerSession>();
                // Repeated calls for the same session do not add it to the completed list twice.
                if (!table.CompletedSessions.Any(s => s != null && s.SessionId == session.SessionId))
                {
                    table.CompletedSessions.Add(session);
                }

                // Saves the table inside the payment transaction, so a later failure restores its
                // stored state.
                _tables.Update(table, transaction);
            }
        }
    }
}
