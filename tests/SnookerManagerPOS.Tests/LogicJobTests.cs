using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace SnookerManagerPOS.Tests;

public class BillingTests
{
    private static readonly SnookerTable Table = new SnookerTable { Id = 1, Name = "Table 1", GameCategory = TableGameCategory.Snooker };

    [Fact]
    public void PerMinuteBillChargesTheMinutesPlayedLessThePause()
    {
        // A fixed end time keeps the bill independent of the clock.
        var end = new DateTime(2026, 1, 1, 12, 0, 0);
        var session = new PlayerSession
        {
            BillingMode = TableBillingMode.PerMinute,
            StartTime = end.AddMinutes(-40),
            EndTime = end,
            PausedDuration = TimeSpan.FromMinutes(10)
        };

        // 40 minutes − 10 paused = 30 minutes × 10 = 300.
        var bill = BillingCalculator.CalculatePlayerBill(session, Table, new ClubConfiguration { PerMinuteRate = 10m });

        Assert.Equal(300m, bill.TimeCost);
        Assert.Equal(300m, bill.TotalBill);
    }

    [Fact]
    public void PerFrameBillChargesEachFrameAtItsRedsRateAndFloorsDiscountsAtZero()
    {
        var config = new ClubConfiguration();
        var session = new PlayerSession { BillingMode = TableBillingMode.PerFrame, FramesLost6Red = 2, FramesLost15Red = 1 };

        // Default rates give 350 for two 6-red frames and one 15-red frame.
        Assert.Equal(350m, BillingCalculator.CalculatePlayerBill(session, Table, config).TotalBill);

        session.FramesDiscount = 500m;
        session.ExtraCharges = 20m;
        // A 500 discount on the 350 frame cost floors the frames at 0, but the 20 extra charge is
        // still added.
        Assert.Equal(20m, BillingCalculator.CalculatePlayerBill(session, Table, config).TotalBill);

        session.FramesDiscount = 0m;
        session.ExtraCharges = 0m;
        session.FramesLost6Red = 0;
        session.FramesLost15Red = 0;
        session.FramesLost10Red = 1;
        // A special table charges its own 10-red rate.
        Assert.Equal(140m, BillingCalculator.CalculatePlayerBill(session, new SnookerTable { Name = "VIP", IsSpecial = true }, new ClubConfiguration { SpecialTablePerFrameRate10Red = 140m }).TotalBill);
    }

    [Fact]
    public void RoundingTakesTheGameCostToTheNearestTen()
    {
        var session = new PlayerSession { BillingMode = TableBillingMode.PerFrame, FramesLost6Red = 1 };
        // With rounding on, 104 rounds down to 100 and 106 rounds up to 110.
        var config = new ClubConfiguration { PerFrameRate6Red = 104m, IsRoundingEnabled = true };

        Assert.Equal(100m, BillingCalculator.CalculatePlayerBill(session, Table, config).TotalBill);
        config.PerFrameRate6Red = 106m;
        Assert.Equal(110m, BillingCalculator.CalculatePlayerBill(session, Table, config).TotalBill);
    }
}

public class CreditAndPaymentTests
{
    [Fact]
    public void CreditRaisesTheDebtAndAWaiverCannotExceedIt()
    {
        var member = new Member { Id = 3, Name = "Ali" };

        Assert.NotNull(CreditManager.AddCreditToMember(member, 200m, "frames"));
        // Credit is stored as debt, giving a negative balance.
        Assert.Equal(-200m, member.Balance);
        // Waiving 250 against a 200 debt is refused with null and leaves the balance at −200.
        Assert.Null(CreditManager.WaiveCreditBalance(member, 250m, "too much"));
        // A zero payment is refused.
        Assert.Null(CreditManager.AddPaymentFromMember(member, 0m, "nothing"));
        Assert.Equal(TransactionType.WaiveOff, CreditManager.WaiveCreditBalance(member, 50m, "goodwill")!.Type);
        // −200 + 50 waived = −150.
        Assert.Equal(-150m, member.Balance);
    }

