/*
 * Builds one business day through the payment processor, credit manager and cashbook, then checks
 * what the rest of the program reads from it. The checks cover the end-of-day report, its CSV
 * export and the EndOfDayForm labels, which must agree on the totals. They also cover the credit
 * movements form, which must list only that day, and closing the day, which must store one history
 * record and start the next day empty. The last test ends a shift and checks the counted cash.
 * Every test starts from its own TestServices and calls MakeDay first, so the figures asserted are
 * the ones traced in MakeDay. The shift test answers the form's modal input boxes from an
 * Application.Idle handler, because those dialogs block the call that opens them.
 */
using System.Reflection;
using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace SnookerManagerPOS.Tests;

public class EndOfDayTests
{
    /// <summary>
    /// A day as the other screens write it: a per-frame session paid in cash (discount 50, extra
    /// 20), a timed one paid by bank, a per-frame one part paid with the rest on credit, a cash
    /// canteen sale, a cash payment off the credit, a write-off and a cash expense.
    /// </summary>
    private static Member MakeDay(IAppServices services)
    {
        // The day start is put two hours back so every record inserted below, stamped now or a few
        // minutes ago, falls inside the day the reports read.
        DayManager.SetCurrentDayStartTime(DateTime.Now.AddHours(-2), services.Configuration);
        services.Configuration.SetConfigValue("PerMinuteRate", "10");
        var member = services.Members.Insert(new Member { Name = "Bilal", MembershipId = "M-100" });
        services.Tables.Insert(new SnookerTable { Name = "Table 1", GameCategory = TableGameCategory.Snooker });
        var table = services.Tables.GetByName("Table 1");
        var payments = services.CreatePaymentProcessor();
        // Play fills in the table and member, stores the session, then settles it;
        // AddRemainingToCredit puts any unpaid part on the member's credit, which is how the third
        // session leaves 50 owed.
        void Play(PlayerSession s, decimal paid, string method)
        {
            s.TableId = table.Id; s.TableName = table.Name; s.MemberId = member.Id; s.PlayerName = member.Name;
            services.Sessions.Insert(s);
            Assert.True(payments.FinalizeSessionPayment(s, table, paid, method, new PaymentDecisions { AddRemainingToCredit = true }));
        }
        // The 450 frame total asserted later covers three 15-red frames, 150 each, so this bill is
        // 2 × 150 - 50 + 20 = 270, paid in full in cash.
        Play(new PlayerSession { BillingMode = TableBillingMode.PerFrame, FramesLost15Red = 2, FramesDiscount = 50m, ExtraCharges = 20m }, 270m, "Cash");
        var end = DateTime.Now.AddMinutes(-5);
        // Thirty minutes at the PerMinuteRate of 10 gives 300, paid by bank; ending five minutes
        // ago keeps both times inside the day.
        Play(new PlayerSession { BillingMode = TableBillingMode.PerMinute, StartTime = end.AddMinutes(-30), EndTime = end }, 300m, "Bank");
        // One frame is 150, so 100 is paid in cash and the other 50 becomes the day's credit
        // issued.
        Play(new PlayerSession { BillingMode = TableBillingMode.PerFrame, FramesLost15Red = 1 }, 100m, "Cash");

        // Two teas at 40 make the 80 of canteen sales, taken in cash.
        var cart = new List<CartItem> { new CartItem { Name = "Tea", Price = 40m, Quantity = 2, OriginalItem = new CanteenItem { Id = 1, Name = "Tea" } } };
        Assert.True(payments.FinalizeCanteenSale(null, cart, 80m, 80m, "Cash", 80m, 0m));

        // The member is read again so the credit calls below start from the stored balance the
        // third session changed, not from the older copy.
        member = services.Members.GetById(member.Id);
        services.Members.InsertTransaction(CreditManager.AddPaymentFromMember(member, 30m, "cash"));
        // The credit payment goes in twice: as a member transaction for the credit figures and as
        // a cashbook entry, which makes it count in cash in (270 + 100 + 80 + 30 = 480).
        services.Cashbook.Insert(new CashbookEntry { FlowType = CashFlowType.In, Amount = 30m, Category = "Credit Payment", Description = "paid" });
        services.Members.InsertTransaction(CreditManager.WaiveCreditBalance(member, 5m, "goodwill"));
        services.Members.Update(member);
        // The 40 expense is the day's only cash out, so cash in hand is 480 - 40 = 440.
        services.Cashbook.Insert(new CashbookEntry { FlowType = CashFlowType.Out, Amount = 40m, Category = "Expense", Description = "chalk" });
        return member;
    }

