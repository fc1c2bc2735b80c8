using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic;

/// <summary>
/// Per-player end-round math for Timed sessions (T1). Each method
/// applies the configured TimedBillingRule from a different angle.
/// All operations are commit-or-rollback transactional — closing a
/// multi-player session that fails partway through would leave the
/// group in an inconsistent state (some players billed, others not).
/// </summary>
public class TimedRoundEndService
{
    /// <summary>
    /// Snapshot of a PlayerSession's round-shape state for rollback.
    /// </summary>
    private record Snapshot(
        List<BillingSegment> Segments,
        DateTime? TimedSessionStart,
        TimeSpan PausedDuration,
        DateTime? PauseStartTime,
        int PlayerCount,
        bool IsPayer,
        int FramesLost6Red,
        int FramesLost10Red,
        int FramesLost15Red,
        int BilliardGamesPlayed);

    /// <summary>
    /// Explicitly starts a Timed round on the session. Used by the
    /// Start flow when TimedRoundStartMode is NotStarted — defers
    /// round start until the moderator confirms (with the same
    /// Start-as modal as TimeElapsed). Sets the same round-shape
    /// fields the legacy Timed_Open_Session route did, so downstream
    /// End (T7) can compute cost without special-casing.
    /// </summary>
    public void StartTimedRound(PlayerSession session, DateTime roundStartTime)
    {
        // Defensive validation: a future-dated round start would mean
        // negative time played downstream, which corrupts the bill.
        if (roundStartTime > DateTime.Now.AddSeconds(5))
        {
            // A 5-second tolerance allows for small clock differences between the caller's
            // timestamp and this check.
            throw new ArgumentException(
                $"Cannot start a round in the future (tried {roundStartTime:HH:mm:ss}, now is {DateTime.Now:HH:mm:ss}).",
                nameof(roundStartTime));
        }

        // Reject the transition if round-start would land inside an
        // existing segment — this happens when the non-payer's last
        // segment was written by an End-in-Place and its EndTime is
        // already past the requested round start. Without this guard,
        // Start at that retroactive time would silently zero the
        // non-payer's bill downstream (cost = max(0, now - segEnd)).
        // The session editor's Start button doesn't pass a custom
        // time, so this only fires when a caller explicitly supplies
        // one — but defence in depth is cheap.
        if (session.BillingSegments.Count > 0)
        {
            var lastEnd = session.BillingSegments[^1].EndTime;
            // Equal to the last end is allowed, so a new round can start exactly when the previous
            // segment ended.
            if (roundStartTime < lastEnd)
            {
                throw new ArgumentException(
                    $"Round start ({roundStartTime:HH:mm:ss}) cannot be before last segment end " +
                    $"({lastEnd:HH:mm:ss}).",
                    nameof(roundStartTime));
            }
        }

        // The pause state is reset along with the start time, so no pause time from a previous
        // round carries into this one.
        session.TimedSessionStartTime = roundStartTime;
        session.PausedDuration = TimeSpan.Zero;
        session.PauseStartTime = null;
        session.UsesTimedSessionManagement = true;
        // Each new round starts with this player as payer; changing that is left to later end-time
        // decisions.
        session.IsTimedBillPayer = true;
        session.TimedBillPayerName = null;
        // TimedPlayerCount assigned by SessionService — we don't know
        // the peer count from here.
    }

    /// <summary>
    /// T1.2: FullTime per-player end. Computes the target session's
    /// bill delta and prepares the action. Peers don't participate
    /// in this path — their rounds keep running unchanged.
    ///
    /// Returns an EndRoundForPlayerResult with the preview values
    /// the UI uses to show a confirmation prompt before committing.
    /// Note: the actual segment populating with finalized rates
    /// happens at CommitAction. If the user cancels, no state changes.
    /// </summary>
    public EndRoundForPlayerResult PrepareEndForPlayer(
        PlayerSession target,
        List<PlayerSession> peers,
        SnookerTable table,
        DateTime now,
        ClubConfiguration config,
        EndReason reason = EndReason.EndAllOnTable)
    {
        // Validate: 'now' must be >= last segment end (if any)
        if (target.BillingSegments.Count > 0)
        {
            // Segments are appended in time order, so only the last one needs checking.
            var lastEnd = target.BillingSegments[^1].EndTime;
            if (now < lastEnd)
            {
                throw new System.InvalidOperationException(
                    $"Cannot end session at {now:yyyy-MM-dd HH:mm:ss} — " +
                    $"last segment ended at {lastEnd:yyyy-MM-dd HH:mm:ss}. " +
                    $"Time cannot go backwards.");
            }
        }

        // The session override wins over the club default, matching how rates are populated in
        // CloseRoundForTarget.
        var rule = GetEffectiveRule(target, config);
        switch (rule)
        {
            case TimedBillingRule.EachPlayerFullTime:
                return PrepareEachPlayerFullTime(target, table, now, config, rule);

            case TimedBillingRule.SplitBill:
                return PrepareSplitBill(target, peers, table, now, config, rule);

            case TimedBillingRule.OnePlayerPays:
                return PrepareOnePlayerPays(target, peers, table, now, config, rule, reason);

            default:
                throw new System.InvalidOperationException($"Unknown TimedBillingRule: {rule}");
        }
    }

