using System.Reflection;
using LicensePortal;
using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;
using Snooker_Manager_POS.Properties;

namespace SnookerManagerPOS.Tests;

public class StartTests
{
    [Fact]
    public void ActivationIsRefusedByThePortalAndLeavesTheProgramNotActivated()
    {
        using var test = new TestServices();
        // A fresh port each run keeps this portal from colliding with anything else listening.
        string portalUrl = $"http://localhost:{FreePort.Next()}/";
        using var portal = new LicensePortalServer(portalUrl);
        portal.Start();
        // Points activation at the local portal.
        Settings.Default["PortalURL"] = portalUrl;

        using var activation = new Activation();
        // Off the form's thread: no message loop runs here to resume the awaits on it.
        Assert.False(Task.Run(() => activation.ActivateAsync("ABCD-1234-EFGH-5678")).GetAwaiter().GetResult());

        Assert.False(Settings.Default.IsActivated);
        // Exactly one notification, the refusal.
        var shown = Assert.Single(test.Notifications.Shown);
        Assert.Equal("Status: invalid", shown.Title);
        Assert.Contains("not valid", shown.Message);
    }

    [Fact]
    public void FirstAdministratorIsCreatedLogsInAndCanHaveThePasswordReset()
    {
        using var test = new TestServices();
        // Lockout state is static and may still hold failed logins from other tests.
        AuthManager.ResetLockoutState();
        var services = test.Services;

        using (var create = new CreateAdminForm(false, services))
        {
            // The short password is refused, and no user is created.
            Assert.False(create.Save("owner", "short"));
            Assert.Empty(services.Users.GetAll());
            Assert.True(create.Save("owner", "first-secret"));
        }
        Assert.Equal(UserRole.Admin, Assert.Single(services.Users.GetAll()).Role);
        Assert.True(AuthManager.Login("owner", "first-secret", services.Users));
        AuthManager.Logout();

        using (var reset = new CreateAdminForm(resetPasswordMode: true, services))
        {
            // An empty new password is refused.
            Assert.False(reset.Save("owner", ""));
            Assert.True(reset.Save("owner", "second-secret"));
        }
        // The old password stops working after the reset.
        Assert.False(AuthManager.Login("owner", "first-secret", services.Users));
        Assert.True(AuthManager.Login("owner", "second-secret", services.Users));
        AuthManager.Logout();
        // The failed login above must not carry over to other tests.
        AuthManager.ResetLockoutState();
    }

    [Fact]
    public void LoginFormLogsTheUserInAndOpensTheirShiftWhenShiftsAreOn()
    {
        using var test = new TestServices();
        AuthManager.ResetLockoutState();
        var services = test.Services;
        // Shifts on, so a successful login opens the user's shift.
        services.Configuration.SetConfigValue("ShiftsEnabled", "True");
        services.Configuration.SetConfigValue("CashReconciliationEnabled", "False");
        services.Users.Insert(new User { Username = "cashier", PasswordHash = BCrypt.Net.BCrypt.HashPassword("right-pass"), Role = UserRole.Cashier });

        using var login = new LoginForm();
        login.Controls.Find("txtUsername", true).Single().Text = "cashier";
        login.Controls.Find("txtPassword", true).Single().Text = "right-pass";
        // The login button's handler, called directly.
        typeof(LoginForm).GetMethod("BtnLogin_Click", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(login, new object[] { null, EventArgs.Empty });

        Assert.Equal(DialogResult.OK, login.DialogResult);
        var user = AuthManager.CurrentUser!;
        Assert.Equal("cashier", user.Username);
        Assert.True(services.Shifts.HasActiveShift(user.Id));
        AuthManager.Logout();
    }

    [Fact]
    public void UsageTrackerCountsAMinuteForEachTickOfItsTimer()
    {
        using var test = new TestServices();
        using var dashboard = new DashboardForm(test.Services);
        using var tracker = new UsageTrackerForm(dashboard);
        // The total is a persisted setting, so the check is against the value before the tick, not
        // zero.
        long before = Settings.Default.TotalSecondsUsed;

        // Each tick adds 60 seconds.
        typeof(UsageTrackerForm).GetMethod("UsageTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(tracker, new object[] { null, EventArgs.Empty });

        Assert.Equal(before + 60, Settings.Default.TotalSecondsUsed);
    }

    [Fact]
    public void DashboardShowsEveryTableInItsStateAndATablesScreenListsItsPlayers()
    {
        using var test = new TestServices();
        var services = test.Services;
        // In use is set directly, without a session being started.
        services.Tables.Insert(new SnookerTable { Name = "Table 1", Status = SnookerTableStatus.InUse });
        services.Tables.Insert(new SnookerTable { Name = "Pool", GameCategory = TableGameCategory.Billiards });
        var table1 = services.Tables.GetByName("Table 1");
        services.Sessions.Insert(new PlayerSession { TableId = table1.Id, TableName = table1.Name, PlayerName = "Ali", BillingMode = TableBillingMode.PerFrame });

        using var dashboard = new DashboardForm(services);
        dashboard.RefreshTables();

        var buttons = dashboard.Controls.Find("flpTables", true).Single().Controls.Cast<Button>().ToList();
        // The billiards table shows its tag and no billing tag, and is available.
        Assert.Equal(new[] { "Table 1 (Frames)\nIn Use\nAli", "Pool [Billiards]\nAvailable" }, buttons.Select(b => b.Text));
        Assert.Equal(AppTheme.GreenColor, buttons[0].BackColor);
        Assert.Equal(Color.SteelBlue, buttons[1].BackColor);

        using var tableScreen = new SessionManagementForm(table1, services);
        var grid = (DataGridView)tableScreen.Controls.Find("dgvSessions", true).Single();
        Assert.Equal("Ali", Assert.Single(grid.Rows.Cast<DataGridViewRow>()).Cells["PlayerName"].Value);
    }
}