    [Fact]
    public void DayReportTotalsWhatTheDayRecordedAndTheCsvHoldsTheSame()
    {
        using var test = new TestServices();
        var services = test.Services;
        MakeDay(services);
        var start = DayManager.GetCurrentDayStartTime(services.Configuration);

        var d = new ReportGenerator(services).GenerateEndOfDayReport(start, DateTime.Now);

        // Total sale is 450 frames + 300 timed + 80 canteen - 50 discount + 20 extra = 800.
        Assert.Equal(new[] { 450m, 300m, 80m, 50m, 800m, 20m }, new[] { d.TotalFramesSales, d.TotalTimeBasedSales, d.TotalCanteenSales, d.TotalDiscount, d.TotalSale, d.TotalExtraCharges });
        Assert.Equal(new[] { 480m, 40m, 440m, 300m, 0m, 300m }, new[] { d.TotalCashIn, d.TotalCashOut, d.CashInHand, d.TotalBankIn, d.TotalBankOut, d.BankBalance });
        Assert.Equal(new[] { 50m, 30m, 5m }, new[] { d.TotalCreditIssuedToday, d.TotalPaymentsReceivedToday, d.TotalWaiveOffsToday });

        var csv = new ReportGenerator(services).ExportEndOfDayToCsv(start, DateTime.Now);
        Assert.Contains("Total Sale,800.00\r\n", csv);
        Assert.Contains("Cash In Hand,440.00\r\n", csv);
        Assert.Contains("Credit Issued,50.00\r\n", csv);

        services.Configuration.SetConfigValue("IsPro", "True");
        using var form = new EndOfDayForm(services);
        form.Show();
        Application.DoEvents();
        // The form's frames label shows 750, the frame and timed sales together (450 + 300), not
        // the report's 450 frame figure.
        Assert.EndsWith("750.00", form.Controls.Find("lblTotalFramesSales", true).Single().Text);
        Assert.EndsWith("50.00", form.Controls.Find("lblCreditIssued", true).Single().Text);
    }

    [Fact]
    public void CreditMovementsListTheDaysCreditAndPayments()
    {
        using var test = new TestServices();
        var services = test.Services;
        var member = MakeDay(services);
        // A credit dated three days back lies before the day start, so it must not show among the
        // rows or totals below.
        services.Members.InsertTransaction(new Transaction { MemberId = member.Id, Type = TransactionType.Credit, Amount = 9m, Date = DateTime.Now.AddDays(-3) });

        using var form = new CreditMovementsForm(DayManager.GetCurrentDayStartTime(services.Configuration), DateTime.Now, services);
        form.Show();
        Application.DoEvents();

        // The day holds three credit movements, 50 issued, 30 received and 5 written off, and the
        // back-dated one is left out.
        Assert.Equal(3, ((DataGridView)form.Controls.Find("dgvCredit", true).Single()).Rows.Count);
        Assert.EndsWith("50.00", form.Controls.Find("lblTotalIssued", true).Single().Text);
        Assert.EndsWith("30.00", form.Controls.Find("lblTotalReceived", true).Single().Text);
    }

