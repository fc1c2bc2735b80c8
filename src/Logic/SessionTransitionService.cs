using Snooker_Manager_POS.Logic.Billing;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic;

/// <summary>
/// Consolidated plan for moving a session from one table to another, derived from
/// the v2.0.7 advanced-move flow but invokable from all three session menus
/// (Advanced, Per Minute, billed billiards) because they all share
/// <see cref="PlayerSession"/> despite the menu-label naming drift.
/// </summary>
public class SessionTransitionPlan
{
    /// <summary>
    /// Set only by the Advanced-source check in Plan; every other field keeps its default when
    /// blocked, so Commit and Rollback do nothing.
    /// </summary>
    public bool IsBlocked { get; init; }
    public string? BlockReason { get; init; }

    /// <summary>True when the target table already holds this exact session — caller re-opens the session UI in place rather than running the move flow.</summary>
    public bool IsResumeInPlace { get; init; }

    /// <summary>
    /// True when source and target tables differ in GameCategory; billing mode is then left
    /// unresolved and the game type must be chosen again.
    /// </summary>
    public bool IsCrossGame { get; init; }
    /// <summary>
    /// Mirrors the negated SkipConfirmationPrompt of the timed leg; stays false on every route that
    /// does not start from an active timed session.
    /// </summary>
    public bool RequiresTimedEndPrompt { get; init; }
    public TimedMovePlan? TimedPlan { get; init; }
    public bool RequiresGameTypePrompt { get; init; }

    /// <summary>Resolved billing mode after the move, following <see cref="SessionSegmentService.ResolveBillingMode"/> rules. Null when blocked or when the move crosses game categories.</summary>
    public TableBillingMode? ResolvedBillingMode { get; init; }

    /// <summary>
    /// All three closures default to no-ops so a caller may invoke them on any plan, including
    /// blocked or resume-in-place ones.
    /// </summary>
    public Action Commit { get; init; } = () => { };
    /// <summary>
    /// Only the timed route sets this; elsewhere it is a no-op, so callers should use it only when
    /// TimedPlan is present.
    /// </summary>
    public Action AlternativeCommit { get; init; } = () => { };
    public Action Rollback { get; init; } = () => { };

    /// <summary>
    /// Sessions the caller must persist after Commit or Rollback; on the timed route this includes
    /// peers the timed leg touches.
    /// </summary>
    public IReadOnlyList<PlayerSession> AffectedSessions { get; init; } = Array.Empty<PlayerSession>();
}

/// <summary>
/// Plans and (via <see cref="SessionTransitionPlan.Commit"/>) applies a session move across
/// the consolidated session taxonomy: <see cref="TableBillingMode.Advanced"/>,
/// <see cref="TableBillingMode.PerMinute"/>, and billed billiards
/// (<see cref="PlayerSession.UsesTimedSessionManagement"/> == false).
/// Read-only — never calls into forms, timers, or SignalR. The calling UI applies
/// <see cref="SessionTransitionPlan.Commit"/> to live models, then its existing
/// <c>_session_Modified</c> persistence handler saves; Commit MUST touch only
/// <see cref="PlayerSession"/> (and, if the session is timed, the sidelined peer
/// sessions returned by the timed leg). Rollback is strict state-restoration and
/// may be stronger than the form's historical cancel paths (invariant P6).
/// A timed source always routes through the v2.0.7 timed round-end path regardless
/// of target category — a deliberate UX affordance so billiards players can move
/// onto a snooker table and keep snooker timed management resuming cleanly.
/// </summary>
public class SessionTransitionService
{
    private readonly SessionSegmentService _segmentService;
    private readonly TimedMoveService _timedMoveService;

    public SessionTransitionService(SessionSegmentService segmentService, TimedRoundEndService endService)
        : this(segmentService, new TimedMoveService(endService))
    {
    }

    public SessionTransitionService(SessionSegmentService segmentService, TimedMoveService timedMoveService)
    {
        // No null checks are made here, so a null service fails only later when Plan reaches it.
        _segmentService = segmentService;
        _timedMoveService = timedMoveService;
    }