    [Fact]
    public void PartPaidSessionIsBilledAndTheRestPutOnTheMembersCredit()
    {
        using var test = new TestServices();
        var services = test.Services;
        var member = services.Members.Insert(new Member { Name = "Bilal", MembershipId = "M-100" });
        services.Tables.Insert(new SnookerTable { Name = "Table 1", GameCategory = TableGameCategory.Snooker });
        var table = services.Tables.GetByName("Table 1");
        var session = new PlayerSession
        {
            TableId = table.Id, TableName = table.Name, MemberId = member.Id, PlayerName = member.Name,
            BillingMode = TableBillingMode.PerFrame, FramesLost15Red = 2
        };
        services.Sessions.Insert(session);

        // The bill is 2 × 150 = 300. 100 is paid in cash and 200 goes on credit.
        bool paid = services.CreatePaymentProcessor().FinalizeSessionPayment(session, table, 100m, "Cash",
            new PaymentDecisions { AddRemainingToCredit = true });

        Assert.True(paid);
        Assert.Equal(-200m, services.Members.GetById(member.Id).Balance);
        Assert.Contains(services.Members.GetAllTransactions(), t => t.MemberId == member.Id && t.Type == TransactionType.Credit && t.Amount == 200m);
        Assert.Contains(services.Cashbook.GetAll(), e => e.Amount == 100m && e.FlowType == CashFlowType.In);
        Assert.DoesNotContain(services.Sessions.GetAllActive(), s => s.SessionId == session.SessionId);

        // The saved bill, as the player report shows it.
        using var details = new PlayerBillDetailsForm("Bilal", services);
        details.Show();
        Application.DoEvents();
        Assert.Equal("Snooker - Per Frame", details.Controls.Find("flpSections", true).Single().Controls[0].Text);
        Assert.Equal("Total: Rs 300.00", details.Controls.Find("lblTotal", true).Single().Text);
    }

    [Fact]
    public void PaymentForAPlayerWhoIsNotAMemberIsRefusedAndLeavesNothingBehind()
    {
        using var test = new TestServices();
        var services = test.Services;
        services.Tables.Insert(new SnookerTable { Name = "Table 1" });
        var table = services.Tables.GetByName("Table 1");
        // No member has Id 999.
        var session = new PlayerSession { TableId = table.Id, TableName = table.Name, MemberId = 999, PlayerName = "Walk-in", BillingMode = TableBillingMode.PerFrame, FramesLost6Red = 1 };
        services.Sessions.Insert(session);

        Assert.False(services.CreatePaymentProcessor().FinalizeSessionPayment(session, table, 100m, "Cash"));

        // A refused payment leaves the session active with no end time.
        Assert.Equal("Active", session.Status);
        Assert.Null(session.EndTime);
        Assert.Empty(services.Cashbook.GetAll());
        Assert.Contains(test.Notifications.Shown, n => n.Type == NotificationType.Error && n.Title == "Payment Failed");
    }
}

public class LoginTests
{
    [Fact]
    public void UserLogsInAndFiveWrongPasswordsLockTheNameOut()
    {
        using var test = new TestServices();
        // Lockout state is static and shared between tests, so it is reset at the start and the
        // end.
        AuthManager.ResetLockoutState();
        var users = test.Services.Users;
        users.Insert(new User { Username = "cashier", PasswordHash = BCrypt.Net.BCrypt.HashPassword("right-pass"), Role = UserRole.Cashier });

        // The username is matched regardless of case.
        Assert.True(AuthManager.Login("CASHIER", "right-pass", users));
        Assert.Equal("cashier", AuthManager.CurrentUser!.Username);
        AuthManager.Logout();
        Assert.False(AuthManager.IsLoggedIn);

        // Four wrong passwords do not lock the name; the fifth does.
        for (int i = 0; i < 4; i++) Assert.False(AuthManager.Login("cashier", "wrong", users));
        Assert.False(AuthManager.IsLockedOut("cashier"));
        Assert.False(AuthManager.Login("cashier", "wrong", users));
        Assert.True(AuthManager.IsLockedOut("cashier"));
        Assert.True(AuthManager.GetRemainingLockout("cashier") > TimeSpan.Zero);
        // While the name is locked, even the right password is refused.
        Assert.False(AuthManager.Login("cashier", "right-pass", users));
        Assert.False(AuthManager.IsLoggedIn);
        AuthManager.ResetLockoutState();
    }
}