    /// <summary>
    /// Resolves the rule that applies to this session: session-level
    /// override if set, else club default. Same resolution rule used
    /// at segment-populate time (#75 Phase A).
    /// </summary>
    private static TimedBillingRule GetEffectiveRule(PlayerSession session, ClubConfiguration config)
    {
        return session.SessionBillingRuleOverride ?? config.TimedBillingRule;
    }

    /// <summary>
    /// T1.2 FullTime: target's rounds stop. Target's bill gets the
    /// elapsed round time at current rate. Peers (if any) keep
    /// playing — no effect on their state.
    /// </summary>
    private EndRoundForPlayerResult PrepareEachPlayerFullTime(
        PlayerSession target,
        SnookerTable table,
        DateTime now,
        ClubConfiguration config,
        TimedBillingRule rule)
    {
        // Special tables use their own per-minute rate; the other two prepare paths choose the
        // rate the same way.
        decimal rate = table.IsSpecial
            ? config.SpecialTablePerMinuteRate
            : config.PerMinuteRate;

        // Compute elapsed based on target's current round
        var targetRoundStart = target.TimedSessionStartTime ?? target.StartTime;
        var pausedDur = target.PausedDuration +
            (target.PauseStartTime.HasValue ? now - target.PauseStartTime.Value : TimeSpan.Zero);
        // Pause time includes a pause still open at 'now', so a paused round is not billed for the
        // pause in progress. Clamped to zero so clock skew never yields a negative bill.
        var elapsed = (now - targetRoundStart) - pausedDur;
        if (elapsed < TimeSpan.Zero) elapsed = TimeSpan.Zero;
        // e.g. 30.5 min at Rs 8/min gives Rs 244; fractional minutes are billed, not rounded.
        decimal delta = (decimal)elapsed.TotalMinutes * rate;

        // Snapshot target's state for rollback
        var snapshotBefore = CaptureSnapshot(target);

        return new EndRoundForPlayerResult
        {
            RuleApplied = rule,
            PlayerBillDelta = delta,
            EndTime = now,
            RequiresPeerDecision = false,
            ConfirmationMessage = $"Add Rs {delta:N2} to {target.PlayerName}'s bill?\n" +
                                  $"({elapsed.TotalMinutes:N0} min at Rs {rate}/min, full-time rule)",
            Commit = () => CloseRoundForTarget(target, table, now, config),
            Rollback = () => RestoreSnapshot(target, snapshotBefore)
        };
    }

