/*
 * Drives the settings controllers through AnsweringSettingsView, which answers every confirmation
 * with one settable value and records each question and notification. This lets the tests check
 * what was asked as well as what was saved. Each test builds its own TestServices and checks both
 * the outcome a controller returns and the repository afterwards. Several also open the forms that
 * read those settings, such as the dashboard and the settings screen. Further tests cover billing
 * validation, a configuration write refused by a read-only database, and a backup archive whose
 * database is opened again after extraction.
 */
using System.IO.Compression;
using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;

namespace SnookerManagerPOS.Tests;

/// <summary>
/// The settings screen's prompts, answered as a person would: each confirmation returns Answer.
/// </summary>
public sealed class AnsweringSettingsView : ITableSettingsView, IMemberSettingsView, ICanteenSettingsView, IUserSettingsView
{
    /// <summary>
    /// Read at each confirmation, so a test flips it between calls to decline or accept the next
    /// prompt.
    /// </summary>
    public bool Answer { get; set; } = true;
    /// <summary>
    /// Questions in the order asked; tests read the last one to see which confirmation a removal
    /// went through.
    /// </summary>
    public List<string> Asked { get; } = new();
    public List<(string Title, NotificationType Type)> Notes { get; } = new();

    public void Notify(string title, string message, NotificationType type) => Notes.Add((title, type));
    public bool ConfirmRemoveDespiteReservations(string name) => Ask("reservations " + name);
    /// <summary>
    /// ConfirmPermanentDelete and ConfirmDelete record the same text, so Asked alone does not tell
    /// them apart.
    /// </summary>
    public bool ConfirmPermanentDelete(string name) => Ask("delete " + name);
    public bool ConfirmArchive(string name) => Ask("archive " + name);
    /// <summary>
    /// Returns Answer like the others, yet the member test shows that accepting it still does not
    /// remove a member with a balance.
    /// </summary>
    public bool PromptAndOpenCreditManagement(string name, decimal balance) => Ask($"credit {name} {balance}");
    public bool ConfirmRemove(string name) => Ask("remove " + name);
    public bool ConfirmDelete(string name) => Ask("delete " + name);

    private bool Ask(string what)
    {
        Asked.Add(what);
        return Answer;
    }
}

public class SettingsTests
{
    [Fact]
    public void TablesAreAddedRenamedAndRemovedOrArchivedAsTheirHistoryAndBookingsAllow()
    {
        using var test = new TestServices();
        var services = test.Services;
        var tables = new TableSettingsController(services.Tables);
        var view = new AnsweringSettingsView();

        // The padded name is stored trimmed, as the later lookup by the bare name finds it.
        Assert.Equal(TableSettingsOutcome.TableAdded, tables.AddOrUpdateTable(" Table One ", false, TableGameCategory.Snooker, null, view));
        Assert.Equal(TableSettingsOutcome.TableAdded, tables.AddOrUpdateTable("Pool", true, TableGameCategory.Billiards, null, view));
        // A blank name and a repeat of an existing name are both refused with a warning, in that
        // order, as the filter below checks.
        Assert.Equal(TableSettingsOutcome.NoChange, tables.AddOrUpdateTable("  ", false, TableGameCategory.Snooker, null, view));
        Assert.Equal(TableSettingsOutcome.NoChange, tables.AddOrUpdateTable("Table One", false, TableGameCategory.Snooker, null, view));
        Assert.Equal(new[] { "Invalid Table Name", "Duplicate Name" }, view.Notes.Where(n => n.Type == NotificationType.Warning).Select(n => n.Title));
        var pool = services.Tables.GetByName("Pool");
        // Passing the stored table as the last argument turns the call into an update, here a
        // rename keeping the special flag and category.
        Assert.Equal(TableSettingsOutcome.TableUpdated, tables.AddOrUpdateTable("Pool Corner", true, TableGameCategory.Billiards, pool, view));

        // The board reads what was saved.
        using (var dashboard = new DashboardForm(services))
        {
            dashboard.RefreshTables();
            // The dashboard button text carries the new name, the special flag as (Special) and
            // the category in brackets.
            Assert.Contains(dashboard.Controls.Find("flpTables", true).Single().Controls.Cast<Button>(), b => b.Text.StartsWith("Pool Corner (Special) [Billiards]"));
        }

        // A table with a player on it stays; a booking later today is asked about first.
        var tableOne = services.Tables.GetByName("Table One");
        services.Sessions.Insert(new PlayerSession { TableId = tableOne.Id, TableName = tableOne.Name, PlayerName = "Ali", BillingMode = TableBillingMode.PerFrame });
        // The table has an active session, so removal is refused with an Action Denied
        // notification.
        Assert.Equal(TableSettingsOutcome.NoChange, tables.RemoveTable(services.Tables.GetByName("Table One"), view));
        Assert.Equal("Action Denied", view.Notes.Last().Title);
        services.Reservations.Insert(new Reservation { TableName = "Pool Corner", CustomerName = "Sara", ReservationTime = DateTime.Now.AddMinutes(1), DurationMinutes = 60 });
        view.Answer = false;
        // A reservation a minute ahead makes removal ask first; declining leaves the table in
        // place.
        Assert.Equal(TableSettingsOutcome.NoChange, tables.RemoveTable(services.Tables.GetByName("Pool Corner"), view));
        Assert.Equal("reservations Pool Corner", view.Asked.Last());

        // No history: deleted; history: archived, and both leave the board.
        view.Answer = true;
        // This table never had a session, and its removal goes through the delete prompt.
        Assert.Equal(TableSettingsOutcome.TableRemoved, tables.RemoveTable(services.Tables.GetByName("Pool Corner"), view));
        Assert.Equal("delete Pool Corner", view.Asked.Last());
        services.Sessions.GetActiveByTableId(tableOne.Id).ForEach(s => services.Sessions.Delete(s.SessionId));
        // Even with its active session deleted, this table goes through the archive prompt.
        Assert.Equal(TableSettingsOutcome.TableRemoved, tables.RemoveTable(services.Tables.GetByName("Table One"), view));
        Assert.Equal("archive Table One", view.Asked.Last());
        // The archived table is not returned by GetAll either.
        Assert.Empty(services.Tables.GetAll());
    }

