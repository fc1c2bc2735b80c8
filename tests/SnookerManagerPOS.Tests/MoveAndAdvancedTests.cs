using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Advanced;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;

namespace SnookerManagerPOS.Tests;

/// <summary>
/// The session screen's move and advanced-series prompts, answered as set.
/// </summary>
public sealed class AnsweringMoveView : IMoveSessionView, IAdvancedSessionView
{
    public string Target { get; set; }
    public TimedRoundDecision Decision { get; set; } = TimedRoundDecision.BillAsPayer;
    public (SnookerFrameGameType?, BilliardGameType?, TableBillingMode)? CrossGameType { get; set; }
    public (int, SnookerFrameGameType)? Stakes { get; set; }
    public string Winner { get; set; }
    public bool EndSeries { get; set; }
    public List<string> Notes { get; } = new();

    public SnookerTable SelectTargetTable(IReadOnlyList<SnookerTable> tables) => tables.FirstOrDefault(t => t.Name == Target);
    public TimedRoundDecision PromptTimedRoundEnd(string playerName, TimedMovePlan plan) => Decision;
    public (SnookerFrameGameType? FrameType, BilliardGameType? BilliardGameType, TableBillingMode Mode)? PromptCrossGameType(SnookerTable target) => CrossGameType;
    public void Notify(string title, string message, NotificationType type) => Notes.Add(title);
    public bool ConfirmCancelSeries() => true;
    public (int NewFrames, SnookerFrameGameType NewGameType)? PromptChangeStakes(Member player1) => Stakes;
    public void PauseSessions() => Notes.Add("Paused");
    public void ResumeSessions() => Notes.Add("Resumed");

    /// <summary>
    /// Picks the winner on the result dialog and presses Next Match or End Session.
    /// </summary>
    public bool ShowEndMatchDialog(SnookerTable table)
    {
        using var form = new AdvancedGameEndForm(table, AppServices.Default);
        form.Show();
        var p1 = (RadioButton)form.Controls.Find("rbPlayer1Winner", true).Single();
        var p2 = (RadioButton)form.Controls.Find("rbPlayer2Winner", true).Single();
        (p1.Text == Winner ? p1 : p2).Checked = true;
        ((Button)form.Controls.Find(EndSeries ? "btnEndSession" : "btnNextMatch", true).Single()).PerformClick();
        return form.CloseAction == AdvancedGameEndForm.FormCloseAction.SessionEnded;
    }
}

public class MoveAndAdvancedTests
{
    private static SnookerTable AddTable(IAppServices services, string name, TableGameCategory category = TableGameCategory.Snooker)
    {
        new TableSettingsController(services.Tables).AddOrUpdateTable(name, false, category, null, new AnsweringSettingsView());
        return services.Tables.GetByName(name);
    }

    private static Member AddMember(IAppServices services, string name) =>
        services.Members.Insert(new Member { Name = name, MembershipId = name });

    private static PlayerSession[] Player(IAppServices services, string name, TableBillingMode mode, SnookerFrameGameType? reds = null) =>
        new[] { new PlayerSession { MemberId = AddMember(services, name).Id, PlayerName = name, BillingMode = mode, FrameType = reds } };

    private static PlayerSession Saved(IAppServices services, string name) =>
        services.Sessions.GetAll().Single(s => s.PlayerName == name);

    private static PlayerBill Bill(IAppServices services, string name) =>
        BillingCalculator.CalculatePlayerBill(Saved(services, name), services.Tables.GetById(Saved(services, name).TableId), services.Configuration.GetClubConfiguration());

    [Fact]
    public void PlayerMovedToABilliardsTableKeepsTheFramesOfTheSnookerTableAndTheRestOfTheTableMovesOn()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        var pool = AddTable(services, "Pool", TableGameCategory.Billiards);
        AddTable(services, "Table 2");
        using var screen = new SessionManagementForm(table, services);
        screen.AddSessions(Player(services, "Ali", TableBillingMode.PerFrame, SnookerFrameGameType.FifteenRed));
        screen.AddSessions(Player(services, "Bilal", TableBillingMode.PerFrame));
        screen.CountFrame(services.Tables.GetById(table.Id).ActiveSessions.Single(s => s.PlayerName == "Ali"), true);
        screen.CountFrame(services.Tables.GetById(table.Id).ActiveSessions.Single(s => s.PlayerName == "Ali"), true);
        var view = new AnsweringMoveView { Target = "Pool" };

        // Without the Pro edition a cross-game move is refused and the snapshot undone.
        Assert.Equal(SessionControllerOutcome.Refresh, screen.MovePlayers(new List<PlayerSession> { Saved(services, "Ali") }, view));
        Assert.Contains("Pro Feature Required", view.Notes);
        Assert.Equal((table.Id, 2, 0), (Saved(services, "Ali").TableId, Saved(services, "Ali").FramesLost15Red, Saved(services, "Ali").BillingSegments.Count));

