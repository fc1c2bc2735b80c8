using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// Takes the payment for a counter sale of CanteenSalesForm: cash, bank, split or on a
    /// member's credit, less a flat discount. It returns OK once
    /// PaymentProcessor.FinalizeCanteenSale has made the sale final, and prints the receipt when
    /// the club's settings print receipts on payment.
    /// </summary>
    public partial class CanteenPaymentForm : Form
    {
        private readonly string _playerName;
        private readonly decimal _billTotal;
        private readonly List<CartItem> _cart;
        private readonly IAppServices _services;
        private readonly HeldCanteenBill? _heldBill;
        private readonly Member? _member;
        private readonly ClubConfiguration _clubConfig;

        public CanteenPaymentForm(string playerName, decimal billTotal, List<CartItem> cart, IAppServices services, HeldCanteenBill? heldBill)
        {
            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);
            _playerName = playerName;
            _billTotal = billTotal;
            _cart = cart;
            _services = services;
            _heldBill = heldBill;
            _clubConfig = _services.Configuration.GetClubConfiguration();
            // A name that matches no member is a walk-in, who has no credit and pays in full.
            _member = _services.Members.GetByName(CanteenSalesForm.ExtractMemberName(playerName));

            lblCustomer.Text = _member == null
                ? $"Customer: {playerName} (walk-in)"
                : $"Member: {_member.Name}   Balance: {_clubConfig.CurrencySymbol}{_member.Balance:0.00}";
            // The theme opens every NumericUpDown to negative amounts; these take none.
            nudDiscount.Minimum = nudCash.Minimum = nudBank.Minimum = 0m;
            nudDiscount.Maximum = billTotal;
            chkReduceDebt.Enabled = _member != null && _member.Balance < 0;

            nudDiscount.ValueChanged += (s, e) => UpdateAmounts();
            rbCash.CheckedChanged += (s, e) => UpdateAmounts();
            rbBank.CheckedChanged += (s, e) => UpdateAmounts();
            rbSplit.CheckedChanged += (s, e) => UpdateAmounts();
            rbCredit.CheckedChanged += (s, e) => UpdateAmounts();
            btnPay.Click += BtnPay_Click;
            UpdateAmounts();
        }

        private decimal AmountDue => _billTotal - nudDiscount.Value;

        /// <summary>
        /// Shows the amount due and fills the chosen method's amount with it. Split leaves the
        /// division to the user; Credit takes no money.
        /// </summary>
        private void UpdateAmounts()
        {
            lblTotal.Text = $"Total: {_clubConfig.CurrencySymbol}{_billTotal:0.00}   Due: {_clubConfig.CurrencySymbol}{AmountDue:0.00}";
            nudCash.Enabled = rbCash.Checked || rbSplit.Checked;
            nudBank.Enabled = rbBank.Checked || rbSplit.Checked;
            if (rbSplit.Checked) return;
            nudCash.Value = rbCash.Checked ? AmountDue : 0m;
            nudBank.Value = rbBank.Checked ? AmountDue : 0m;
        }

        private void BtnPay_Click(object? sender, EventArgs e)
        {
            string method = rbSplit.Checked ? "Split" : rbBank.Checked ? "Bank" : rbCredit.Checked ? "Credit" : "Cash";
            decimal due = AmountDue;
            decimal cash = nudCash.Value;
            decimal bank = nudBank.Value;
            decimal paid = cash + bank;
            var decisions = new PaymentDecisions
            {
                // What a member leaves unpaid goes on their credit (all of it when paying on
                // credit); the processor refuses a short payment from a walk-in.
                AddRemainingToCredit = _member != null,
                UseOverpaymentToReduceDebt = chkReduceDebt.Enabled && chkReduceDebt.Checked
            };
            // Cash or bank alone is booked up to the amount due: the rest is change, or pays off
            // the member's debt, which the processor books itself.
            decimal cashBooked = method == "Cash" ? Math.Min(cash, due) : cash;
            decimal bankBooked = method == "Bank" ? Math.Min(bank, due) : bank;

            if (!_services.CreatePaymentProcessor().FinalizeCanteenSale(_member, _cart, due, paid, method, cashBooked, bankBooked, _heldBill, decisions))
                return;

            if (_clubConfig.AutoPrintReceipt)
            {
                decimal creditAdded = _member == null ? 0m : Math.Max(0m, due - paid);
                PrintingLogic.PrintCanteenReceipt(_cart, _playerName, _clubConfig, nudDiscount.Value, paid, method, cash, bank, creditAdded);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
