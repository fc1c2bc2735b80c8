using System.ComponentModel;
using System.Reflection;
using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;
using PlayerSessionViewModel = Snooker_Manager_POS.ViewModels.PlayerSessionViewModel;

namespace SnookerManagerPOS.Tests;

public class CheckoutTests
{
    /// <summary>
    /// Read back by name to get the stored Id.
    /// </summary>
    private static SnookerTable AddTable(IAppServices services, string name)
    {
        services.Tables.Insert(new SnookerTable { Name = name, GameCategory = TableGameCategory.Snooker });
        return services.Tables.GetByName(name);
    }

    /// <summary>
    /// MembershipId is the name, so each player's member is distinct. A per-frame player is charged
    /// for the 15-red frames lost.
    /// </summary>
    private static PlayerSession Player(IAppServices services, string name, TableBillingMode mode, int frames15Red = 0)
    {
        var member = services.Members.Insert(new Member { Name = name, MembershipId = name });
        return new PlayerSession { MemberId = member.Id, PlayerName = name, BillingMode = mode, FrameType = SnookerFrameGameType.FifteenRed, FramesLost15Red = frames15Red };
    }

    private static BindingList<PlayerSessionViewModel> Rows(Form screen) =>
        (BindingList<PlayerSessionViewModel>)((DataGridView)screen.Controls.Find("dgvSessions", true).Single()).DataSource;

    /// <summary>
    /// Single requires player names to be unique among the rows.
    /// </summary>
    private static PlayerSession Row(Form screen, string name) => Rows(screen).Single(r => r.PlayerName == name).Session;

    [Fact]
    public void PlayerPaysInCashAtTheSessionScreenAndTheLastPlayersSplitPaymentFreesTheTable()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        using var screen = new SessionManagementForm(table, services);
        // Ali lost two 15-red frames and Bilal one. At 150 a frame, that is 300 and 150.
        screen.AddSessions(new[] { Player(services, "Ali", TableBillingMode.PerFrame, 2), Player(services, "Bilal", TableBillingMode.PerFrame, 1) });

        using (var billing = screen.CheckoutForm(Row(screen, "Ali")))
        {
            billing.Show();
            Assert.Equal("Rs300.00", billing.Controls.Find("lblTotalBill", true).Single().Text);
            typeof(PlayerBillingForm).GetMethod("BtnFinalizePayment_Click", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(billing, new object[] { null, EventArgs.Empty });
            Assert.Equal(DialogResult.OK, billing.DialogResult);
            Assert.Equal("Ali", billing.PaymentResult.UpdatedMember.Name);
        }
        // Reloaded so the paid player drops out of the grid.
        screen.LoadSessions();

        Assert.Equal(new[] { "Bilal" }, Rows(screen).Select(r => r.PlayerName));
        // The table stays in use while any player is still on it.
        Assert.Equal(SnookerTableStatus.InUse, services.Tables.GetById(table.Id).Status);
        Assert.Equal((300m, "Cash"), services.History.GetBillsByPlayerName("Ali").Select(b => (b.TotalAmount, b.PaymentMethod)).Single());

        // Bilal's 150 is paid as 100 cash + 50 bank. The last player to pay frees the table.
        Assert.True(services.CreatePaymentProcessor().FinalizeSessionWithSplitPayment(Row(screen, "Bilal"), services.Tables.GetById(table.Id), 100m, 50m));

        Assert.Equal(SnookerTableStatus.Available, services.Tables.GetById(table.Id).Status);
        Assert.Empty(services.Sessions.GetActiveByTableId(table.Id));
        // Sorted by amount so the order is fixed: Ali's 300, then Bilal's two parts.
        Assert.Equal(new[] { (300m, CashFlowType.In), (100m, CashFlowType.In), (50m, CashFlowType.BankIn) },
            services.Cashbook.GetAll().Select(e => (e.Amount, e.FlowType)).OrderByDescending(e => e.Amount));
        // The split covers the whole bill, so no credit is left.
        Assert.Equal(0m, services.Members.GetByName("Bilal").Balance);
    }