    /// <summary>
    /// T1.2 SplitBill: total held time (target's current round) is
    /// split evenly across ALL players (target + active peers).
    /// Peers' rounds close at target's End moment; each peer's
    /// round restarts at the same instant with a recomputed player
    /// count.
    /// </summary>
    private EndRoundForPlayerResult PrepareSplitBill(
        PlayerSession target,
        List<PlayerSession> peers,
        SnookerTable table,
        DateTime now,
        ClubConfiguration config,
        TimedBillingRule rule)
    {
        // Active count during target's round = target + peers
        int activeCount = 1 + peers.Count;
        decimal rate = table.IsSpecial
            ? config.SpecialTablePerMinuteRate
            : config.PerMinuteRate;

        var targetRoundStart = target.TimedSessionStartTime ?? target.StartTime;
        var pausedDur = target.PausedDuration +
            (target.PauseStartTime.HasValue ? now - target.PauseStartTime.Value : TimeSpan.Zero);
        var elapsed = (now - targetRoundStart) - pausedDur;
        if (elapsed < TimeSpan.Zero) elapsed = TimeSpan.Zero;

        // Despite the name this is money, not minutes: e.g. 45 min at Rs 10/min is Rs 450, and
        // with 3 players the target's share is Rs 150.
        decimal totalMinutes = (decimal)elapsed.TotalMinutes * rate;
        // activeCount is always at least 1 here, so the fallback branch never runs; it only guards
        // the division.
        decimal targetShareDelta = activeCount > 0
            ? totalMinutes / activeCount
            : totalMinutes;

        var snapshotBefore = CaptureSnapshot(target);
        var peerSnapshots = new List<(PlayerSession peer, Snapshot snap)>();
        foreach (var p in peers)
            peerSnapshots.Add((p, CaptureSnapshot(p)));

        return new EndRoundForPlayerResult
        {
            RuleApplied = rule,
            PlayerBillDelta = targetShareDelta,
            EndTime = now,
            RequiresPeerDecision = peers.Count > 0,
            ConfirmationMessage =
                $"Add Rs {targetShareDelta:N2} to {target.PlayerName}'s bill?\n" +
                $"(Split: {elapsed.TotalMinutes:N0} min × Rs {rate}/min ÷ {activeCount} players).\n" +
                $"Remaining {peers.Count} player(s)' rate will recalculate.",
            Commit = () =>
            {
                // The target's segment is billed at the full pre-End count; without this, a stale
                // count from an earlier round would set its split rate.
                target.TimedPlayerCount = activeCount;
                CloseRoundForTarget(target, table, now, config);
                foreach (var p in peers)
                    CloseRoundForPeer(p, table, now, config, oldPlayerCount: activeCount);
                // Runs after every close so the new rounds start at the same instant the old ones
                // ended, leaving no gap or overlap between segments. With no peers the loop does
                // nothing.
                StartNewRoundForPeers(peers, now, newPlayerCount: peers.Count);
            },
            Rollback = () =>
            {
                RestoreSnapshot(target, snapshotBefore);
                foreach (var (peer, snap) in peerSnapshots)
                    RestoreSnapshot(peer, snap);
            }
        };
    }