    [Fact]
    public void MembersAreAddedAndUpdatedAndABalanceSendsTheRemovalToTheAccount()
    {
        using var test = new TestServices();
        var services = test.Services;
        var members = new MemberSettingsController(services.Members, services.Sessions);
        var view = new AnsweringSettingsView();

        Assert.Equal(MemberSettingsOutcome.MemberAdded, members.AddMember("Ali Khan", "0300", 2, 0, 1, view));
        // The same name again and a name with a semicolon are both refused.
        Assert.Equal(MemberSettingsOutcome.NoChange, members.AddMember("Ali Khan", null, 0, 0, 0, view));
        Assert.Equal(MemberSettingsOutcome.NoChange, members.AddMember("Ali;", null, 0, 0, 0, view));
        var ali = services.Members.GetByName("Ali Khan");
        Assert.Equal(MemberSettingsOutcome.MemberUpdated, members.UpdateMember(ali, "Ali Raza", "0311", 5, 0, 1, view));
        // The third number is saved as AdvancedFrames6Red: 5 after the update.
        Assert.Equal(5, services.Members.GetByName("Ali Raza").AdvancedFrames6Red);

        ali.Balance = -150m;
        services.Members.Update(ali);
        // With a balance of -150 the removal is not done: the view is asked to open credit
        // management with that balance, and the member stays although the answer is yes.
        Assert.Equal(MemberSettingsOutcome.NoChange, members.RemoveMember(services.Members.GetByName("Ali Raza"), view));
        Assert.Equal("credit Ali Raza -150", view.Asked.Last());
        Assert.NotNull(services.Members.GetByName("Ali Raza"));

        ali.Balance = 0m;
        services.Members.Update(ali);
        // Once the balance is zero the same call removes the member.
        Assert.Equal(MemberSettingsOutcome.MemberRemoved, members.RemoveMember(services.Members.GetByName("Ali Raza"), view));
        Assert.Null(services.Members.GetByName("Ali Raza"));
    }

