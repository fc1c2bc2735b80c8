using System.ComponentModel;
using System.Reflection;
using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;
using PlayerSessionViewModel = Snooker_Manager_POS.ViewModels.PlayerSessionViewModel;

namespace SnookerManagerPOS.Tests;

/// <summary>
/// The session screen's prompts, answered as set: lists are answered with the member named Player.
/// </summary>
public sealed class AnsweringSessionView : IPerFrameSessionView, ITimedSessionView, IHoldSessionView
{
    public SnookerFrameGameType? Reds { get; set; }
    public EndSessionScope Scope { get; set; } = EndSessionScope.All;
    public EndTimeChoice Time { get; set; } = EndTimeChoice.Now;
    public DateTime? PastTime { get; set; }
    public string Player { get; set; }
    public List<string> Notes { get; } = new();

    public SnookerFrameGameType? PromptNumberOfReds() => Reds;
    public void Notify(string title, string message, NotificationType type) => Notes.Add(title);
    public Member SelectPlayerToHold(IReadOnlyList<Member> candidates) => Pick(candidates);
    public EndSessionScope PromptEndScope() => Scope;
    public EndTimeChoice PromptEndTimeChoice() => Time;
    public DateTime? PromptPastEndTime() => PastTime;
    public Member SelectPayer(IReadOnlyList<Member> candidates) => Pick(candidates);
    public Member SelectPlayerToEnd(IReadOnlyList<Member> candidates) => Pick(candidates);
    /// <summary>
    /// Always charges, so ending never makes a session free.
    /// </summary>
    public EndPayerChoice PromptChargeOrFree(string playerName, decimal chargeAmount) => EndPayerChoice.Charge;
    /// <summary>
    /// Every end that needs a peer's agreement is confirmed.
    /// </summary>
    public bool ConfirmEndForPeer(string confirmationMessage) => true;

    /// <summary>
    /// Returns null when the list is null or holds no member named Player.
    /// </summary>
    private Member Pick(IReadOnlyList<Member> candidates) => candidates?.FirstOrDefault(m => m.Name == Player);
}

public class SessionPlayTests
{
    private static SnookerTable AddTable(IAppServices services, string name, TableGameCategory category = TableGameCategory.Snooker)
    {
        new TableSettingsController(services.Tables).AddOrUpdateTable(name, false, category, null, new AnsweringSettingsView());
        return services.Tables.GetByName(name);
    }

    /// <summary>
    /// A member's new session as AddPlayerToSessionForm's standard start returns it.
    /// </summary>
    private static PlayerSession[] Player(IAppServices services, string name, TableBillingMode mode = TableBillingMode.PerFrame)
    {
        // The name doubles as the membership id.
        var member = services.Members.Insert(new Member { Name = name, MembershipId = name });
        // A one-element array, the shape AddSessions takes.
        return new[] { new PlayerSession { MemberId = member.Id, PlayerName = name, BillingMode = mode } };
    }

    /// <summary>
    /// The search includes nested controls, and Single throws unless exactly one grid matches.
    /// </summary>
    private static DataGridView Grid(Form screen) => (DataGridView)screen.Controls.Find("dgvSessions", true).Single();

    private static PlayerSession Row(Form screen, string name) =>
        ((BindingList<PlayerSessionViewModel>)Grid(screen).DataSource).Single(r => r.PlayerName == name).Session;

    private static PlayerSession Saved(IAppServices services, string name) =>
        services.Sessions.GetAll().Single(s => s.PlayerName == name);

    /// <summary>
    /// Computed from the saved session and its table, so it reflects only what was persisted, not
    /// the grid's copy.
    /// </summary>
    private static PlayerBill Bill(IAppServices services, string name) =>
        BillingCalculator.CalculatePlayerBill(Saved(services, name), services.Tables.GetById(Saved(services, name).TableId), services.Configuration.GetClubConfiguration());

    [Fact]
    public void PerFrameTableIsStartedCountedInItsFrameTypeAndShownOnTheBoard()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        using var screen = new SessionManagementForm(table, services);
        var view = new AnsweringSessionView { Reds = SnookerFrameGameType.TenRed };

        screen.AddSessions(Player(services, "Ali"));
        // Sets the table's frame type from the prompt (TenRed) while only Ali is seated.
        screen.RepairFrameTypes(view);
        // Bilal is added without a prompt and takes the frame type already set on the table.
        screen.AddSessions(Player(services, "Bilal"));
        Assert.Equal(SnookerFrameGameType.TenRed, Saved(services, "Bilal").FrameType);