    /// <summary>
    /// T1.2 OnePlayerPays: elapsed time is computed from the payer's
    /// round (which had exactly one player in it). Only payer's bill
    /// gets cost; non-payers' rounds are closed with zero cost
    /// (HoursWithoutCost populating with "non-payer" reason) but time
    /// played is recorded in their segment for history.
    /// </summary>
    private EndRoundForPlayerResult PrepareOnePlayerPays(
        PlayerSession target,
        List<PlayerSession> peers,
        SnookerTable table,
        DateTime now,
        ClubConfiguration config,
        TimedBillingRule rule,
        EndReason reason = EndReason.EndAllOnTable)
    {
        // A non-payer target is handled first, whatever the reason, so EndInPlace never restarts
        // peers when the target doesn't pay.
        bool isPayer = target.IsTimedBillPayer;
        bool hasPeers = peers.Count > 0;

        decimal rate = table.IsSpecial
            ? config.SpecialTablePerMinuteRate
            : config.PerMinuteRate;

        var targetRoundStart = target.TimedSessionStartTime ?? target.StartTime;
        var pausedDur = target.PausedDuration +
            (target.PauseStartTime.HasValue ? now - target.PauseStartTime.Value : TimeSpan.Zero);
        var elapsed = (now - targetRoundStart) - pausedDur;
        if (elapsed < TimeSpan.Zero) elapsed = TimeSpan.Zero;
        decimal payerCost = (decimal)elapsed.TotalMinutes * rate;

        var snapshotBefore = CaptureSnapshot(target);
        var peerSnapshots = new List<(PlayerSession peer, Snapshot snap)>();
        foreach (var p in peers)
            peerSnapshots.Add((p, CaptureSnapshot(p)));

        if (!isPayer)
        {
            // Target is a non-payer. No cost added; their round is
            // closed with cost=0 (with non-payer attribution in the
            // history zero-cost record via IsTimedBillPayer=false).
            return new EndRoundForPlayerResult
            {
                RuleApplied = rule,
                PlayerBillDelta = 0m,
                EndTime = now,
                RequiresPeerDecision = false,
                ConfirmationMessage = $"{target.PlayerName} is a non-payer under OnePlayerPays.\n" +
                                      $"No cost will be added to their bill. " +
                                      $"Time played ({elapsed.TotalMinutes:N0} min) logged for history.",
                Commit = () =>
                {
                    // Only the target's round closes on this path; peers keep playing, but their
                    // snapshots are still restored on rollback.
                    CloseRoundForTarget(target, table, now, config, forceZeroCost: true);
                },
                Rollback = () =>
                {
                    RestoreSnapshot(target, snapshotBefore);
                    foreach (var (peer, snap) in peerSnapshots)
                        RestoreSnapshot(peer, snap);
                }
            };
        }

        // Target is the payer (or the only player)
        if (reason == EndReason.EndInPlace && hasPeers)
        {
            // EndInPlace leaves the choice to the caller: Commit closes
            // every round and restarts the peers, AlternativeCommit only
            // closes the target's round at zero cost.
            int oldCount = 1 + peers.Count;
            return new EndRoundForPlayerResult
            {
                RuleApplied = rule,
                PlayerBillDelta = payerCost,
                EndTime = now,
                RequiresPeerDecision = false,
                ConfirmationMessage =
                    $"Add Rs {payerCost:N2} to {target.PlayerName}'s bill (full-time payer)?\n" +
                    $"Remaining {peers.Count} player(s) will continue in a new round at {peers.Count}-player rate.",
                Commit = () =>
                {
                    // Order matters: the target closes first, then peers are closed at the old
                    // shared count, then restarted at the reduced count.
                    CloseRoundForTarget(target, table, now, config);
                    foreach (var p in peers)
                        CloseRoundForPeer(p, table, now, config, oldPlayerCount: oldCount);
                    StartNewRoundForPeers(peers, now, newPlayerCount: peers.Count);
                },
                AlternativeCommit = () =>
                {
                    // Closes only the target at zero cost and leaves peers running untouched, so
                    // the Rs preview in PlayerBillDelta does not apply on this branch.
                    CloseRoundForTarget(target, table, now, config, forceZeroCost: true);
                },
                Rollback = () =>
                {
                    RestoreSnapshot(target, snapshotBefore);
                    foreach (var (peer, snap) in peerSnapshots)
                        RestoreSnapshot(peer, snap);
                }
            };
        }

        return new EndRoundForPlayerResult
        {
            RuleApplied = rule,
            PlayerBillDelta = payerCost,
            EndTime = now,
            RequiresPeerDecision = hasPeers,
            ConfirmationMessage = hasPeers
                ? reason == EndReason.Move
                    ? $"Add Rs {payerCost:N2} to {target.PlayerName}'s bill (full-time payer)?\n" +
                      $"Remaining {peers.Count} player(s) will need a decision once {target.PlayerName} moves."
                    : $"Add Rs {payerCost:N2} to {target.PlayerName}'s bill (full-time payer)?\n" +
                      $"Remaining {peers.Count} player(s) will need a decision (continue free or end their sessions)."
                : $"Add Rs {payerCost:N2} to {target.PlayerName}'s bill (full-time payer)?",
            Commit = () => CloseRoundForTarget(target, table, now, config),
            Rollback = () =>
            {
                RestoreSnapshot(target, snapshotBefore);
                foreach (var (peer, snap) in peerSnapshots)
                    RestoreSnapshot(peer, snap);
            }
        };
    }

    /// <summary>
    /// Snapshots the fields that closing a round touches. Used for
    /// commit/rollback when closing multiple players — if any close
    /// fails mid-way (e.g. ArgumentOutOfRangeException), the caller
    /// can restore all players to the pre-close state.
    /// </summary>
    private static Snapshot CaptureSnapshot(PlayerSession s)
    {
        // The segment list is copied so later Adds on the live list don't leak into the snapshot;
        // the segment objects themselves are shared, not cloned.
        return new Snapshot(
            Segments: new List<BillingSegment>(s.BillingSegments),
            TimedSessionStart: s.TimedSessionStartTime,
            PausedDuration: s.PausedDuration,
            PauseStartTime: s.PauseStartTime,
            PlayerCount: s.TimedPlayerCount,
            IsPayer: s.IsTimedBillPayer,
            FramesLost6Red: s.FramesLost6Red,
            FramesLost10Red: s.FramesLost10Red,
            FramesLost15Red: s.FramesLost15Red,
            BilliardGamesPlayed: s.BilliardGamesPlayed);
    }

    private static void RestoreSnapshot(PlayerSession s, Snapshot snap)
    {
        // Clear and refill in place instead of assigning the list, so any holder of the same list
        // reference sees the restored segments.
        s.BillingSegments.Clear();
        s.BillingSegments.AddRange(snap.Segments);
        s.TimedSessionStartTime = snap.TimedSessionStart;
        s.PausedDuration = snap.PausedDuration;
        s.PauseStartTime = snap.PauseStartTime;
        s.TimedPlayerCount = snap.PlayerCount;
        s.IsTimedBillPayer = snap.IsPayer;
        s.FramesLost6Red = snap.FramesLost6Red;
        s.FramesLost10Red = snap.FramesLost10Red;
        s.FramesLost15Red = snap.FramesLost15Red;
        s.BilliardGamesPlayed = snap.BilliardGamesPlayed;
    }