    /// <summary>
    /// Builds a transition plan. <paramref name="activePeerOnTarget"/> is the session
    /// currently seated on the target table excluding the moving player's own session
    /// (null when the target is empty or only holds its own holding session in the
    /// same row). <paramref name="operatorDefault"/> is the form's current BillingMode.
    /// <paramref name="activeTimedPeersOnSource"/> lists still-active timed peers on the
    /// source table; empty unless the moving session is timed — other table members still
    /// elapsing is exactly what triggers the v2.0.7 alternative-bill path.
    /// </summary>
    public SessionTransitionPlan Plan(
        PlayerSession session,
        SnookerTable sourceTable,
        SnookerTable targetTable,
        TableBillingMode operatorDefault,
        DateTime now,
        ClubConfiguration config,
        PlayerSession? activePeerOnTarget = null,
        List<PlayerSession>? activeTimedPeersOnSource = null)
    {
        // Blocked outcomes take precedence regardless of everything else.
        if (session.BillingMode == TableBillingMode.Advanced)
            return Blocked("Advanced sessions must be finalized or cancelled before moving to another table.");

        // Worked out before the timed check because the timed route also needs it to choose its
        // own cross-game branch.
        bool isCrossGame = sourceTable.GameCategory != targetTable.GameCategory;

        // Timed source dominates over all other routing: its bill correctness depends
        // on the v2.0.7 round-end path, and its target billing mode, if seated, comes
        // from that path rather than SessionSegmentService.ResolveBillingMode below.
        if (session.IsTimedSessionActive)
            return PlanTimedRoundEnd(session, activeTimedPeersOnSource ?? [], sourceTable, targetTable, now, config, isCrossGame, activePeerOnTarget, operatorDefault);

        // Checked before resume-in-place, so a held session never resumes in place when the
        // categories differ.
        if (isCrossGame)
            return PlanCrossGame(session, sourceTable, now, config);

        var resolvedMode = ResolveTargetMode(activePeerOnTarget, operatorDefault);

        // Resume-in-place wins over a segment boundary only when the session is held on this same
        // table and its mode would not change.
        if (CanResumeInPlace(session, targetTable, resolvedMode))
            return PlanResumeInPlace(resolvedMode);

        // A seated peer decides the mode, so the game-type prompt is suppressed when one exists.
        return PlanSegmentBoundary(session, sourceTable, targetTable, resolvedMode, now, config, peerOnTargetExists: activePeerOnTarget is not null);
    }

    private static SessionTransitionPlan Blocked(string reason) =>
        new() { IsBlocked = true, BlockReason = reason };

    private SessionTransitionPlan PlanTimedRoundEnd(
        PlayerSession session,
        List<PlayerSession> peers,
        SnookerTable sourceTable,
        SnookerTable targetTable,
        DateTime now,
        ClubConfiguration config,
        bool isCrossGame,
        PlayerSession? activePeerOnTarget,
        TableBillingMode operatorDefault)
    {
        // Planned at once, but nothing in the timed leg touches live state until one of its
        // closures runs.
        var timedPlan = _timedMoveService.PlanMove(session, peers, sourceTable, now, config);
        // Captured before any closure runs so Rollback can restore them whichever commit path was
        // taken.
        var originalBillingMode = session.BillingMode;
        var originalUsesTimed = session.UsesTimedSessionManagement;

        if (isCrossGame)
        {
            return new SessionTransitionPlan
            {
                RequiresTimedEndPrompt = !timedPlan.SkipConfirmationPrompt,
                TimedPlan = timedPlan,
                IsCrossGame = true,
                ResolvedBillingMode = null,
                Commit = timedPlan.Commit,
                AlternativeCommit = timedPlan.AlternativeCommit,
                Rollback = () =>
                {
                    // The timed leg is undone first, then the two fields this class overwrites, so
                    // these final values win.
                    timedPlan.Rollback();
                    session.BillingMode = originalBillingMode;
                    session.UsesTimedSessionManagement = originalUsesTimed;
                },
                AffectedSessions = timedPlan.AffectedSessions,
            };
        }

        var resolvedMode = ResolveTargetMode(activePeerOnTarget, operatorDefault);
        // A seated peer fixes the mode, so only an empty target asks for a game type, and only for
        // Advanced or a billiards table.
        bool requiresPrompt = activePeerOnTarget is null &&
                              (resolvedMode == TableBillingMode.Advanced || targetTable.GameCategory == TableGameCategory.Billiards);

        return new SessionTransitionPlan
        {
            RequiresTimedEndPrompt = !timedPlan.SkipConfirmationPrompt,
            TimedPlan = timedPlan,
            IsCrossGame = false,
            ResolvedBillingMode = resolvedMode,
            RequiresGameTypePrompt = requiresPrompt,
            Commit = () =>
            {
                timedPlan.Commit();
                session.BillingMode = resolvedMode;
                // Timed management is kept only for PerMinute; any other resolved mode turns it
                // off after the round ends.
                session.UsesTimedSessionManagement = resolvedMode == TableBillingMode.PerMinute;
            },
            AlternativeCommit = () =>
            {
                // Same mode handling as Commit; only the timed leg's bill path differs.
                timedPlan.AlternativeCommit();
                session.BillingMode = resolvedMode;
                session.UsesTimedSessionManagement = resolvedMode == TableBillingMode.PerMinute;
            },
            Rollback = () =>
            {
                timedPlan.Rollback();
                session.BillingMode = originalBillingMode;
                session.UsesTimedSessionManagement = originalUsesTimed;
            },
            AffectedSessions = timedPlan.AffectedSessions,
        };
    }

