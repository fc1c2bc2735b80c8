using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace SnookerManagerPOS.Tests;

/// <summary>
/// The accounts screen as the dashboard opens it: member credit, payments, waive-off, frame
/// transfers and the all-members credit report.
/// </summary>
public class AccountsCreditTests
{
    /// <summary>
    /// Single throws when the name is missing or found twice, so a renamed control fails the test
    /// here.
    /// </summary>
    private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

    private static void Search(Form accounts, string name)
    {
        Find<TextBox>(accounts, "txtSearchMember").Text = name;
        Find<Button>(accounts, "btnSearch").PerformClick();
    }

    [Fact]
    public void CreditAndPaymentChangeTheBalanceAndWriteTheTransactionsAndCashbook()
    {
        using var test = new TestServices();
        var services = test.Services;
        var ali = services.Members.Insert(new Member { Name = "Ali Khan", MembershipId = "M-101" });

        using var accounts = new Accounts_CreditManagement(services);
        accounts.Show();
        // The lower-case text needs the search to ignore case, and every later assert needs Ali
        // selected.
        Search(accounts, "ali khan");
        Find<NumericUpDown>(accounts, "nudAmount").Value = 500;
        Find<TextBox>(accounts, "txtDescription").Text = "tab";
        Find<Button>(accounts, "btnAddCredit").PerformClick();
        Find<NumericUpDown>(accounts, "nudAmount").Value = 200;
        Find<RadioButton>(accounts, "rbBank").Checked = true;
        Find<Button>(accounts, "btnAddPayment").PerformClick();

        // The credit of 500 less the payment of 200 leaves -300. An amount owed is negative.
        Assert.Equal(-300m, services.Members.GetById(ali.Id).Balance);
        Assert.Equal("Rs -300.00", Find<Label>(accounts, "lblCurrentBalance").Text);
        Assert.Equal(new[] { (TransactionType.Credit, 500m, "tab"), (TransactionType.Payment, 200m, "") },
            services.Members.GetAllTransactions().Select(t => (t.Type, t.Amount, t.Description)));
        // Credit given goes out of the cashbook, and the payment counts as BankIn because rbBank
        // was checked.
        Assert.Equal(new[] { (CashFlowType.Out, 500m), (CashFlowType.BankIn, 200m) },
            services.Cashbook.GetAll().Select(c => (c.FlowType, c.Amount)));
        Assert.Equal(2, Find<DataGridView>(accounts, "dgvTransactionHistory").Rows.Count);
        Assert.Equal(2, test.Notifications.Shown.Count(n => n.Title == "Success"));
    }

    [Fact]
    public void OnlyAnAdministratorIsOfferedTheWaiveAndAFullWriteOffClearsTheBalance()
    {
        using var test = new TestServices();
        var services = test.Services;
        // The lockout state is static, so failed logins in other tests could otherwise block
        // these.
        AuthManager.ResetLockoutState();
        var ali = services.Members.Insert(new Member { Name = "Ali Khan", MembershipId = "M-101", Balance = -300m });
        services.Users.Insert(new User { Username = "cashier", PasswordHash = BCrypt.Net.BCrypt.HashPassword("cash-pass"), Role = UserRole.Cashier });
        services.Users.Insert(new User { Username = "owner", PasswordHash = BCrypt.Net.BCrypt.HashPassword("owner-pass"), Role = UserRole.Admin });

        bool WaiveOffered(string user, string password)
        {
            Assert.True(AuthManager.Login(user, password, services.Users));
            using var accounts = new Accounts_CreditManagement(services);
            accounts.Show();
            Search(accounts, "Ali Khan");
            // Logging out before reading Visible shows that the button was set while the form
            // opened under that user.
            AuthManager.Logout();
            return Find<Button>(accounts, "btnWaiveBalance").Visible;
        }
        Assert.False(WaiveOffered("cashier", "cash-pass"));
        Assert.True(WaiveOffered("owner", "owner-pass"));

        // Waiving 300 of -300 leaves 0, so a second waive finds nothing owed and returns null.
        Assert.Equal(TransactionType.WaiveOff, CreditManager.WaiveCreditBalance(ali, 300m, "goodwill")!.Type);
        Assert.Equal(0m, ali.Balance);
        Assert.Null(CreditManager.WaiveCreditBalance(ali, 1m, "nothing owed"));
    }

    [Fact]
    public void TransferredFramesLeaveBothMembersCountsRight()
    {
        using var test = new TestServices();
        var services = test.Services;
        var ali = services.Members.Insert(new Member { Name = "Ali Khan", MembershipId = "M-101", AdvancedFrames6Red = 5 });
        var bilal = services.Members.Insert(new Member { Name = "Bilal Shah", MembershipId = "M-102", AdvancedFrames6Red = 1 });

        using var transfer = new TransferFramesForm();
        transfer.Show();
        Find<ComboBox>(transfer, "cmbFromPlayer").SelectedIndex = 0;
        Find<ComboBox>(transfer, "cmbToPlayer").SelectedIndex = 1;
        Find<RadioButton>(transfer, "rb6Red").Checked = true;
        Find<NumericUpDown>(transfer, "nudAmount").Value = 2;
        Find<Button>(transfer, "btnTransfer").PerformClick();

        Assert.Equal(DialogResult.OK, transfer.DialogResult);
        // Ali 5 − 2 and Bilal 1 + 2 both give 3.
        Assert.Equal(3, services.Members.GetById(ali.Id).AdvancedFrames6Red);
        Assert.Equal(3, services.Members.GetById(bilal.Id).AdvancedFrames6Red);
    }

    [Fact]
    public void CreditReportListsEachMemberWhoOwesWithTheBalance()
    {
        using var test = new TestServices();
        var services = test.Services;
        services.Members.Insert(new Member { Name = "Omar", MembershipId = "M-103", Balance = 20m });
        services.Members.Insert(new Member { Name = "Bilal Shah", MembershipId = "M-102", Balance = -50.5m });
        services.Members.Insert(new Member { Name = "Ali Khan", MembershipId = "M-101", Balance = -300m });

        using var accounts = new Accounts_CreditManagement(services);
        var rows = accounts.GetOutstandingCredits();
        // Trimming '\r' lets the check hold with either line ending.
        var csv = PrintingLogic.ExportCreditsToCSV(rows, services.Configuration.GetClubConfiguration()).Split('\n').Select(l => l.TrimEnd('\r')).ToList();

        // Omar, in credit at +20, is left out. Only negative balances are listed.
        Assert.Equal(new[] { ("Ali Khan", -300m), ("Bilal Shah", -50.5m) }, rows.Select(r => (r.Name, r.Balance)));
        // N2 follows the current culture, so the expected text is formatted the same way. The
        // total is -300 + -50.5 = -350.5.
        Assert.Equal(new[] { "Player Name,Credit Balance", $"Ali Khan,Rs {-300m:N2}", $"Bilal Shah,Rs {-50.5m:N2}", "", $"Total Outstanding,Rs {-350.5m:N2}" }, csv.Take(5));
    }
}