    /// <summary>
    /// Closes a single player's current round into a finalized
    /// BillingSegment and resets the player to idle (no current
    /// round). Written for Commit closures — assumes the caller
    /// has validated the inputs.
    /// </summary>
    private static void CloseRoundForTarget(
        PlayerSession session,
        SnookerTable table,
        DateTime now,
        ClubConfiguration config,
        bool forceZeroCost = false)
    {
        // Create segment capturing the round
        var segment = SegmentFactory.CreateSegmentFromSession(
            session, table, now, config, includePendingPause: true);

        // For forceZeroCost (non-payer under OnePlayerPays), zero out
        // the cost delta on the segment. The segment still records the
        // time for history / audit; cost fields read as 0.
        if (forceZeroCost)
        {
            // The segment flag and the rate population both need the non-payer flag; setting only
            // one would leave stale cost fields on the segment.
            segment.IsTimedBillPayer = false;
            // Re-populate rates with the zeroed payer flag
            segment.PopulateRates(config, table.IsSpecial,
                session.BilliardGameType, session.TimedPlayerCount,
                isTimedBillPayer: false,
                timedBillingRule: session.SessionBillingRuleOverride ?? config.TimedBillingRule);
        }

        // The segment is appended before the round fields are cleared because the factory reads
        // them when building it.
        session.BillingSegments.Add(segment);

        // Close the session's round
        session.TimedSessionStartTime = null;
        session.PausedDuration = TimeSpan.Zero;
        session.PauseStartTime = null;

        // Reset per-round activity counters
        session.FramesLost6Red = 0;
        session.FramesLost10Red = 0;
        session.FramesLost15Red = 0;
        // Counters are per round; leaving them set would bill the next round for frames already
        // recorded in this segment.
        session.BilliardGamesPlayed = 0;
    }

    /// <summary>
    /// Closes a peer's round. Identical mechanics to target's close,
    /// but the oldPlayerCount parameter preserves historical accuracy
    /// — the segment's rates must reflect the round it belonged to,
    /// not the new sharing config.
    /// </summary>
    private static void CloseRoundForPeer(
        PlayerSession peer,
        SnookerTable table,
        DateTime now,
        ClubConfiguration config,
        int oldPlayerCount)
    {
        // Rates are populated from TimedPlayerCount inside the segment factory, so the old count
        // must be in place before closing; StartNewRoundForPeers then overwrites it with the
        // reduced count.
        peer.TimedPlayerCount = oldPlayerCount;
        CloseRoundForTarget(peer, table, now, config);
    }

    /// <summary>
    /// Starts fresh TimedSessionStart rounds on peers with an updated
    /// TimedPlayerCount. Used by SplitBill and by OnePlayerPays on
    /// End-in-Place. The new round resets the peer's IsTimedBillPayer
    /// and TimedBillPayerName.
    /// </summary>
    private static void StartNewRoundForPeers(
        List<PlayerSession> peers,
        DateTime now,
        int newPlayerCount)
    {
        foreach (var p in peers)
        {
            // All peers share one start instant, so their next segments line up.
            p.TimedSessionStartTime = now;
            p.TimedPlayerCount = newPlayerCount;
            p.PauseStartTime = null;
            p.PausedDuration = TimeSpan.Zero;
            // Explicit continuity reset (post-#76): the peer's
            // payer-state restarts for the new round. If solo previously,
            // they're the payer for the new round. Operator can switch
            // at end time via the "Remaining player continue free?"
            // prompt if they want a non-payer continuation.
            p.IsTimedBillPayer = true;
            p.TimedBillPayerName = null;
        }
    }

    /// <summary>
    /// Commits zero-cost round closes for all peers. Used when the
    /// operator answers "No" to the "Remaining player continue free?"
    /// prompt — peers' held time is accounted for in the target's bill
    /// (which uses split-rate), and the peers' own segments record
    /// zero cost (still with time held for history).
    /// </summary>
    public void EndPeerRoundsAsZeroCost(
        List<PlayerSession> peers,
        SnookerTable table,
        DateTime now,
        ClubConfiguration config)
    {
        foreach (var p in peers)
        {
            // Each peer is closed at its current TimedPlayerCount, with cost forced to zero; an
            // empty list does nothing.
            CloseRoundForTarget(p, table, now, config, forceZeroCost: true);
        }
    }
}