    private SessionTransitionPlan PlanCrossGame(PlayerSession session, SnookerTable sourceTable, DateTime now, ClubConfiguration config)
    {
        // Snapshot and segment count are taken at planning time, so Rollback returns to the state
        // from before Plan, not before Commit.
        var saved = SessionStateSnapshot.Capture(session);
        int savedSegmentCount = session.BillingSegments.Count;

        // A paused session closes its segment at the pause start, so paused time is not billed
        // into it.
        var segmentEndTime = session.PauseStartTime ?? now;
        // Worked out at planning time; a session with no progress adds no segment, so nothing is
        // truncated on rollback.
        bool hasProgress = _segmentService.HasCurrentSegmentProgress(session);

        return new SessionTransitionPlan
        {
            IsCrossGame = true,
            RequiresGameTypePrompt = true,
            ResolvedBillingMode = null,
            Commit = () =>
            {
                if (hasProgress)
                    session.BillingSegments.Add(SegmentFactory.CreateSegmentFromSession(session, sourceTable, segmentEndTime, config, false));
                // BillingMode is left as is because a cross-game plan resolves no mode; the
                // game-type prompt sets it afterwards.
                SessionStateSnapshot.ApplyResetKeepingBillingMode(session);
            },
            Rollback = () => UndoCommit(session, saved, savedSegmentCount),
            AffectedSessions = new[] { session },
        };
    }

    private static bool CanResumeInPlace(PlayerSession session, SnookerTable targetTable, TableBillingMode resolvedMode)
    {
        // Only a held session can resume; any other status goes through the segment-boundary move.
        if (session.Status != "Held") return false;
        if (session.TableId != targetTable.Id) return false;
        return session.BillingMode == resolvedMode;
    }

    private static SessionTransitionPlan PlanResumeInPlace(TableBillingMode resolvedMode) => new()
    {
        IsResumeInPlace = true,
        ResolvedBillingMode = resolvedMode,
        Commit = () => { },
        Rollback = () => { },
    };

    private SessionTransitionPlan PlanSegmentBoundary(
        PlayerSession session,
        SnookerTable sourceTable,
        SnookerTable targetTable,
        TableBillingMode resolvedMode,
        DateTime now,
        ClubConfiguration config,
        bool peerOnTargetExists)
    {
        var saved = SessionStateSnapshot.Capture(session);
        int savedSegmentCount = session.BillingSegments.Count;

        var segmentEndTime = session.PauseStartTime ?? now;
        bool hasProgress = _segmentService.HasCurrentSegmentProgress(session);

        // Same prompt rule as the timed route, so both paths prompt under matching conditions.
        bool requiresPrompt = !peerOnTargetExists &&
                              (resolvedMode == TableBillingMode.Advanced || targetTable.GameCategory == TableGameCategory.Billiards);

        return new SessionTransitionPlan
        {
            IsCrossGame = false,
            RequiresGameTypePrompt = requiresPrompt,
            ResolvedBillingMode = resolvedMode,
            Commit = () =>
            {
                if (hasProgress)
                    session.BillingSegments.Add(SegmentFactory.CreateSegmentFromSession(session, sourceTable, segmentEndTime, config, false));
                SessionStateSnapshot.ApplyResetKeepingBillingMode(session);
                // Set after the reset, which keeps the old mode, so the resolved mode is what
                // remains.
                session.BillingMode = resolvedMode;
                session.UsesTimedSessionManagement = resolvedMode == TableBillingMode.PerMinute;
            },
            Rollback = () => UndoCommit(session, saved, savedSegmentCount),
            AffectedSessions = new[] { session },
        };
    }

