using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Drives ending the active timed/per-minute session on a table: the three-button end scope
/// (selected / all / cancel), the optional past end time, close-bill player selection, and the
/// one-player-pays payer question.
/// </summary>
public sealed class TimedSessionController
{
    private readonly IAppServices _services;
    private readonly IMemberRepository _members;
    private readonly ISessionRepository _sessions;
    private readonly IConfigurationRepository _configuration;

    public TimedSessionController(IAppServices services)
    {
        _services = services ?? throw new ArgumentNullException(nameof(services));
        _members = services.Members;
        _sessions = services.Sessions;
        _configuration = services.Configuration;
    }

    /// <summary>
    /// End the timed session on <paramref name="table"/>. Every end-scope / payer prompt becomes an
    /// <see cref="ITimedSessionView.PromptEndScope"/> / <see cref="ITimedSessionView.PromptEndTimeChoice"/>
    /// / <see cref="ITimedSessionView.PromptPastEndTime"/> / <see cref="ITimedSessionView.PromptChargeOrFree"/>
    /// call. A required close-bill payer selection uses <see cref="ITimedSessionView.SelectPayer"/>; a
    /// null selection returns NoChange.
    /// </summary>
    public SessionControllerOutcome EndSession(SnookerTable table, ITimedSessionView view)
    {
        if (table is null) throw new ArgumentNullException(nameof(table));
        if (view is null) throw new ArgumentNullException(nameof(view));

        // The method returns NoChange without any prompt when no player on the table has an active
        // timed session.
        if (table.ActiveSessions.Count == 0) return SessionControllerOutcome.NoChange;
        if (!table.ActiveSessions.Any(s => s.IsTimedSessionActive))
        {
            return SessionControllerOutcome.NoChange;
        }

        int activeTimedCount = table.ActiveSessions.Count(s => s.IsTimedSessionActive);

        // Exactly one player (or exactly one timed player): skip the three-button prompt and
        // end just them (selected-player path).
        if (table.ActiveSessions.Count == 1 || activeTimedCount == 1)
        {
            return EndSelectedPlayer(table, view);
        }

        // 2+ players. The three-button prompt (Yes=selected / No=all / Cancel=return).
        EndSessionScope scope = view.PromptEndScope();

        if (scope == EndSessionScope.Cancel)
        {
            return SessionControllerOutcome.NoChange;
        }

        if (scope == EndSessionScope.Selected)
        {
            return EndSelectedPlayer(table, view);
        }

        return EndAllPlayers(table, view);
    }

    /// <summary>
    /// End ALL timed players — optionally at a past time. The end-time prompt (now / past time / cancel),
    /// the past time clamped to ≥ earliest start, the one-player-pays payer selection (required pick,
    /// null returns NoChange), the shared per-player state assignment, then the segment snapshot.
    /// Each session is persisted via <see cref="ISessionRepository.Update"/>.
    /// </summary>
    private SessionControllerOutcome EndAllPlayers(SnookerTable table, ITimedSessionView view)
    {
        // The earliest active timed-session start, defaulting to one hour ago when no one is started.
        IEnumerable<DateTime> starts = table.ActiveSessions.Where(s => s.TimedSessionStartTime is not null)
            .Select(s => s.TimedSessionStartTime!.Value);
        // Min() would throw on an empty sequence, so a start of one hour ago is supplied when no
        // session has a start time.
        DateTime earliest = starts.DefaultIfEmpty(DateTime.Now.AddHours(-1)).Min();

        EndTimeChoice choice = view.PromptEndTimeChoice();
        if (choice == EndTimeChoice.Cancel) return SessionControllerOutcome.NoChange;

        DateTime endedAt;
        if (choice == EndTimeChoice.Past)
        {
            DateTime? past = view.PromptPastEndTime();
            if (past is null) return SessionControllerOutcome.NoChange;

            // Anchor the selected time of day to today, roll back a day if it is still ahead now
            // (overnight session), then clamp into [earliest start, now].
            DateTime today = DateTime.Today;
            // Only the time of day is used from the chosen value. For example, if it is 01:10 and
            // the user picks 23:30, that becomes today 23:30, which is in the future, so it rolls
            // back to yesterday 23:30. It is then raised to the earliest start if it falls before
            // it.
            endedAt = today.Add(past.Value.TimeOfDay);
            if (endedAt > DateTime.Now) endedAt = endedAt.AddDays(-1);
            // This second check only matters if rolling back a day still leaves a time after now,
            // and it caps the end at now.
            if (endedAt > DateTime.Now) endedAt = DateTime.Now;
            if (endedAt < earliest) endedAt = earliest;
        }
        else
        {
            endedAt = DateTime.Now;
        }

        ClubConfiguration club = _configuration.GetClubConfiguration();
        TimedBillingRule rule = club.TimedBillingRule;
        int activeCount = table.ActiveSessions.Count(s => s.IsTimedSessionActive);

        Member? selectedPayer = null;
        if (rule == TimedBillingRule.OnePlayerPays && activeCount > 1)
        {
            // Unless every session already names another player as payer, require the user to pick one.
            bool needsPayer = !table.ActiveSessions.All(s => !s.IsTimedBillPayer && !string.IsNullOrEmpty(s.TimedBillPayerName));
            if (needsPayer)
            {
                var activeMembers = _members.GetAll()
                    .Where(m => table.ActiveSessions.Any(s => s.MemberId == m.Id && s.IsTimedSessionActive))
                    .ToList();
                selectedPayer = view.SelectPayer(activeMembers);
                if (selectedPayer is null) return SessionControllerOutcome.NoChange;
            }
        }

        // Shared per-player state assignment, applied before the snapshot so the segment sees the split.
        foreach (var session in table.ActiveSessions)
        {
            // The per-minute strategy divides the split bill by TimedPlayerCount, so the count
            // must be set before the snapshots below. Sessions without an active timer also
            // receive it.
            session.TimedPlayerCount = activeCount;
            if (rule == TimedBillingRule.OnePlayerPays && activeCount > 1)
            {
                // If no payer was picked, the existing payer flags and names are kept.
                if (selectedPayer is not null)
                {
                    session.IsTimedBillPayer = session.MemberId == selectedPayer.Id;
                    if (!session.IsTimedBillPayer) session.TimedBillPayerName = selectedPayer.Name;
                }
            }
            else
            {
                session.IsTimedBillPayer = true;
                session.TimedBillPayerName = null;
            }
        }

        // Snapshot each session at endedAt, leave it paused and save it.
        foreach (var session in table.ActiveSessions)
        {
            // The session is paused before the snapshot so paused time is accounted for. Pause is
            // called again afterwards because the snapshot clears the pause start time, and the
            // session must be left paused.
            if (!session.IsPaused) session.Pause();
            CreateTimedSegmentSnapshot(session, table, endedAt, club);
            session.Pause();
            _sessions.Update(session, transaction: null);
        }

        return SessionControllerOutcome.Refresh;
    }