        services.Configuration.SetConfigValue("IsPro", "True");
        screen.LoadSessions();
        Assert.Equal(SessionControllerOutcome.Refresh, screen.MovePlayers(new List<PlayerSession> { Saved(services, "Ali") }, view));
        var moved = Saved(services, "Ali");
        var segment = moved.BillingSegments.Single();
        Assert.Equal((pool.Id, TableGameCategory.Snooker, 2, 0), (moved.TableId, segment.GameCategory, segment.FramesLost15Red, moved.FramesLost15Red));
        Assert.Equal((BilliardGameType?)default(BilliardGameType), moved.BilliardGameType);
        Assert.Equal(300m, Bill(services, "Ali").FramesCost);
        Assert.Equal(SnookerTableStatus.InUse, services.Tables.GetById(pool.Id).Status);

        view.Target = "Table 2";
        Assert.Equal(SessionControllerOutcome.CloseForm, screen.MovePlayers(services.Tables.GetById(table.Id).ActiveSessions, view));
        Assert.Equal(SnookerTableStatus.Available, services.Tables.GetById(table.Id).Status);
        Assert.Equal("Bilal", services.Tables.GetByName("Table 2").ActiveSessions.Single().PlayerName);
    }

    [Theory]
    [InlineData(TimedBillingRule.EachPlayerFullTime, 600, 600)]
    [InlineData(TimedBillingRule.SplitBill, 300, 300)]
    [InlineData(TimedBillingRule.OnePlayerPays, 600, 0)]
    public void TimedPlayerMovedIsChargedByTheRuleAndACancelledMoveRestoresBothTables(TimedBillingRule rule, decimal aliPays, decimal bilalPays)
    {
        using var test = new TestServices();
        var services = test.Services;
        services.Configuration.SetConfigValue("TimedBillingRule", rule.ToString());
        services.Configuration.SetConfigValue("IsPro", "True");
        services.Configuration.SetConfigValue("CrossGameMoveAskMode", "True");
        var table = AddTable(services, "Table 1");
        var pool = AddTable(services, "Pool", TableGameCategory.Billiards);
        var other = AddTable(services, "Table 2");
        using var screen = new SessionManagementForm(table, services);
        screen.AddSessions(Player(services, "Ali", TableBillingMode.PerMinute));
        screen.AddSessions(Player(services, "Bilal", TableBillingMode.PerMinute));
        screen.StartRound();
        DateTime hourAgo = DateTime.Now.AddHours(-1);
        foreach (var session in services.Sessions.GetActiveByTableId(table.Id))
        {
            session.TimedSessionStartTime = hourAgo;
            services.Sessions.Update(session);
        }
        screen.LoadSessions();

        // The round is ended for the move, then the billiards game type is not given: all is undone.
        var view = new AnsweringMoveView { Target = "Pool" };
        Assert.Equal(SessionControllerOutcome.Refresh, screen.MovePlayers(new List<PlayerSession> { Saved(services, "Ali") }, view));
        Assert.All(services.Tables.GetById(table.Id).ActiveSessions, s => Assert.Equal((hourAgo, 0), (s.TimedSessionStartTime, s.BillingSegments.Count)));
        Assert.Equal(SnookerTableStatus.Available, services.Tables.GetById(pool.Id).Status);

        view.Target = "Table 2";
        screen.MovePlayers(new List<PlayerSession> { Saved(services, "Ali") }, view);
        Assert.Equal(other.Id, Saved(services, "Ali").TableId);
        Assert.InRange(Bill(services, "Ali").TimeCost, aliPays - 1, aliPays + 1);
        Assert.InRange(Bill(services, "Bilal").TimeCost, bilalPays - 1, bilalPays + 1);
    }

    [Fact]
    public void MovedPlayerTakesTheBillingModeOfTheTargetTableAndKeepsWhatWasPlayedBefore()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        var framed = AddTable(services, "Table 2");
        var timed = AddTable(services, "Table 3");
        using var screen = new SessionManagementForm(table, services);
        screen.AddSessions(Player(services, "Ali", TableBillingMode.PerMinute));
        screen.StartRound();
        var ali = Saved(services, "Ali");
        ali.TimedSessionStartTime = DateTime.Now.AddHours(-1);
        services.Sessions.Update(ali);
        screen.LoadSessions();
        using var framedScreen = new SessionManagementForm(framed, services);
        framedScreen.AddSessions(Player(services, "Bilal", TableBillingMode.PerFrame, SnookerFrameGameType.FifteenRed));
        using var timedScreen = new SessionManagementForm(timed, services);
        timedScreen.AddSessions(Player(services, "Omar", TableBillingMode.PerMinute));
        timedScreen.StartRound();

        // A lone timed player's round ends for the move and the player plays per frame beside Bilal.
        Assert.Equal(SessionControllerOutcome.CloseForm, screen.MovePlayers(new List<PlayerSession> { Saved(services, "Ali") }, new AnsweringMoveView { Target = "Table 2" }));
        ali = Saved(services, "Ali");
        Assert.Equal((framed.Id, TableBillingMode.PerFrame, false, SnookerFrameGameType.FifteenRed), (ali.TableId, ali.BillingMode, ali.UsesTimedSessionManagement, ali.FrameType));
        Assert.InRange(Bill(services, "Ali").TimeCost, 599, 601);

        // Bilal's frame stays billed when he joins the running round of Table 3.
        framedScreen.LoadSessions();
        framedScreen.CountFrame(Saved(services, "Bilal"), true);
        framedScreen.MovePlayers(new List<PlayerSession> { Saved(services, "Bilal") }, new AnsweringMoveView { Target = "Table 3" });
        var bilal = Saved(services, "Bilal");
        Assert.Equal((timed.Id, TableBillingMode.PerMinute, true), (bilal.TableId, bilal.BillingMode, bilal.TimedSessionStartTime.HasValue));
        Assert.Equal(150m, Bill(services, "Bilal").FramesCost);
    }

    [Fact]
    public void SeriesIsStartedItsStakesChangedAndItsMatchesEndedIntoTheHistory()
    {
        using var test = new TestServices();
        var services = test.Services;
        // Free frames, so ending the series settles both bills without the payment screen.
        services.Configuration.SetConfigValue("PerFrameRate10Red", "0");
        var table = AddTable(services, "Table 1");
        var ali = AddMember(services, "Ali");
        var bilal = AddMember(services, "Bilal");
        Assert.True(AdvancedGameCoordinator.Start(ali, bilal, table, SnookerFrameGameType.FifteenRed, 5, services, new MessageBoxAdvancedFlowPrompts()).IsOk);
        using var screen = new SessionManagementForm(table, services);
        var view = new AnsweringMoveView { Stakes = (3, SnookerFrameGameType.TenRed), Winner = "Ali" };

        Assert.Equal(SessionControllerOutcome.Refresh, screen.ChangeStakes(view));
        Assert.Equal("Table 1 [Advanced: best of 3, TenRed]", screen.Controls.Find("lblTableName", true).Single().Text);
        Assert.Equal(SessionControllerOutcome.NoChange, screen.EndMatch(view));
        Assert.Equal((1, -2), (services.Members.GetById(ali.Id).AdvancedFrames10Red, services.Members.GetById(bilal.Id).AdvancedFrames10Red));
        Assert.Equal(SessionControllerOutcome.NoChange, screen.ChangeStakes(view));
        Assert.Contains("Change Not Allowed", view.Notes);
        Assert.Equal(SessionControllerOutcome.NoChange, screen.MovePlayers(services.Tables.GetById(table.Id).ActiveSessions, view));
        Assert.Contains("Move Not Allowed", view.Notes);

        view.EndSeries = true;
        Assert.Equal(SessionControllerOutcome.CloseForm, screen.EndMatch(view));
        Assert.Equal(new[] { "Paused", "Resumed", "Paused" }, view.Notes.Where(n => n is "Paused" or "Resumed"));
        var history = services.History.GetAllAdvancedMatches();
        Assert.Equal(new[] { ("Ali", "TenRed", 0), ("Bilal", "TenRed", 4) }, history.Select(h => (h.WinnerName, h.GameType, h.FramesPlayed)).OrderBy(h => h.Item1));
        Assert.Empty(services.Sessions.GetAllActive());
        Assert.Equal(SnookerTableStatus.Available, services.Tables.GetById(table.Id).Status);
        Assert.Equal((2, 0), (services.Members.GetById(ali.Id).AdvancedFrames10Red, services.Members.GetById(bilal.Id).AdvancedFrames10Red));
    }

    [Fact]
    public void PlayerWhoCancelsThePaymentAtTheSeriesEndIsBilledAgainAndTheTableStaysInUse()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        Assert.True(AdvancedGameCoordinator.Start(AddMember(services, "Ali"), AddMember(services, "Bilal"), table, SnookerFrameGameType.FifteenRed, 3, services).IsOk);
        int paymentScreens = 0;
        EventHandler cancelPayment = (s, e) =>
        {
            foreach (var billing in Application.OpenForms.OfType<PlayerBillingForm>().ToList()) { paymentScreens++; billing.Close(); }
        };
        Application.Idle += cancelPayment;
        try
        {
            using var form = new AdvancedGameEndForm(services.Tables.GetById(table.Id), services);
            form.Show();
            ((RadioButton)form.Controls.Find("rbPlayer1Winner", true).Single()).Checked = true;
            var endSession = (Button)form.Controls.Find("btnEndSession", true).Single();
            endSession.PerformClick();
            endSession.PerformClick();
        }
        finally { Application.Idle -= cancelPayment; }

        Assert.Equal(2, paymentScreens);
        Assert.Equal(SnookerTableStatus.InUse, services.Tables.GetById(table.Id).Status);
    }

    [Fact]
    public void CancelledSeriesLeavesNoActiveSession()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        Assert.True(AdvancedGameCoordinator.Start(AddMember(services, "Ali"), AddMember(services, "Bilal"), table, SnookerFrameGameType.SixRed, 3, services).IsOk);
        using var screen = new SessionManagementForm(table, services);

        Assert.Equal(SessionControllerOutcome.CloseForm, screen.CancelSeries(new AnsweringMoveView()));
        Assert.Empty(services.Sessions.GetAllActive());
        Assert.Equal(SnookerTableStatus.Available, services.Tables.GetById(table.Id).Status);
    }
}