    [Fact]
    public void CanteenItemsAreAddedPricedPurchasedAndRemoved()
    {
        using var test = new TestServices();
        var services = test.Services;
        var canteen = new CanteenSettingsController(services.Canteen);
        var view = new AnsweringSettingsView();

        Assert.Equal(CanteenSettingsOutcome.ItemAdded, canteen.AddOrUpdateItem("Cola", 80m, 50m, 5, null, view));
        // An empty name and a second item with an existing name are refused.
        Assert.Equal(CanteenSettingsOutcome.NoChange, canteen.AddOrUpdateItem("", 80m, 50m, 5, null, view));
        Assert.Equal(CanteenSettingsOutcome.NoChange, canteen.AddOrUpdateItem("Cola", 90m, 50m, 5, null, view));
        var cola = services.Canteen.GetAllItems().Single();
        // Passing the stored item edits it, raising the sale price to 90.
        Assert.Equal(CanteenSettingsOutcome.ItemUpdated, canteen.AddOrUpdateItem("Cola", 90m, 50m, 3, cola, view));

        // Receiving 10 at a cost of 60 by weighted average cost leaves the stock at 10 and the
        // sale price at 90.
        new CanteenPurchaseController(services.Canteen).RecordPurchase(cola.Id, 60m, 10, CanteenPurchaseCostMethod.WeightedAverageCost);
        cola = services.Canteen.GetItemById(cola.Id);
        Assert.Equal(10, cola.StockQuantity);
        Assert.Equal(90m, cola.SalePrice);

        view.Answer = false;
        // Declining the confirmation keeps the item; accepting removes it.
        Assert.Equal(CanteenSettingsOutcome.NoChange, canteen.RemoveItem(cola, view));
        view.Answer = true;
        Assert.Equal(CanteenSettingsOutcome.ItemRemoved, canteen.RemoveItem(cola, view));
        Assert.Empty(services.Canteen.GetAllItems());
    }

    [Fact]
    public void UsersAreAddedChangedAndDeletedButNotTheAdministrator()
    {
        using var test = new TestServices();
        var services = test.Services;
        var users = new UserSettingsController(services.Users);
        var view = new AnsweringSettingsView();

        Assert.Equal(UserSettingsOutcome.UserAdded, users.AddUser("owner", "secret1", UserRole.Admin, view));
        Assert.Equal(UserSettingsOutcome.UserAdded, users.AddUser("till", "secret2", UserRole.Cashier, view));
        // A second user with an existing name and a 5-character password are both refused.
        Assert.Equal(UserSettingsOutcome.NoChange, users.AddUser("till", "secret3", UserRole.Cashier, view));
        Assert.Equal(UserSettingsOutcome.NoChange, users.AddUser("short", "12345", UserRole.Cashier, view));
        // An empty password does not stop the update, which moves the user to Manager.
        Assert.Equal(UserSettingsOutcome.UserUpdated, users.UpdateUser(services.Users.GetByUsername("till"), "till", "", UserRole.Manager, view));
        // Deleting the admin account is refused, while the other user can be deleted.
        Assert.Equal(UserSettingsOutcome.NoChange, users.DeleteUser(services.Users.GetByUsername("owner"), view));
        Assert.Equal(UserSettingsOutcome.UserDeleted, users.DeleteUser(services.Users.GetByUsername("till"), view));
        Assert.Equal("owner", Assert.Single(services.Users.GetAll()).Username);
    }

    [Fact]
    public void BillingSettingsAreCheckedSavedAndReadByTheRestOfTheProgram()
    {
        using var test = new TestServices();
        var services = test.Services;
        var billing = new BillingSettingsController(services.Configuration);
        // Load gives a record, so the with expression builds a changed copy; a per-minute rate of
        // 0 alongside the PerMinute default mode is what Validate rejects below.
        var model = billing.Load() with
        {
            CurrencySymbol = "Rs", PerFrameRate6Red = 100m, PerFrameRate10Red = 140m, PerFrameRate15Red = 150m,
            PerMinuteRate = 0m, DefaultBillingMode = "PerMinute", TimedBillingRule = "SplitBill", IsRoundingEnabled = true
        };

        var refused = billing.Validate(model);
        Assert.False(refused.IsValid);
        // The refusal names the failed field by its configuration key.
        Assert.Equal("PerMinuteRate", refused.FailedFieldKey);

        model = model with { PerMinuteRate = 10m };
        Assert.True(billing.Validate(model).IsValid);
        billing.Save(model);

        var club = services.Configuration.GetClubConfiguration();
        // Saved values come back through the club configuration, with the TimedBillingRule string
        // read as its enum.
        Assert.Equal((10m, TimedBillingRule.SplitBill, "PerMinute", true), (club.PerMinuteRate, club.TimedBillingRule, club.DefaultBillingMode, club.IsRoundingEnabled));
        Assert.Equal(140m, billing.Load().PerFrameRate10Red);
    }