    private static TableBillingMode ResolveTargetMode(PlayerSession? activePeerOnTarget, TableBillingMode operatorDefault) =>
        SessionSegmentService.ResolveBillingMode(activePeerOnTarget, operatorDefault);

    /// <summary>
    /// Undoes the commit closure ACROSS whichever path was executed (A, B, or C).
    /// Truncates segments added by the commit, then restores all session fields via
    /// <see cref="SessionStateSnapshot.Restore"/> — strictly stronger than the existing
    /// form-level cancel paths in SessionForm/BilliardsSessionForm which only rolled back
    /// segments (TimedSessionStartTime/PausedDuration retained), per invariant P6.
    /// </summary>
    private static void UndoCommit(PlayerSession session, SessionStateSnapshot saved, int savedSegmentCount)
    {
        // Removes only segments appended after planning; for example, with 3 saved and 4 present,
        // one is removed. Segments removed by other code are not put back.
        while (session.BillingSegments.Count > savedSegmentCount)
            session.BillingSegments.RemoveAt(session.BillingSegments.Count - 1);

        // Restored after truncation; the snapshot holds scalar fields only, not segments.
        saved.Restore(session);
    }
}

/// <summary>
/// Immutable capture/restore of every PlayerSession field that SessionTransitionService's
/// Commit closure may touch (directly or via TimedMoveService/TimedRoundEndService).
/// </summary>
internal sealed record SessionStateSnapshot(
    TableBillingMode BillingMode,
    bool UsesTimedSessionManagement,
    DateTime? TimedSessionStartTime,
    DateTime? PauseStartTime,
    TimeSpan PausedDuration,
    SnookerFrameGameType? FrameType,
    BilliardGameType? BilliardGameType,
    int FramesLost6Red,
    int FramesLost10Red,
    int FramesLost15Red,
    int BilliardGamesPlayed)
{
    public static SessionStateSnapshot Capture(PlayerSession s) => new(
        s.BillingMode, s.UsesTimedSessionManagement, s.TimedSessionStartTime, s.PauseStartTime, s.PausedDuration,
        s.FrameType, s.BilliardGameType, s.FramesLost6Red, s.FramesLost10Red, s.FramesLost15Red, s.BilliardGamesPlayed);

    public void Restore(PlayerSession s)
    {
        s.BillingMode = BillingMode;
        s.UsesTimedSessionManagement = UsesTimedSessionManagement;
        s.TimedSessionStartTime = TimedSessionStartTime;
        s.PauseStartTime = PauseStartTime;
        s.PausedDuration = PausedDuration;
        s.FrameType = FrameType;
        s.BilliardGameType = BilliardGameType;
        s.FramesLost6Red = FramesLost6Red;
        s.FramesLost10Red = FramesLost10Red;
        s.FramesLost15Red = FramesLost15Red;
        s.BilliardGamesPlayed = BilliardGamesPlayed;
    }

    /// <summary>Deliberately does NOT reset BillingMode.</summary>
    public static void ApplyResetKeepingBillingMode(PlayerSession s)
    {
        // Fields here must match those in Capture and Restore, or a rollback would leave a reset
        // field unrestored.
        s.UsesTimedSessionManagement = false;
        s.TimedSessionStartTime = null;
        s.PauseStartTime = null;
        s.PausedDuration = TimeSpan.Zero;
        s.FrameType = null;
        s.BilliardGameType = null;
        s.FramesLost6Red = 0;
        s.FramesLost10Red = 0;
        s.FramesLost15Red = 0;
        s.BilliardGamesPlayed = 0;
    }
}