    [Fact]
    public void ClosingTheDayStoresItsRecordAndTheNextDayStartsEmpty()
    {
        using var test = new TestServices();
        var services = test.Services;
        MakeDay(services);
        using var form = new EndOfDayForm(services);
        form.Show();

        form.CloseDay();

        var record = Assert.Single(services.History.GetEndOfDayHistory(null, null));
        Assert.Equal(800m, record.TotalSales);
        Assert.Equal(440m, record.CashInHand);
        var nextStart = DayManager.GetCurrentDayStartTime(services.Configuration);
        // The next day starts exactly where the closed one ended, so a fresh report over it finds
        // none of MakeDay's records.
        Assert.Equal(record.DayEndTime, nextStart);
        var next = new ReportGenerator(services).GenerateEndOfDayReport(nextStart, DateTime.Now);
        Assert.Equal(0m, next.TotalSale + next.TotalCashIn + next.TotalCreditIssuedToday);

        // A day with nothing recorded is not closed.
        form.CloseDay();
        // Still one record; the refusal is reported through a notification titled Close Day.
        Assert.Single(services.History.GetEndOfDayHistory(null, null));
        Assert.Contains(test.Notifications.Shown, n => n.Title == "Close Day");
    }

    [Fact]
    public void EndingAShiftRecordsTheCountedCashAndItsDifference()
    {
        using var test = new TestServices();
        var services = test.Services;
        MakeDay(services);
        services.Configuration.SetConfigValue("ShiftsEnabled", "True");
        services.Users.Insert(new User { Username = "cashier", PasswordHash = BCrypt.Net.BCrypt.HashPassword("pass"), Role = UserRole.Cashier });
        Assert.True(AuthManager.Login("cashier", "pass", services.Users));
        var user = AuthManager.CurrentUser!;
        // The shift opens with 100 in the drawer after MakeDay's records, so the 25 entered next
        // is its only takings.
        int shiftId = services.Shifts.Insert(user.Id, "cashier", 100m);
        services.Cashbook.Insert(new CashbookEntry { FlowType = CashFlowType.In, Amount = 25m, Category = "Misc", Description = "shift takings" });

        // The count and the reason are typed into End Shift's two input boxes.
        EventHandler answer = (s, e) =>
        {
            // Runs whenever the message loop goes idle, including inside a modal dialog's loop. It
            // answers each open dialog other than the report form: a form with no text box is
            // closed, a Cash Count box gets 120, any other box gets the reason, and DialogResult
            // OK ends the dialog.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f is not EndOfDayForm).ToList())
            {
                var box = Descendants(form).OfType<TextBox>().FirstOrDefault();
                if (box == null) { form.Close(); continue; }
                box.Text = form.Text.Contains("Cash Count") ? "120" : "short";
                form.DialogResult = DialogResult.OK;
            }
        };
        // Walks the control tree depth first, each control before its own children, because a text
        // box may sit inside a panel.
        static IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(x => Descendants(x).Prepend(x));
        Application.Idle += answer;
        try
        {
            using var form = new EndOfDayForm(services);
            form.Show();
            // The End Shift handler is private, so it is invoked by reflection with a null sender
            // and empty event args, as a click would call it.
            typeof(EndOfDayForm).GetMethod("BtnEndShift_Click", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, new object[] { null, EventArgs.Empty });
        }
        finally { Application.Idle -= answer; AuthManager.Logout(); }

        // The takings of the day before the shift started are not in its drawer.
        var ended = services.Shifts.GetAll().Single(s => s.Id == shiftId);
        // Expected cash is 100 opening + 25 takings = 125; counting 120 gives a difference of 120
        // - 125 = -5, stored with the typed reason.
        Assert.Equal(("Closed", 125m, 120m, -5m, "short"), (ended.Status, ended.ExpectedEndingCash, ended.ActualEndingCash, ended.Discrepancy, ended.DiscrepancyReason));
        Assert.False(services.Shifts.HasActiveShift(user.Id));
    }
}
