/*
 * Shows one player's bill for a session and takes its payment. The constructors run
 * InitializeComponent and then InitializeCommon, which sets which cost labels are visible and
 * wires handlers. Load stamps a missing end time and calculates the bill unless a bill with a
 * non-zero total was supplied. Discounts and extra charges are written into the shared session and
 * then the whole bill is recalculated with BillingCalculator and redrawn by DisplayBill.
 * Finalizing asks about credit or debt, calls the payment processor and, on success, sets
 * PaymentResult, logs extra charges, may print, and closes with OK. Closing without OK puts back
 * the extra charges and any end time that Load stamped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms
{
    public partial class PlayerBillingForm : Form
    {
        /// <summary>
        /// This form writes to the session: EndTime, ExtraCharges, FramesDiscount and
        /// CanteenDiscount. The same object is returned as PaymentResult.UpdatedSession.
        /// </summary>
        private readonly PlayerSession _session;
        /// <summary>
        /// When the caller passes null, this falls back to AppServices.Default.
        /// </summary>
        private readonly IAppServices _services;
        private readonly SnookerTable _table;
        private readonly Member _member;
        /// <summary>
        /// Loaded in InitializeCommon and again in Load. It supplies the currency symbol,
        /// TimedBillingRule and AutoPrintReceipt. Each recalculation fetches a fresh configuration
        /// for BillingCalculator instead of using this field.
        /// </summary>
        private ClubConfiguration _clubConfig; // Club configuration
        /// <summary>
        /// Guards against finalizing twice. It is reset only when the form does not end with OK, so
        /// after a successful payment it stays set.
        /// </summary>
        private bool _isFinalizingPayment;
        /// <summary>
        /// Extra charges as they were when the form opened, so they can be put back when the form
        /// closes without OK.
        /// </summary>
        private decimal _extraChargesAtOpen;
        /// <summary>
        /// True only when Load supplied the end time itself. Closing without OK then clears it back
        /// to null.
        /// </summary>
        private bool _endTimeStampedAtLoad;

        /// <summary>
        /// Set only by a successful finalize; it is not assigned on cancel or on failure.
        /// </summary>
        public PaymentResult PaymentResult { get; private set; }

        /// <summary>
        /// A bill whose TotalBill is zero at Load is replaced by a fresh calculation.
        /// </summary>
        private PlayerBill _playerBill = new PlayerBill(); // To store calculated bill

        public PlayerBillingForm(PlayerSession session, SnookerTable table, Member member, IAppServices services = null)
        {
            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);
            _session = session;
            _table = table;
            _member = member;
            _services = services ?? AppServices.Default;
            _ = _services.Configuration.GetConfigValue("ContactInfo", null);
            // Must run after _services is assigned, because it reads the configuration through it.
            InitializeCommon();
        }

        // Constructor to accept an existing PlayerBill
        public PlayerBillingForm(PlayerSession session, SnookerTable table, Member member, PlayerBill bill, IAppServices services = null)
        {
            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);
            _session = session;
            _table = table;
            _member = member;
            _playerBill = bill ?? new PlayerBill(); // Use provided bill, or create new if null
            _services = services ?? AppServices.Default;
            InitializeCommon();
        }

        /// <summary>
        /// Sets visibility for the no-segment case. Per-minute billing hides both frame labels,
        /// billiard mode shows both, and snooker frames shows the cost while leaving the
        /// lost-frames label at its designer setting. DisplayBill overrides these flags when
        /// segment bills exist.
        /// </summary>
        private void InitializeCommon() // Extracted common initialization logic
        {
            _clubConfig = _services.Configuration.GetClubConfiguration();

            bool isBilliardGameMode = this._session.BilliardGameType.HasValue;

            if (this._session.BillingMode == TableBillingMode.PerMinute)
            {
                this.lblFramesCost.Visible = false;
                this.lblFramesLost.Visible = false;
            }
            else if (isBilliardGameMode)
            {
                this.lblFramesCost.Visible = true;
                this.lblFramesLost.Visible = true;
            }
            else
            {
                this.lblFramesCost.Visible = true;
            }

            // Each constructor calls this method once, so the handler is attached only once.
            this.btnApplyDiscount.Click += BtnApplyDiscount_Click;
            // Lets the form's KeyDown see Escape and Ctrl+Enter before the focused control does.
            this.KeyPreview = true;
            this.KeyDown += PlayerBillingForm_KeyDown;
            this._extraChargesAtOpen = this._session.ExtraCharges;
            this.FormClosing += PlayerBillingForm_FormClosing;
        }


        /// <summary>
        /// Focus is set here, once the form is visible, rather than in Load.
        /// </summary>
        private void PlayerBillingForm_Shown(object sender, EventArgs e)
        {
            nudPaymentAmount.Focus();
        }

        private void PlayerBillingForm_Load(object sender, EventArgs e)
        {
            _clubConfig = _services.Configuration.GetClubConfiguration(); // Ensure latest config is loaded

            // An open session is billed up to now. The flag records this so that a cancelled
            // dialog leaves the session open again.
            if (!_session.EndTime.HasValue)
            {
                _session.EndTime = DateTime.Now;
                _endTimeStampedAtLoad = true;
            }

            if (_playerBill.TotalBill == 0m)
            {
                _playerBill = BillingCalculator.CalculatePlayerBill(_session, _table, _services.Configuration.GetClubConfiguration());
            }

            DisplayBill();

            // Assigning a NumericUpDown value below its Minimum throws, so a smaller total falls
            // back to 0. For example, a total of 120.50 fills the field with 120.50.
            if (_playerBill.TotalBill >= nudPaymentAmount.Minimum)
            {
                nudPaymentAmount.Value = _playerBill.TotalBill;
            }
            else
            {
                nudPaymentAmount.Value = 0m;
            }

            // Selecting all the text lets the operator type an amount over the prefilled total.
            nudPaymentAmount.Select(0, nudPaymentAmount.Text.Length);

        }

        /// <summary>
        /// Chooses one of three layouts. With segment bills it shows a timed summary when every
        /// segment is per-minute, or frames and games otherwise. Without segments it shows billiard
        /// games when a game type is set, or else plain frames. It then writes canteen cost,
        /// discount, extra charges, any deposit and the total.
        /// </summary>
        private void DisplayBill()
        {
            string currency = _clubConfig.CurrencySymbol;

            lblBillingPlayerName.Text = $"Billing for: {_session.PlayerName}";
            lblTimePlayed.Text = $"Time Played: {_session.Duration:hh\\:mm\\:ss}";

            if (_playerBill.SegmentBills.Count > 0)
            {
                decimal totalSegmentCost = _playerBill.SegmentBills.Sum(s => s.TotalSegmentCost);
                bool allSegmentsArePerMinute = _playerBill.SegmentBills.All(s => s.BillingMode == TableBillingMode.PerMinute);
                if (allSegmentsArePerMinute)
                {
                    TimeSpan totalDuration = TimeSpan.Zero;
                    // The lambda adds each duration to totalDuration as a side effect. ToList
                    // forces the enumeration, so the total is complete before it is used below.
                    List<string> segmentDetails = _playerBill.SegmentBills.Select((s, i) =>
                    {
                        totalDuration += s.Duration;
                        return $"Sess {i + 1}: {s.Duration:mm\\:ss} = {currency}{s.TotalSegmentCost:0.00}";
                    }).ToList();

                    int sessionCount = _playerBill.SegmentBills.Count;
                    // One segment reads "1 session"; two read "2 sessions".
                    lblTimePlayed.Text = $"Total Timed Play: {totalDuration:hh\\:mm\\:ss} ({sessionCount} session{(sessionCount > 1 ? "s" : "")})";
                    lblFramesCost.Text = $"Time Cost: {currency}{totalSegmentCost:0.00}";
                    lblFramesCost.Visible = true;
                    lblFramesLost.Visible = false;

                    // Show who actually pays this session's time bill
                    if (!_session.IsTimedBillPayer && _session.TimedBillPayerName != null)
                    {
                        lblFramesCost.Text += $"  (Time paid by {_session.TimedBillPayerName})";
                    }
                    else if (_session.TimedPlayerCount > 1)
                    {
                        if (_clubConfig?.TimedBillingRule == TimedBillingRule.SplitBill)
                            lblFramesCost.Text += $"  (Split among {_session.TimedPlayerCount} players)";
                    }

                }
                else
                {
                    // Frames from all three red counts are summed across segments, alongside
                    // billiard games played.
                    int totalFramesLostFromSegments = _playerBill.SegmentBills.Sum(s => s.FramesLost6Red + s.FramesLost10Red + s.FramesLost15Red);
                    int totalGamesPlayedFromSegments = _playerBill.SegmentBills.Sum(s => s.BilliardGamesPlayed);
                    _ = string.Join(" + ", _playerBill.SegmentBills.Select(s =>
                    {
                        string gameType = s.GameCategory == TableGameCategory.Billiards ? "Billiards" : "Snooker";
                        return $"{gameType}: {currency}{s.TotalSegmentCost:0.00}";
                    }));

                    lblFramesLost.Text = $"Frames: {totalFramesLostFromSegments} | Games: {totalGamesPlayedFromSegments}";
                    lblFramesCost.Text = $"Game Cost: {currency}{totalSegmentCost:0.00}";
                    lblFramesLost.Visible = true;
                    lblFramesCost.Visible = true;
                }
            }
            else if (_session.BilliardGameType.HasValue)
            {
                string gameTypeStr = _session.BilliardGameType.Value.ToString();
                lblFramesLost.Text = $"Games Played ({gameTypeStr}): {_session.BilliardGamesPlayed}";
                lblFramesCost.Text = $"Games Cost: {currency}{_playerBill.BilliardGamesCost:0.00}";
            }
            else
            {
                // Sums 6-, 10- and 15-red frames lost from the session itself.
                int FramesLost = _session.FramesLost6Red + _session.FramesLost10Red + _session.FramesLost15Red;
                lblFramesLost.Text = $"Frames Lost: {FramesLost}";
                lblFramesCost.Text = $"Frames Cost: {currency}{_playerBill.FramesCost:0.00}";
            }

            lblCanteenCost.Text = $"Canteen Cost: {currency}{_playerBill.CanteenCost:0.00}";

            // Frames and canteen discounts are shown together as one figure.
            decimal currentDiscount = _playerBill.FramesDiscount + _playerBill.CanteenDiscount;
            lblAppliedDiscount.Text = $"Discount: {currency}{currentDiscount:0.00}";

            if (_playerBill.ExtraCharges > 0)
            {
                lblAppliedDiscount.Text += $"   Extra Charges: {currency}{_playerBill.ExtraCharges:0.00}";
            }

            // Show deposit already paid (applied at reservation)
            decimal depositPaid = _session.ReservationDepositCredit ?? 0m;
            // The amount due never goes below zero. For example, a total of 800.00 with a 1000.00
            // deposit shows 0.00 due.
            if (depositPaid > 0)
            {
                decimal amountDue = Math.Max(0m, _playerBill.TotalBill - depositPaid);
                lblAppliedDiscount.Text += $"   Deposit already paid: {currency}{depositPaid:0.00}   Amount due now: {currency}{amountDue:0.00}";
            }

            // This replaces the designer text completely, so the label shows only the symbol and
            // the amount.
            lblTotalBill.Text = $"{currency}{_playerBill.TotalBill:0.00}";
        }

        /// <summary>
        /// Match cost is time plus frames plus billiard games. A percentage is checked to be in
        /// 0–100, needs a category with a non-zero cost, and is rounded to two places. A flat value
        /// is used as entered. The result may not exceed the chosen category's cost, and it is
        /// written to the session rather than the bill.
        /// </summary>
        private void BtnApplyDiscount_Click(object sender, EventArgs e)
        {
            decimal enteredValue = nudDiscount.Value;
            decimal totalMatchCost = _playerBill.TimeCost + _playerBill.FramesCost + _playerBill.BilliardGamesCost;
            decimal totalCanteenCost = _playerBill.CanteenCost;
            decimal calculatedDiscount;

            if (rbDiscountPercent.Checked)
            {
                if (enteredValue < 0 || enteredValue > 100)
                {
                    _ = MessageBox.Show("Percentage must be between 0 and 100.", "Invalid Discount", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (!rbFramesDiscount.Checked && !rbCanteenDiscount.Checked)
                {
                    _ = MessageBox.Show("Please select a discount type (Frames or Canteen).", "Selection Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                decimal referenceCost = rbFramesDiscount.Checked ? totalMatchCost : totalCanteenCost;
                // This check applies only to percentages. A flat 0 passes the cap below and sets
                // both discounts to zero.
                if (referenceCost == 0)
                {
                    _ = MessageBox.Show("Selected discount has no applicable cost.", "No Applicable Cost", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // For example, 12.5% of 333.33 is 41.66625, which rounds to 41.67.
                calculatedDiscount = Math.Round((enteredValue / 100m) * referenceCost, 2);
            }
            else
            {
                calculatedDiscount = enteredValue;
            }

            // Both discounts are set once the entry passes its checks, so after a successful apply
            // only the chosen category carries a discount.

            if (rbFramesDiscount.Checked)
            {
                if (calculatedDiscount > totalMatchCost)
                {
                    _ = MessageBox.Show($"Discount cannot exceed the total match cost of {_clubConfig.CurrencySymbol}{totalMatchCost:0.00}.", "Invalid Discount", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                _session.FramesDiscount = calculatedDiscount;
                _session.CanteenDiscount = 0m;
            }
            else if (rbCanteenDiscount.Checked)
            {
                if (calculatedDiscount > totalCanteenCost)
                {
                    _ = MessageBox.Show($"Discount cannot exceed the total canteen cost of {_clubConfig.CurrencySymbol}{totalCanteenCost:0.00}.", "Invalid Discount", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                _session.FramesDiscount = 0m;
                _session.CanteenDiscount = calculatedDiscount;
            }
            else
            {
                _ = MessageBox.Show("Please select a discount type (Frames or Canteen).", "Selection Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The discount reaches the bill only through this recalculation from the session.
            _playerBill = BillingCalculator.CalculatePlayerBill(_session, _table, _services.Configuration.GetClubConfiguration());
            DisplayBill();

            // Refills the active payment field with the new total. In split mode both fields are
            // left as they were.
            if (rbCash.Checked)
            {
                nudPaymentAmount.Value = _playerBill.TotalBill;
                nudPaymentAmount.Focus();
                nudPaymentAmount.Select(0, nudPaymentAmount.Text.Length);
            }
            else if (rbBank.Checked)
            {
                nudPaymentAmount.Value = 0; // Ensure cash is 0
                nudBank.Value = _playerBill.TotalBill;
                nudBank.Focus();
                nudBank.Select(0, nudBank.Text.Length);
            }
        }

        /// <summary>
        /// Runs on every value change, including each spin step. It writes to the session at once
        /// and rebuilds the bill. Closing without OK restores the snapshot taken at open. In split
        /// mode the payment fields are not refilled.
        /// </summary>
        private void NudExtraCharges_ValueChanged(object sender, EventArgs e)
        {
            _session.ExtraCharges = nudExtraCharges.Value;
            _playerBill = BillingCalculator.CalculatePlayerBill(_session, _table, _services.Configuration.GetClubConfiguration());
            DisplayBill();

            if (rbCash.Checked)
            {
                nudPaymentAmount.Value = _playerBill.TotalBill;
            }
            else if (rbBank.Checked)
            {
                nudBank.Value = _playerBill.TotalBill;
            }
        }

        /// <summary>
        /// Cancel, Escape and the window's close button all reach here with a result other than OK.
        /// </summary>
        private void PlayerBillingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                _session.ExtraCharges = _extraChargesAtOpen;
                if (_endTimeStampedAtLoad)
                    _session.EndTime = null;
            }
        }

        /// <summary>
        /// The guard, the disabled button and the wait cursor block repeat finalizing from the
        /// button, Enter or Ctrl+Enter. The text checks catch a field the user has emptied, whose
        /// Value still holds the last valid number. When the processor reports failure, a helper
        /// returns without closing, and the finally block re-enables the button for another try.
        /// </summary>
        private void BtnFinalizePayment_Click(object sender, EventArgs e)
        {
            if (_isFinalizingPayment)
                return;

            _isFinalizingPayment = true;
            btnFinalizePayment.Enabled = false;
            UseWaitCursor = true;
            try
            {
                if (rbCash.Checked)
                {
                    if (string.IsNullOrWhiteSpace(nudPaymentAmount.Text))
                    {
                        _ = MessageBox.Show("Please enter a valid payment amount.", "Invalid Amount", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    FinalizeAsCashPayment();
                }
                else if (rbBank.Checked)
                {
                    if (string.IsNullOrWhiteSpace(nudBank.Text))
                    {
                        _ = MessageBox.Show("Please enter a valid payment amount.", "Invalid Amount", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    FinalizeAsBankPayment();
                }
                else if (rbSplit.Checked)
                {
                    if (string.IsNullOrWhiteSpace(nudPaymentAmount.Text))
                    {
                        _ = MessageBox.Show("Please enter a valid cash amount for the split payment.", "Invalid Amount", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(nudBank.Text))
                    {
                        _ = MessageBox.Show("Please enter a valid bank amount for the split payment.", "Invalid Amount", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    FinalizeAsSplitPayment();
                }
                else
                {
                    _ = MessageBox.Show("Please select a payment method (Cash, Bank, or Split).", "Selection Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            finally
            {
                // A successful helper has already set OK and closed, so nothing is re-enabled
                // then.
                if (DialogResult != DialogResult.OK)
                {
                    UseWaitCursor = false;
                    btnFinalizePayment.Enabled = true;
                    _isFinalizingPayment = false;
                }
            }
        }

        private void PlayerBillingForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Setting Cancel before closing makes FormClosing undo the extra charges and the
            // stamped end time.
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.Enter)
            {
                // Ctrl+Enter finalizes wherever focus is and goes through the same guard as the
                // button.
                BtnFinalizePayment_Click(btnFinalizePayment, EventArgs.Empty);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The difference is paid minus total. An underpayment of more than 0.009 asks whether to
        /// add the rest to the member's credit; for example, 450.00 paid on 500.00 asks about
        /// 50.00. An overpayment asks whether to reduce debt, but only when the member passed in
        /// has a negative balance. In every other case the decisions keep their defaults.
        /// </summary>
        private PaymentDecisions CollectPaymentDecisions(decimal amountPaid)
        {
            var d = new PaymentDecisions();
            decimal difference = amountPaid - _playerBill.TotalBill;

            if (difference < 0)
            {
                decimal remainingAmount = Math.Abs(difference);
                if (remainingAmount > 0.009m)
                {
                    // Falls back to "Rs" when no configuration was loaded.
                    string currency = _clubConfig?.CurrencySymbol ?? "Rs";
                    DialogResult result = MessageBox.Show(
                        $"Remaining Amount: {currency}{remainingAmount:0.00}\nDo you want to add the remaining amount to {_member.Name}'s Credit?",
                        "Remaining Amount", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    d.AddRemainingToCredit = result == DialogResult.Yes;
                }
            }
            else if (difference > 0 && _member.Balance < 0)
            {
                string currency = _clubConfig?.CurrencySymbol ?? "Rs";
                DialogResult result = MessageBox.Show(
                    $"Player has an outstanding balance of {currency}{Math.Abs(_member.Balance):0.00}. " +
                    $"The overpayment is {currency}{difference:0.00}. " +
                    "Do you want to use this to reduce their debt?",
                    "Reduce Outstanding Balance", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                d.UseOverpaymentToReduceDebt = result == DialogResult.Yes;
            }

            return d;
        }

        /// <summary>
        /// Takes the amount from the cash field. On success it reloads the member, keeping the one
        /// passed in if the lookup returns null. It logs any extra charge with the reason text,
        /// prints if auto-print is on, and closes with OK.
        /// </summary>
        private void FinalizeAsCashPayment()
        {
            decimal amountPaid = nudPaymentAmount.Value;
            PaymentDecisions decisions = CollectPaymentDecisions(amountPaid);

            bool success = _services.CreatePaymentProcessor().FinalizeSessionPayment(
                _session, _table, amountPaid, "Cash", decisions);

            if (success)
            {
                Member updatedMember = _services.Members.GetById(_session.MemberId);
                PaymentResult = new PaymentResult
                {
                    Success = true,
                    UpdatedSession = _session,
                    UpdatedMember = updatedMember ?? _member
                };

                // Logged only when there is an extra charge. The reason is whatever the text box
                // holds, which may be empty.
                if (_session.ExtraCharges > 0)
                    _services.CreateAuditLogger().Log("ExtraChargeApplied",
                        $"Extra charge {_session.ExtraCharges:0.00} on bill for {_session.PlayerName}: {txtExtraChargesReason.Text}",
                        new { _session.SessionId, _session.ExtraCharges, txtExtraChargesReason.Text });

                if (_clubConfig != null && _clubConfig.AutoPrintReceipt)
                {
                    // Total minus paid, floored at zero. For example, 450.00 paid on 500.00 gives
                    // 50.00, and 600.00 paid gives 0.00.
                    decimal change = Math.Max(0, _playerBill.TotalBill - amountPaid);
                    PrintingLogic.PrintPlayerCheckoutReceipt(_session, _playerBill, _clubConfig, _table, "Cash", amountPaid, 0, change);
                }
                // Cleared here because the finally block skips cleanup once the result is OK.
                UseWaitCursor = false;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Same as the cash path, but the amount comes from the bank field and the receipt shows
        /// zero cash.
        /// </summary>
        private void FinalizeAsBankPayment()
        {
            decimal amountPaid = nudBank.Value;
            PaymentDecisions decisions = CollectPaymentDecisions(amountPaid);

            bool success = _services.CreatePaymentProcessor().FinalizeSessionPayment(
                _session, _table, amountPaid, "Bank", decisions);

            if (success)
            {
                Member updatedMember = _services.Members.GetById(_session.MemberId);
                PaymentResult = new PaymentResult
                {
                    Success = true,
                    UpdatedSession = _session,
                    UpdatedMember = updatedMember ?? _member
                };

                if (_session.ExtraCharges > 0)
                    _services.CreateAuditLogger().Log("ExtraChargeApplied",
                        $"Extra charge {_session.ExtraCharges:0.00} on bill for {_session.PlayerName}: {txtExtraChargesReason.Text}",
                        new { _session.SessionId, _session.ExtraCharges, txtExtraChargesReason.Text });

                if (_clubConfig != null && _clubConfig.AutoPrintReceipt)
                {
                    decimal change = Math.Max(0, _playerBill.TotalBill - amountPaid);
                    PrintingLogic.PrintPlayerCheckoutReceipt(_session, _playerBill, _clubConfig, _table, "Bank", 0, amountPaid, change);
                }
                UseWaitCursor = false;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Both fields are added together for the credit and debt decisions, while the processor
        /// receives them separately. On success a confirmation box appears before the result is
        /// set.
        /// </summary>
        private void FinalizeAsSplitPayment()
        {
            decimal cashPaid = nudPaymentAmount.Value;
            decimal bankPaid = nudBank.Value;
            decimal totalPaid = cashPaid + bankPaid;
            PaymentDecisions decisions = CollectPaymentDecisions(totalPaid);

            bool success = _services.CreatePaymentProcessor().FinalizeSessionWithSplitPayment(
                _session, _table, cashPaid, bankPaid, decisions);

            if (success)
            {
                Member updatedMember = _services.Members.GetById(_session.MemberId);
                MessageBox.Show(
                    $"Payment successful.\n\n" +
                    $"Cash Paid: {_clubConfig.CurrencySymbol}{cashPaid:F2}\n" +
                    $"Paid in Bank Account: {_clubConfig.CurrencySymbol}{bankPaid:F2}",
                    "Split Payment Success",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                PaymentResult = new PaymentResult
                {
                    Success = true,
                    UpdatedSession = _session,
                    UpdatedMember = updatedMember ?? _member
                };

                if (_session.ExtraCharges > 0)
                    _services.CreateAuditLogger().Log("ExtraChargeApplied",
                        $"Extra charge {_session.ExtraCharges:0.00} on bill for {_session.PlayerName}: {txtExtraChargesReason.Text}",
                        new { _session.SessionId, _session.ExtraCharges, txtExtraChargesReason.Text });

                if (_clubConfig != null && _clubConfig.AutoPrintReceipt)
                {
                    decimal change = Math.Max(0, _playerBill.TotalBill - totalPaid);
                    PrintingLogic.PrintPlayerCheckoutReceipt(_session, _playerBill, _clubConfig, _table, "Split", cashPaid, bankPaid, change);
                }
                UseWaitCursor = false;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Enter finalizes directly only in cash mode; otherwise it moves focus to the bank field.
        /// P prints and D jumps to the discount entry.
        /// </summary>
        private void nudPaymentAmount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true; // Prevent the beep sound
                if (rbCash.Checked)
                {
                    // For cash payment, Enter can directly finalize
                    BtnFinalizePayment_Click(sender, e);
                }
                else
                {
                    // For split or bank payment, move focus to bank amount
                    nudBank.Focus();
                }
            }
            else if (e.KeyCode == Keys.P)
            {
                e.SuppressKeyPress = true; // Prevent the beep sound
                btnPrint.PerformClick();
            }
            else if (e.KeyCode == Keys.D)
            {
                e.SuppressKeyPress = true; // Prevent the beep sound
                nudDiscount.Focus();
                nudDiscount.Select(0, nudDiscount.Text.Length);
            }
        }

        /// <summary>
        /// Prints from the current field values without finalizing or changing any state. Both
        /// fields are added into the paid total whatever method is selected.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            string paymentMethod = rbSplit.Checked ? "Split" : (rbBank.Checked ? "Bank" : "Cash");
            decimal paidCash = nudPaymentAmount.Value;
            decimal paidBank = nudBank.Value;
            decimal totalPaid = paidCash + paidBank;
            decimal change = Math.Max(0, _playerBill.TotalBill - totalPaid);
            PrintingLogic.PrintPlayerCheckoutReceipt(
                _session,
                _playerBill,
                _clubConfig,
                _table,
                paymentMethod,
                paidCash,
                paidBank,
                change);
        }



        /// <summary>
        /// Enter goes through the button's click, so it shares the finalize guard. P and D behave
        /// as they do in the cash field.
        /// </summary>
        private void nudBank_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true; // Prevent the beep sound
                btnFinalizePayment.PerformClick();
            }
            else if (e.KeyCode == Keys.P)
            {
                e.SuppressKeyPress = true; // Prevent the beep sound
                btnPrint.PerformClick();
            }
            else if (e.KeyCode == Keys.D)
            {
                e.SuppressKeyPress = true; // Prevent the beep sound
                nudDiscount.Focus();
                nudDiscount.Select(0, nudDiscount.Text.Length);
            }
        }

        /// <summary>
        /// The apply step already refocuses for cash and bank. This repeats that, adds split mode,
        /// and moves focus even when validation rejected the entry.
        /// </summary>
        private void nudDiscount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true; // Prevent the beep sound

                BtnApplyDiscount_Click(sender, e);

                // Also move focus to payment amount after applying discount
                if (rbCash.Checked)
                {
                    nudPaymentAmount.Focus();
                }
                else if (rbBank.Checked)
                {
                    nudBank.Focus();
                }
                else if (rbSplit.Checked)
                {
                    nudPaymentAmount.Focus();
                }
            }
        }


        /// <summary>
        /// Enables both fields and keeps their current values. None of these three handlers tests
        /// Checked, so switching methods runs both the old button's handler and the new one's.
        /// </summary>
        private void rbSplit_CheckedChanged(object sender, EventArgs e)
        {
            nudBank.Enabled = true;
            nudPaymentAmount.Enabled = true;
            nudPaymentAmount.Focus();
        }

        private void rbCash_CheckedChanged(object sender, EventArgs e)
        {
            nudBank.Enabled = false;
            nudPaymentAmount.Enabled = true;
            nudPaymentAmount.Focus();
            // Refills cash with the full total. Any amount in the bank field is left as it was.
            nudPaymentAmount.Value = _playerBill.TotalBill;
        }

        private void rbBank_CheckedChanged(object sender, EventArgs e)
        {
            nudBank.Enabled = true;
            nudPaymentAmount.Enabled = false;
            // Cash is zeroed so the whole total sits in the bank field.
            nudPaymentAmount.Value = 0;
            nudBank.Value = _playerBill.TotalBill;
            nudBank.Focus();
        }



        /// <summary>
        /// Selecting all the text on entry lets a typed value replace the old one.
        /// </summary>
        private void nudDiscount_Enter(object sender, EventArgs e)
        {
            nudDiscount.Select(0, nudDiscount.Text.Length);
        }

        private void nudBank_Enter(object sender, EventArgs e)
        {
            nudBank.Select(0, nudBank.Text.Length);
        }

        private void nudPaymentAmount_Enter(object sender, EventArgs e)
        {
            nudPaymentAmount.Select(0, nudPaymentAmount.Text.Length);
        }

        /// <summary>
        /// Opens a modal view of the current bill; the using block disposes it when it closes.
        /// </summary>
        private void btnBillDetails_Click(object sender, EventArgs e)
        {
            using (var detailsForm = new PlayerBillDetailsForm(_session, _playerBill, _table, _services))
            {
                detailsForm.ShowDialog(this);
            }
        }
    }
}