    [Fact]
    public void SavingTheClubConfigurationToADatabaseThatRefusesWritesReportsTheFailure()
    {
        using var test = new TestServices();
        // A second repository over the same database file, opened in SQLite's read-only mode so
        // any write it tries fails.
        var readOnly = new Snooker_Manager_POS.Logic.Repositories.ConfigurationRepository(
            () => new Microsoft.Data.Sqlite.SqliteConnection($"Data Source={test.DbPath};Mode=ReadOnly;"));
        var club = readOnly.GetClubConfiguration();
        club.ClubName = "Cue Club";

        // The failed write surfaces as an AggregateException, and the stored club name stays
        // unchanged.
        Assert.Throws<AggregateException>(() => readOnly.UpdateClubConfiguration(club));
        Assert.NotEqual("Cue Club", test.Services.Configuration.GetConfigValue("ClubName"));
    }

    [Fact]
    public void SettingsScreenShowsEveryTabToAnAdministratorAndHidesTheAdminTabsFromACashier()
    {
        using var test = new TestServices();
        var services = test.Services;
        services.Users.Insert(new User { Username = "owner", PasswordHash = BCrypt.Net.BCrypt.HashPassword("secret1"), Role = UserRole.Admin });
        services.Users.Insert(new User { Username = "till", PasswordHash = BCrypt.Net.BCrypt.HashPassword("secret2"), Role = UserRole.Cashier });
        services.Configuration.SetConfigValue("CurrencySymbol", "Rs");

        // An admin sees all 8 tabs and a currency box holding the saved symbol; a cashier sees 5
        // and has no currency box at all.
        foreach (var (user, tabs) in new[] { ("owner", 8), ("till", 5) })
        {
            // The tabs follow the user logged in when the form is built, so each pass logs in
            // first and out after.
            AuthManager.Login(user, user == "owner" ? "secret1" : "secret2", services.Users);
            using var settings = new SettingsForm(services);
            settings.Show();
            Assert.Equal(tabs, ((TabControl)settings.Controls.Find("tabControlSettings", true).Single()).TabPages.Count);
            Assert.Equal(tabs == 8 ? "Rs" : null, settings.Controls.Find("txtCurrencySymbol", true).SingleOrDefault()?.Text);
            AuthManager.Logout();
        }

        // The club's details, as the dashboard and the receipts read them.
        using (var club = new ClubSettingsForm(services))
        {
            club.Controls.Find("txtClubName", true).Single().Text = "Cue Club";
            club.Controls.Find("txtClubAddress", true).Single().Text = "Main Road";
            // Save is called on the form without showing it, and writes the club configuration
            // read below.
            club.Save();
        }
        var config = services.Configuration.GetClubConfiguration();
        Assert.Equal(("Cue Club", "Main Road"), (config.ClubName, config.ClubAddress));
    }

    [Fact]
    public void BackupHoldsTheDatabaseAndRestoringItBringsTheDataBack()
    {
        using var test = new TestServices();
        var services = test.Services;
        // A fresh temp folder per run keeps archives from other runs apart.
        string folder = Path.Combine(Path.GetTempPath(), "pos-backup-" + Guid.NewGuid().ToString("N"));
        // The program keeps its database and logs in this folder, so it exists whenever it runs.
        Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Snooker Manager POS"));
        try
        {
            services.Members.Insert(new Member { Name = "Kept", MembershipId = "M-100" });
            // The backup is taken after the first member only, so the archive must hold it and not
            // the member added next.
            Assert.True(BackupManager.CreateBackup(folder, "manual.zip", services.Database, services.Notifications, NullLogger.Instance));
            services.Members.Insert(new Member { Name = "Later", MembershipId = "M-101" });

            // The restore puts the archive's database where the program opens it.
            DatabaseService.CloseAllConnections();
            string restored = Path.Combine(folder, "restored");
            ZipFile.ExtractToDirectory(Path.Combine(folder, "manual.zip"), restored);
            // A MemberRepository over the extracted file reads what the archive holds, apart from
            // the live database.
            var members = new Snooker_Manager_POS.Logic.Repositories.MemberRepository(new DatabaseService(Path.Combine(restored, "snooker_pos.db")).GetConnection).GetAll();
            Assert.Contains(members, m => m.Name == "Kept");
            Assert.DoesNotContain(members, m => m.Name == "Later");
        }
        finally
        {
            // Connections are closed again so the extracted database can be deleted with the
            // folder.
            DatabaseService.CloseAllConnections();
            Directory.Delete(folder, true);
        }
    }
}