        // true adds a lost frame and false takes one off, so Ali ends at 1 ten-red frame: 1 + 1 -
        // 1.
        Assert.True(screen.CountFrame(Row(screen, "Ali"), true));
        Assert.True(screen.CountFrame(Row(screen, "Ali"), true));
        Assert.True(screen.CountFrame(Row(screen, "Ali"), false));
        // Bilal has no frames yet, so taking one off is refused.
        Assert.False(screen.CountFrame(Row(screen, "Bilal"), false));
        view.Reds = SnookerFrameGameType.SixRed;
        // Only frames counted from here on go to the six-red column; the ten-red count stays.
        screen.SetFrameType(view);
        Assert.True(screen.CountFrame(Row(screen, "Ali"), true));

        Assert.Equal((1, 1, 0), (Saved(services, "Ali").FramesLost6Red, Saved(services, "Ali").FramesLost10Red, Saved(services, "Bilal").FramesLost10Red));
        // One six-red and one ten-red frame at the test club's rates.
        Assert.Equal(220m, Bill(services, "Ali").FramesCost);
        var shown = Grid(screen).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name);
        // The order matters, and the billiards column stays hidden on a snooker table.
        Assert.Equal(new[] { "PlayerName", "TimePlayed", "FramesLost6Red", "FramesLost10Red", "FramesLost15Red", "colIncrement", "colDecrement", "CanteenCost" }, shown);

        using var dashboard = new DashboardForm(services);
        dashboard.RefreshTables();
        // The board text is the name with its billing tag, the status, then the players in the
        // order they joined.
        Assert.Equal("Table 1 (Frames)\nIn Use\nAli, Bilal", dashboard.Controls.Find("flpTables", true).Single().Controls[0].Text);
    }

    [Fact]
    public void BilliardsPlayersJoinTheTablesGameAndAreChargedPerGame()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Pool", TableGameCategory.Billiards);
        using var screen = new SessionManagementForm(table, services);
        var first = Player(services, "Ali");
        // Only the first player brings a game type.
        first[0].BilliardGameType = BilliardGameType.NineBall;

        screen.AddSessions(first);
        // Bilal brings none and joins the game already on the table.
        screen.AddSessions(Player(services, "Bilal"));
        Assert.True(screen.CountFrame(Row(screen, "Bilal"), true));

        Assert.Equal(BilliardGameType.NineBall, Saved(services, "Bilal").BilliardGameType);
        Assert.Equal(80m, Bill(services, "Bilal").BilliardGamesCost);
        Assert.Contains("BilliardGamesPlayed", Grid(screen).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name));
        Assert.False(Grid(screen).Columns["FramesLost10Red"].Visible);
    }

    /// <summary>
    /// Worked as if ten a minute for the hour: full time charges 600 each; ending 30 minutes early
    /// splits 300 into 150 each; one payer puts all 600 on the player picked, Ali.
    /// </summary>
    [Theory]
    [InlineData(TimedBillingRule.EachPlayerFullTime, 0, 600, 600)]
    [InlineData(TimedBillingRule.SplitBill, 30, 150, 150)]
    [InlineData(TimedBillingRule.OnePlayerPays, 0, 600, 0)]
    public void TimedRoundIsStartedPausedAndEndedByTheClubsRule(TimedBillingRule rule, int endedMinutesAgo, decimal aliPays, decimal bilalPays)
    {
        using var test = new TestServices();
        var services = test.Services;
        services.Configuration.SetConfigValue("TimedBillingRule", rule.ToString());
        var table = AddTable(services, "Table 1");
        using var screen = new SessionManagementForm(table, services);
        // Ali is per minute and Bilal per frame; starting the round moves Bilal to per minute and
        // counts both as timed players.
        screen.AddSessions(Player(services, "Ali", TableBillingMode.PerMinute));
        screen.AddSessions(Player(services, "Bilal"));
        // Before a round starts, no one has a running time.
        Assert.All((BindingList<PlayerSessionViewModel>)Grid(screen).DataSource, r => Assert.Equal("Pending", r.TimePlayed));

        screen.StartRound();
        // Pausing twice must leave the player unpaused.
        screen.TogglePause(Row(screen, "Ali"));
        Assert.True(Saved(services, "Ali").IsPaused);
        screen.TogglePause(Row(screen, "Ali"));
        Assert.False(Saved(services, "Ali").IsPaused);
        Assert.Equal((2, TableBillingMode.PerMinute), (Saved(services, "Bilal").TimedPlayerCount, Saved(services, "Bilal").BillingMode));

        // An hour of play.
        foreach (var session in services.Sessions.GetActiveByTableId(table.Id))
        {
            // Backdated by exactly an hour so the expected charges are whole numbers.
            session.TimedSessionStartTime = DateTime.Now.AddHours(-1);
            // Clears the time the pause and resume above added, which would otherwise come off the
            // hour.
            session.PausedDuration = TimeSpan.Zero;
            services.Sessions.Update(session);
        }
        // Reloads so the rows hold the backdated values rather than their older copies.
        screen.LoadSessions();
        var view = new AnsweringSessionView
        {
            Player = "Ali",
            Time = endedMinutesAgo > 0 ? EndTimeChoice.Past : EndTimeChoice.Now,
            PastTime = DateTime.Now.AddMinutes(-endedMinutesAgo)
        };
        Assert.Equal(SessionControllerOutcome.Refresh, screen.EndSession(view));

        // The range of 1 either way absorbs the seconds that pass between the backdating and the
        // end.
        Assert.InRange(Bill(services, "Ali").TimeCost, aliPays - 1, aliPays + 1);
        Assert.InRange(Bill(services, "Bilal").TimeCost, bilalPays - 1, bilalPays + 1);
        Assert.False(Saved(services, "Ali").IsTimedSessionActive);
    }

    [Fact]
    public void HeldPlayerKeepsTheFramesPlayedAndResumesOnAnotherTable()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        var other = AddTable(services, "Table 2");
        var screen = new SessionManagementForm(table, services);
        var view = new AnsweringSessionView { Reds = SnookerFrameGameType.FifteenRed, Player = "Ali" };
        screen.AddSessions(Player(services, "Ali"));
        screen.AddSessions(Player(services, "Bilal"));
        screen.RepairFrameTypes(view);
        // One fifteen-red frame for Ali, which must travel with him.
        screen.CountFrame(Row(screen, "Ali"), true);

        // Holds Ali, the player the view picks; Bilal stays, so the screen only refreshes.
        Assert.Equal(SessionControllerOutcome.Refresh, screen.HoldSession(view));
        Assert.Equal("Held", Saved(services, "Ali").Status);
        // The second hold leaves no one playing, so the screen closes and the table is freed.
        Assert.Equal(SessionControllerOutcome.CloseForm, screen.HoldSession(view));
        Assert.Equal(SnookerTableStatus.Available, services.Tables.GetById(table.Id).Status);
        // A new screen on the emptied table has nothing to end.
        Assert.Equal(SessionControllerOutcome.NoChange, new SessionManagementForm(table, services).EndSession(view));

        using var addPlayer = new AddPlayerToSessionForm("PerFrame", true, other, services);
        var resume = typeof(AddPlayerToSessionForm).GetMethod("TryResumeHeldSession", BindingFlags.NonPublic | BindingFlags.Instance)!;
        // Resumes Ali's held session on Table 2 through the form's private path.
        Assert.True((bool)resume.Invoke(addPlayer, new object[] { Saved(services, "Ali"), other }));

        var ali = Saved(services, "Ali");
        // Back to Active, now on the other table, and not paused.
        Assert.Equal(("Active", other.Id, false), (ali.Status, ali.TableId, ali.IsPaused));
        Assert.Equal(SnookerTableStatus.InUse, services.Tables.GetById(other.Id).Status);
        // Billed only for the fifteen-red frame counted on Table 1.
        Assert.Equal(150m, Bill(services, "Ali").FramesCost);
    }

    [Fact]
    public void CanteenItemsOnATabLowerTheStockAndShowInTheCanteenCost()
    {
        using var test = new TestServices();
        var services = test.Services;
        services.Canteen.InsertItem(new CanteenItem { Name = "Tea", PurchasePrice = 30m, SalePrice = 50m, StockQuantity = 10 });
        var table = AddTable(services, "Table 1");
        using var screen = new SessionManagementForm(table, services);
        screen.AddSessions(Player(services, "Ali"));

        using (var canteen = new AddCanteenItemForm(Row(screen, "Ali")))
        {
            // Show raises Load before the item buttons are looked up.
            canteen.Show();
            // Tea is the only item, so it is the first button.
            var tea = canteen.Controls.Find("availableItemsPanel", true).Single().Controls[0];
            var handlers = typeof(AddCanteenItemForm);
            var click = handlers.GetMethod("ItemButton_Click", BindingFlags.NonPublic | BindingFlags.Instance)!;
            // Two clicks put two teas on the tab.
            click.Invoke(canteen, new object[] { tea, EventArgs.Empty });
            click.Invoke(canteen, new object[] { tea, EventArgs.Empty });
            handlers.GetMethod("AddToBillButton_Click", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(canteen, new object[] { null, EventArgs.Empty });
            Assert.Equal(DialogResult.OK, canteen.DialogResult);
        }
        // On OK the screen saves the tab.
        services.Sessions.Update(Row(screen, "Ali"));
        screen.LoadSessions();

        // Ten in stock less the two teas sold.
        Assert.Equal(8, services.Canteen.GetItemByName("Tea").StockQuantity);
        // Two teas at a sale price of 50.
        Assert.Equal(100m, ((BindingList<PlayerSessionViewModel>)Grid(screen).DataSource).Single().CanteenCost);
    }
}