    /// <summary>
    /// End ONE player chosen from a list, leaving the rest of the table running
    /// (see <see cref="TimedRoundEndService.PrepareEndForPlayer"/>). The target's session
    /// and the peers' updated ones are saved via <see cref="ISessionRepository.Update"/>.
    /// </summary>
    private SessionControllerOutcome EndSelectedPlayer(SnookerTable table, ITimedSessionView view)
    {
        // The timed players still on the table.
        List<int> activeIds = table.ActiveSessions
            .Where(s => s.IsTimedSessionActive && s.Status != "Pending" && s.TableId == table.Id)
            .Select(s => s.MemberId).ToList();
        List<Member> activePlayers = _members.GetAll().Where(m => activeIds.Contains(m.Id)).ToList();

        if (activePlayers.Count == 0)
        {
            view.Notify("Nothing to End", "No active timed sessions on this table.", NotificationType.Information);
            return SessionControllerOutcome.NoChange;
        }

        ClubConfiguration clubForRound = _configuration.GetClubConfiguration();
        TimedRoundEndService endService = _services.CreateTimedRoundEndService();

        if (activePlayers.Count == 1)
        {
            // This assumes every member id appears only once among the active sessions. First()
            // throws if a member has no matching session.
            PlayerSession only = table.ActiveSessions.First(s => s.MemberId == activePlayers[0].Id);
            EndRoundForPlayerResult onlyResult = endService.PrepareEndForPlayer(
                only, new List<PlayerSession>(), table, DateTime.Now, clubForRound, EndReason.EndAllOnTable);
            onlyResult.Commit();
            _sessions.Update(only, transaction: null);
            return SessionControllerOutcome.Refresh;
        }

        // Require an explicit selection (no silent default to the first player).
        Member? selected = view.SelectPlayerToEnd(activePlayers);
        if (selected is null) return SessionControllerOutcome.NoChange;

        PlayerSession target = table.ActiveSessions.First(s => s.MemberId == selected.Id);
        var others = table.ActiveSessions
            .Where(s => s.SessionId != target.SessionId && s.IsTimedSessionActive && s.TableId == table.Id)
            .ToList();

        EndRoundForPlayerResult result = endService.PrepareEndForPlayer(
            target, others, table, DateTime.Now, clubForRound, EndReason.EndInPlace);

        // A payer ending their own round is asked whether to charge (Yes) or move billing
        // to the remaining player (No); Cancel fully restores.
        if (result.RuleApplied == TimedBillingRule.OnePlayerPays && target.IsTimedBillPayer && others.Count > 0)
        {
            EndPayerChoice payerAnswer = view.PromptChargeOrFree(
                target.PlayerName ?? string.Empty, result.PlayerBillDelta);
            // Every path through this block ends in exactly one of Commit, AlternativeCommit or
            // Rollback.
            if (payerAnswer == EndPayerChoice.Cancel) { result.Rollback(); return SessionControllerOutcome.NoChange; }
            if (payerAnswer == EndPayerChoice.Charge) result.Commit();            // charge
            else result.AlternativeCommit();                                   // move to the remaining player
        }
        else
        {
            // Confirming commits, declining restores.
            if (!view.ConfirmEndForPeer(result.ConfirmationMessage + "\n\nProceed?"))
            {
                result.Rollback();
                return SessionControllerOutcome.NoChange;
            }
            result.Commit();
        }

        _sessions.Update(target, transaction: null); // the ended player's and the peers' sessions
        foreach (var peer in others)
        {
            _sessions.Update(peer, transaction: null);
        }
        return SessionControllerOutcome.Refresh;
    }

    /// <summary>
    /// Create a segment snapshot for a timed session at the specified end time.
    /// </summary>
    private static void CreateTimedSegmentSnapshot(PlayerSession session, SnookerTable table, DateTime endTime, ClubConfiguration config)
    {
        // A session that was never started has no open segment, so no snapshot is added.
        if (session.TimedSessionStartTime is null) return;

        var segment = SegmentFactory.CreateSegmentFromSession(session, table, endTime, config, false);
        session.BillingSegments.Add(segment);
        session.TimedSessionStartTime = null;
        // Once the segment is closed, the start time, pause state and frame counters are reset so
        // the next segment starts at zero.
        session.PausedDuration = TimeSpan.Zero;
        session.PauseStartTime = null;
        // Reset per-type frame counters for the new segment
        session.FramesLost6Red = 0;
        session.FramesLost10Red = 0;
        session.FramesLost15Red = 0;
        session.BilliardGamesPlayed = 0;
    }
}