    [Fact]
    public void DiscountRefusedForExceedingTheMatchCostLeavesTheEarlierDiscountOnThePaidBill()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        using var screen = new SessionManagementForm(table, services);
        screen.AddSessions(new[] { Player(services, "Ali", TableBillingMode.PerFrame, 2) });
        // Closes any message box form each time the application goes idle, so a message raised by
        // the refused discount does not wait for a click.
        EventHandler closeMessages = (s, e) =>
        {
            foreach (var message in Application.OpenForms.Cast<Form>().Where(f => f.GetType().FullName.Contains("MessageBox")).ToList()) message.Close();
        };
        Application.Idle += closeMessages;
        // Application.Idle is static, so the handler is removed in finally and cannot reach other
        // tests.
        try
        {
            using var billing = screen.CheckoutForm(Row(screen, "Ali"));
            billing.Show();
            ((RadioButton)billing.Controls.Find("rbFramesDiscount", true).Single()).Checked = true;
            var discount = (NumericUpDown)billing.Controls.Find("nudDiscount", true).Single();
            var apply = (Button)billing.Controls.Find("btnApplyDiscount", true).Single();
            discount.Value = 50m;
            // A frames discount of 50 takes the 300 bill to 250.
            apply.PerformClick();
            // 1000 is more than the 300 match cost, so it is refused and the earlier 50 stays.
            discount.Value = 1000m;
            apply.PerformClick();
            Assert.Equal("Rs250.00", billing.Controls.Find("lblTotalBill", true).Single().Text);
            typeof(PlayerBillingForm).GetMethod("BtnFinalizePayment_Click", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(billing, new object[] { null, EventArgs.Empty });
        }
        finally { Application.Idle -= closeMessages; }

        Assert.Equal(250m, services.History.GetBillsByPlayerName("Ali").Single().TotalAmount);
        // The 250 is paid in full, so the balance stays 0.
        Assert.Equal(0m, services.Members.GetByName("Ali").Balance);
    }

    [Fact]
    public void TimedPlayersBillDetailsAddUpToTheBillAndWhatIsNotPaidGoesOnCredit()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 2");
        using var screen = new SessionManagementForm(table, services);
        screen.AddSessions(new[] { Player(services, "Cem", TableBillingMode.PerMinute) });
        screen.StartRound();
        var cem = Row(screen, "Cem");
        // Starts the timed session an hour back. It is saved and reloaded so the screen's rows
        // carry the change.
        cem.TimedSessionStartTime = DateTime.Now.AddHours(-1);
        cem.CanteenItems.Add(new CartItem { Name = "Tea", Price = 50m, Quantity = 2 });
        services.Sessions.Update(cem);
        screen.LoadSessions();
        screen.EndSession(new AnsweringSessionView { Player = "Cem" });

        // Read again because ending the session rebuilds the rows.
        cem = Row(screen, "Cem");
        using var billing = screen.CheckoutForm(cem);
        billing.Show();
        table = services.Tables.GetById(table.Id);
        var bill = BillingCalculator.CalculatePlayerBill(cem, table, services.Configuration.GetClubConfiguration());
        // About 600 for the hour plus 2 × 50 for the tea. It is a range because seconds pass
        // between setting the start and ending.
        Assert.InRange(bill.TotalBill, 699m, 701m);
        Assert.Equal($"Rs{bill.TotalBill:0.00}", billing.Controls.Find("lblTotalBill", true).Single().Text);

        using (var details = new PlayerBillDetailsForm(cem, bill, table, services))
        {
            details.Show();
            // Lets pending messages run so the section grids are filled before they are read.
            Application.DoEvents();
            var grids = details.Controls.Find("flpSections", true).Single().Controls.OfType<DataGridView>();
            // Each section grid has either an AmountDue or a TotalPrice column. Together their
            // rows must add up to the bill.
            decimal shown = grids.SelectMany(g => g.Rows.Cast<DataGridViewRow>())
                .Sum(r => (decimal)r.Cells[r.DataGridView.Columns.Contains("AmountDue") ? "AmountDue" : "TotalPrice"].Value);
            Assert.Equal(bill.TotalBill, shown);
            Assert.Equal($"Total: Rs {bill.TotalBill:0.00}", details.Controls.Find("lblTotal", true).Single().Text);
        }

        // Only 200 of about 700 is paid; the rest goes on credit.
        Assert.True(services.CreatePaymentProcessor().FinalizeSessionPayment(cem, table, 200m, "Cash", new PaymentDecisions { AddRemainingToCredit = true }));

        // 200 − about 700 leaves a balance of about −500.
        Assert.Equal(200m - bill.TotalBill, services.Members.GetByName("Cem").Balance);
        Assert.Equal(bill.TotalBill, services.History.GetBillsByPlayerName("Cem").Single().TotalAmount);
        // Only the cash actually paid is booked.
        Assert.Equal(200m, services.Cashbook.GetAll().Single().Amount);
        Assert.Equal(SnookerTableStatus.Available, services.Tables.GetById(table.Id).Status);
    }
}
