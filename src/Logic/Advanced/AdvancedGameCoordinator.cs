using System;
using System.Collections.Generic;
using System.Linq;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Advanced
{
    /// <summary>
    /// Orchestration service for Advanced Mode same-table game starts.
    /// Stateless. Owns the member resolution, timed-move preparation, commit and
    /// rollback logic needed to start a game, so the calling dialog stays a thin
    /// UI layer.
    ///
    ///   - The service owns persistence (session and table writes run through
    ///     IAppServices.Sessions + Tables inside one transaction).
    ///   - Modal prompts (the timed-round-end decision) route through
    ///     <see cref="IAdvancedFlowPrompts"/> so the same service can be driven by
    ///     the UI or by an injected headless prompt driver.
    ///   - If a member has both an active and a held session, the active one wins.
    ///   - The same member cannot occupy both Player 1 and Player 2.
    ///   - Active or held sources on a non-Snooker table block the start.
    ///   - Two timed-active players on the same source table under OnePlayerPays
    ///     get a single prompt; a NonPayer answer ends the other side's round at
    ///     zero cost. Both players share the new AdvancedGameId.
    /// </summary>
    public static class AdvancedGameCoordinator
    {
        /// <summary>
        /// Timed-prep result. Wraps the rollback delegate so partial commits can
        /// be reversed if a later step in the same start fails.
        /// </summary>
        private readonly struct TimedPrepResult
        {
            private TimedPrepResult(bool blocked, string? blockReason, Action? rollback)
            {
                IsBlocked = blocked;
                BlockReason = blockReason;
                Rollback = rollback;
            }

            public bool IsBlocked { get; }
            public string? BlockReason { get; }
            public Action? Rollback { get; }

            public static TimedPrepResult Ok(Action? rollback) =>
                new TimedPrepResult(false, null, rollback);

            public static TimedPrepResult BlockedReason(string reason) =>
                new TimedPrepResult(true, reason, null);
        }

        // =========================================================
        // Per-player slot resolution
        // =========================================================

        /// <summary>
        /// Resolves the <see cref="AdvancedPlayerSlot"/> for one member.
        /// Order of precedence:
        ///   1. Active session for this member (timed-active when a timed session runs).
        ///   2. Held session for this member.
        ///   3. NewPlayer — neither active nor held → caller will INSERT.
        /// Blocked if the member's active session points at an unknown table.
        /// </summary>
        public static AdvancedPlayerSlot ResolveSlot(Member member, IDatabaseService db)
        {
            if (member == null) throw new ArgumentNullException(nameof(member));
            if (db == null) throw new ArgumentNullException(nameof(db));

            var sessionRepo = new SessionRepository(db.GetConnection);
            var tableRepo = new TableRepository(db.GetConnection, sessionRepo);

            // A member with a blank name skips the active lookup and can only resolve to Held or
            // NewPlayer.
            if (!string.IsNullOrWhiteSpace(member.Name) && sessionRepo.IsPlayerActive(member.Name))
            {
                var active = sessionRepo.GetActiveByPlayerName(member.Name);
                // IsPlayerActive and the lookup are separate queries; when the second finds
                // nothing, or a session of another member with the same name, resolution falls
                // through to the held check.
                if (active != null && active.MemberId == member.Id)
                {
                    var table = tableRepo.GetById(active.TableId);
                    if (table == null)
                    {
                        return AdvancedPlayerSlot.Blocked(member,
                            $"'{member.Name}' is on an unknown table. Refresh and try again.");
                    }
                    // A session with a running timed round becomes TimedActive, so its round is
                    // settled before the move.
                    if (!active.IsTimedSessionActive)
                        return AdvancedPlayerSlot.Active(member, active, table);
                    else
                        return AdvancedPlayerSlot.TimedActive(member, active, table);
                }
            }

            var held = sessionRepo.GetHeld();
            // Held sessions are matched by name, ignoring case; the first match wins if several
            // share it.
            var heldMatch = held.FirstOrDefault(s =>
                s.PlayerName != null && s.PlayerName.Equals(member.Name, StringComparison.OrdinalIgnoreCase)
                && s.MemberId == member.Id);
            if (heldMatch != null)
            {
                var heldTable = tableRepo.GetById(heldMatch.TableId);
                // The held table may be null here; unlike the active path this does not block, and
                // the later checks skip a null source table.
                return AdvancedPlayerSlot.Held(member, heldMatch, heldTable);
            }

            return AdvancedPlayerSlot.NewPlayer(member);
        }

        // =========================================================
        // Main orchestration entry
        // =========================================================

        /// <summary>
        /// Runs one Advanced Mode same-table game start end-to-end. Resolves both
        /// member slots, plans any timed-move prep, commits the session writes +
        /// table transitions in a single transaction, and rolls back the
        /// timed-prep in-memory mutations if the commit throws.
        ///
        /// HARD BLOCKS, in order of evaluation:
        ///   1. Target table is not Snooker → block.
        ///   2. Same member on both sides → block.
        ///   3. Either slot resolves to Blocked → block.
        ///   4. Either slot is an active or held session on a non-Snooker table → block.
        ///
        /// SOFT BLOCKS (operator prompts):
        ///   - Source timed-active for one or both slots → timed-round-end decision.
        ///   - Both slots timed-active on the same source table under OnePlayerPays
        ///     → one prompt; NonPayer = zero cost.
        ///
        /// Every DB write for the two slots, the AdvancedGameId, the AdvancedGameType,
        /// and the table transitions ride a single transaction.
        /// </summary>
        public static AdvancedStartOutcome Start(
            Member player1,
            Member player2,
            SnookerTable targetTable,
            SnookerFrameGameType frameType,
            int totalFrames,
            IAppServices services,
            IAdvancedFlowPrompts? prompts = null)
        {
            // ----- arg + gate validation -----
            prompts ??= new AutoBillAdvancedFlowPrompts();

            if (player1 == null) throw new ArgumentNullException(nameof(player1));
            if (player2 == null) throw new ArgumentNullException(nameof(player2));
            if (targetTable == null) throw new ArgumentNullException(nameof(targetTable));
            if (services == null) throw new ArgumentNullException(nameof(services));

            if (targetTable.GameCategory != TableGameCategory.Snooker)
                return AdvancedStartOutcome.Blocked(
                    "Advanced mode is only available for Snooker tables.");

            // Compares member ids, so two members who share a name are still allowed.
            if (player1.Id == player2.Id)
                return AdvancedStartOutcome.Blocked(
                    "Player 1 and Player 2 must be different members.");

            // ----- resolve both slots -----
            var db = services.Database;
            var slot1 = ResolveSlot(player1, db);
            var slot2 = ResolveSlot(player2, db);

            if (slot1.Kind == AdvancedSlotKind.Blocked)
                return AdvancedStartOutcome.Blocked(slot1.BlockReason!);
            if (slot2.Kind == AdvancedSlotKind.Blocked)
                return AdvancedStartOutcome.Blocked(slot2.BlockReason!);

            // ----- billiards-fence: reject any active/held source on a non-Snooker table -----
            foreach (var slot in new[] { slot1, slot2 })
            {
                if (slot.Kind == AdvancedSlotKind.ActiveSource ||
                    slot.Kind == AdvancedSlotKind.HeldSource)
                {
                    // A null source table passes this check, so a held session whose table is gone
                    // is not blocked.
                    if (slot.SourceTable != null && slot.SourceTable.GameCategory != TableGameCategory.Snooker)
                    {
                        return AdvancedStartOutcome.Blocked(
                            $"'{slot.Member.Name}' is currently on a Billiards table. " +
                            "Advanced games are Snooker-only — finish that session first.");
                    }
                }
            }

            // ----- prepare timed-move plans for each slot -----
            // Peer sessions changed by the plans are collected for the commit step.
            var preparedPeerWrites = new List<PlayerSession>();
            // The ids of both slot sessions are kept so neither slot's plan treats the other
            // slot's session as its peer.
            var siblingSlotSessionIds = new HashSet<Guid>();
            if (slot1.ExistingSession != null) siblingSlotSessionIds.Add(slot1.ExistingSession.SessionId);
            if (slot2.ExistingSession != null) siblingSlotSessionIds.Add(slot2.ExistingSession.SessionId);

            TimedPrepResult prep1;
            TimedPrepResult prep2;

            // Special-case: both slots timed-active on the same source table under
            // OnePlayerPays. The operator gets ONE prompt for the payer side.
            if (TryPlanDualSameSourceOpp(slot1, slot2, targetTable, services, prompts, out var dualSameSourcePrep))
            {
                if (dualSameSourcePrep.IsBlocked)
                    return AdvancedStartOutcome.Blocked(dualSameSourcePrep.BlockReason!);
                prep1 = dualSameSourcePrep;
                // The dual plan already covers slot 2, so its own prep is empty and rolling it
                // back does nothing.
                prep2 = TimedPrepResult.Ok(null);
            }
            else
            {
                prep1 = PrepareTimedIfNeeded(slot1, targetTable, services, prompts, preparedPeerWrites, siblingSlotSessionIds);
                if (prep1.IsBlocked)
                    return AdvancedStartOutcome.Blocked(prep1.BlockReason!);

                prep2 = PrepareTimedIfNeeded(slot2, targetTable, services, prompts, preparedPeerWrites, siblingSlotSessionIds);
                if (prep2.IsBlocked)
                {
                    // Slot 1's in-memory changes have already run, so they are undone before
                    // reporting slot 2's block.
                    prep1.Rollback?.Invoke();
                    return AdvancedStartOutcome.Blocked(prep2.BlockReason!);
                }
            }

            // Sibling slots are committed by the commit step below — drop them from
            // the peer list so CommitBoth's peerWrites loop does not double-update.
            preparedPeerWrites.RemoveAll(p => siblingSlotSessionIds.Contains(p.SessionId));

            // ----- build the new Advanced session shape per slot -----
            var advancedGameId = Guid.NewGuid();

            // Both sessions share one AdvancedGameId, which links the two players to the same
            // game.
            var newSession1 = BuildAdvancedSession(slot1, targetTable, advancedGameId, frameType, totalFrames);
            var newSession2 = BuildAdvancedSession(slot2, targetTable, advancedGameId, frameType, totalFrames);

            // ----- commit -----
            try
            {
                CommitBoth(slot1, newSession1, slot2, newSession2, targetTable, services, preparedPeerWrites);
            }
            catch
            {
                // Undo runs in reverse order of preparation, slot 2 first, so slot 1's state is
                // restored on top of anything slot 2 changed.
                prep2.Rollback?.Invoke();
                prep1.Rollback?.Invoke();
                throw;
            }

            return AdvancedStartOutcome.Ok(advancedGameId);
        }

        /// <summary>
        /// Special-case start path when both slots are timed-active on the same
        /// source table and the effective billing rule is OnePlayerPays. Prompts
        /// the operator ONCE via <see cref="IAdvancedFlowPrompts.PromptTimedRoundEnd"/>
        /// for the payer side; on a NonPayer answer the other side's round is ended
        /// at zero cost.
        /// Returns true when this path applies (so the outer Start() skips its own
        /// per-slot prep).
        /// </summary>
        private static bool TryPlanDualSameSourceOpp(
            AdvancedPlayerSlot slot1,
            AdvancedPlayerSlot slot2,
            SnookerTable targetTable,
            IAppServices services,
            IAdvancedFlowPrompts prompts,
            out TimedPrepResult dualPrep)
        {
            dualPrep = TimedPrepResult.Ok(null);
            if (slot1.Kind != AdvancedSlotKind.TimedActiveSource) return false;
            if (slot2.Kind != AdvancedSlotKind.TimedActiveSource) return false;
            // Both sides must share one source table; otherwise each slot is prepared on its own
            // below.
            if (slot1.SourceTable.Id != slot2.SourceTable.Id) return false;

            // The effective billing rule must be OnePlayerPays.
            var config = services.Configuration.GetClubConfiguration();
            // The override on slot 1's session decides the rule for both sides; slot 2's override
            // is not consulted.
            if ((slot1.ExistingSession.SessionBillingRuleOverride ?? config.TimedBillingRule)
                != TimedBillingRule.OnePlayerPays) return false;

            // Payer = slot 2 only when it alone is the bill payer; otherwise slot 1.
            AdvancedPlayerSlot payerSlot, nonPayerSlot;
            // Ties (both or neither flagged as payer) fall to slot 1, so the choice is always
            // deterministic.
            if (slot2.ExistingSession.IsTimedBillPayer && !slot1.ExistingSession.IsTimedBillPayer)
            {
                payerSlot = slot2;
                nonPayerSlot = slot1;
            }
            else
            {
                payerSlot = slot1;
                nonPayerSlot = slot2;
            }

            var transition = services.CreateSessionTransitionService();
            var plan = transition.Plan(
                payerSlot.ExistingSession!,
                payerSlot.SourceTable!,
                targetTable,
                TableBillingMode.Advanced,
                DateTime.Now,
                config,
                activePeerOnTarget: null,
                activeTimedPeersOnSource: new List<PlayerSession> { nonPayerSlot.ExistingSession! });

            if (plan.IsBlocked)
            {
                dualPrep = TimedPrepResult.BlockedReason(plan.BlockReason ?? "Move blocked.");
                return true;
            }

            TimedRoundDecision decision;
            // Informational or no-confirmation plans never prompt; they are billed as payer.
            if (plan.TimedPlan.IsInformationalOnly || plan.TimedPlan.SkipConfirmationPrompt)
                decision = TimedRoundDecision.BillAsPayer;
            else
                decision = prompts.PromptTimedRoundEnd(payerSlot.Member.Name, plan.TimedPlan);

            if (decision == TimedRoundDecision.Cancel)
            {
                plan.Rollback();
                dualPrep = TimedPrepResult.BlockedReason(
                    $"Operator cancelled the Advanced start for '{payerSlot.Member.Name}'.");
                return true;
            }

            // Only when the plan also needs the alternative prompt does a NonPayer answer take
            // this path; a NonPayer answer without it falls through to the normal Commit below.
            if (decision == TimedRoundDecision.NonPayer && plan.TimedPlan.RequiresAlternativePrompt)
            {
                // Non-payer alternative path: run the alternative commit, end the
                // non-payer's round at zero cost, and snapshot its state so the
                // rollback can restore it.
                var nonPayerSession = nonPayerSlot.ExistingSession!;
                var nonPayerSourceTable = nonPayerSlot.SourceTable!;

                // Segments added after this count are the ones the zero-cost end appends, so the
                // rollback trims back to this count rather than clearing the list.
                int nonPayerSegCountBefore = nonPayerSession.BillingSegments.Count;
                // Only these fields are restored on rollback; they are the ones the zero-cost
                // round end can change on the non-payer session.
                var nonPayerSnap = (
                    nonPayerSession.TimedSessionStartTime,
                    nonPayerSession.PausedDuration,
                    nonPayerSession.PauseStartTime,
                    nonPayerSession.FramesLost6Red,
                    nonPayerSession.FramesLost10Red,
                    nonPayerSession.FramesLost15Red,
                    nonPayerSession.BilliardGamesPlayed);

                plan.AlternativeCommit!();
                services.CreateTimedRoundEndService().EndPeerRoundsAsZeroCost(
                    new List<PlayerSession> { nonPayerSession },
                    nonPayerSourceTable,
                    DateTime.Now,
                    config);

                // Captured into a local so the rollback closure calls this plan's own undo after
                // restoring the non-payer fields.
                var planRollback = plan.Rollback;
                dualPrep = TimedPrepResult.Ok(() =>
                {
                    // Removes from the end only, so segments that existed before the prep are kept
                    // in their original order.
                    while (nonPayerSession.BillingSegments.Count > nonPayerSegCountBefore)
                        nonPayerSession.BillingSegments.RemoveAt(nonPayerSession.BillingSegments.Count - 1);
                    nonPayerSession.TimedSessionStartTime = nonPayerSnap.TimedSessionStartTime;
                    nonPayerSession.PausedDuration = nonPayerSnap.PausedDuration;
                    nonPayerSession.PauseStartTime = nonPayerSnap.PauseStartTime;
                    nonPayerSession.FramesLost6Red = nonPayerSnap.FramesLost6Red;
                    nonPayerSession.FramesLost10Red = nonPayerSnap.FramesLost10Red;
                    nonPayerSession.FramesLost15Red = nonPayerSnap.FramesLost15Red;
                    nonPayerSession.BilliardGamesPlayed = nonPayerSnap.BilliardGamesPlayed;
                    // The plan's rollback runs last, after the non-payer fields are restored.
                    planRollback?.Invoke();
                });
                return true;
            }

            // Any other decision commits the plan normally.
            plan.Commit();
            dualPrep = TimedPrepResult.Ok(plan.Rollback);
            return true;
        }

        /// <summary>
        /// Per-slot timed-move prep. Calls SessionTransitionService.Plan(...) so the
        /// same rules as other moves apply. Returns:
        ///   - IsBlocked when the operator cancels OR the plan blocks outright.
        ///   - Otherwise Ok with the plan's rollback; the in-memory commit has run and
        ///     the DB writes are deferred to CommitBoth so they ride one transaction.
        ///
        /// Peer sessions the plan changed are added to <paramref name="peerWrites"/>
        /// so the commit phase persists them in the same transaction.
        ///
        /// The affected-sessions list passed to Plan(...) excludes this slot's own
        /// session and any sibling slot session.
        /// </summary>
        private static TimedPrepResult PrepareTimedIfNeeded(
            AdvancedPlayerSlot slot,
            SnookerTable targetTable,
            IAppServices services,
            IAdvancedFlowPrompts prompts,
            List<PlayerSession> peerWrites,
            HashSet<Guid> siblingSlotSessionIds)
        {
            // Only timed-active slots need a timed plan; every other kind returns an empty
            // rollback.
            if (slot.Kind != AdvancedSlotKind.TimedActiveSource)
                return TimedPrepResult.Ok(null);

            var session = slot.ExistingSession!;
            var source = slot.SourceTable!;

            // Affected sessions: timed-active sessions on the source table other than
            // our own session and any sibling slot session.
            var liveOnSource = services.Sessions.GetActiveByTableId(source.Id);
            // Only sessions still running a timed round count as affected; inactive ones on the
            // same table are left alone.
            var affected = liveOnSource
                .Where(s => s.SessionId != session.SessionId
                            && !siblingSlotSessionIds.Contains(s.SessionId)
                            && s.IsTimedSessionActive)
                .ToList();

            var config = services.Configuration.GetClubConfiguration();
            var transition = services.CreateSessionTransitionService();
            var plan = transition.Plan(
                session,
                source,
                targetTable,
                TableBillingMode.Advanced,
                DateTime.Now,
                config,
                activePeerOnTarget: null,
                activeTimedPeersOnSource: affected);

            if (plan.IsBlocked)
                return TimedPrepResult.BlockedReason(plan.BlockReason ?? "Move blocked.");

            TimedRoundDecision decision;
            if (plan.TimedPlan.IsInformationalOnly || plan.TimedPlan.SkipConfirmationPrompt)
                decision = TimedRoundDecision.BillAsPayer;
            else
                decision = prompts.PromptTimedRoundEnd(slot.Member.Name, plan.TimedPlan);

            if (decision == TimedRoundDecision.Cancel)
            {
                plan.Rollback();
                return TimedPrepResult.BlockedReason(
                    $"Operator cancelled the Advanced start for '{slot.Member.Name}'.");
            }

            // Both Commit and AlternativeCommit mutate in memory only; the DB writes
            // happen inside CommitBoth.
            if (decision == TimedRoundDecision.NonPayer && plan.TimedPlan.RequiresAlternativePrompt)
                plan.AlternativeCommit!();
            else
                plan.Commit();

            // Persist every affected peer session other than our own in CommitBoth.
            foreach (var s in plan.AffectedSessions.Where(s => s.SessionId != session.SessionId))
            {
                peerWrites.Add(s);
            }

            return TimedPrepResult.Ok(plan.Rollback);
        }

        // =========================================================
        // Per-slot new-session shape
        // =========================================================

        /// <summary>
        /// Builds the BillingMode=Advanced PlayerSession for one slot. For the
        /// INSERT case (NewPlayer), the session is brand new. For the three existing
        /// cases (Active / Held / TimedActive sources), the existing session is moved
        /// to the target table, switched to Advanced billing, its timed-session and
        /// frame counters are cleared, and the new AdvancedGameId/Type is set.
        ///
        /// Before the counters are cleared, any recorded lost frames or billiard
        /// games of a non-held session are kept as a BillingSegment.
        /// </summary>
        private static PlayerSession BuildAdvancedSession(
            AdvancedPlayerSlot slot,
            SnookerTable target,
            Guid advancedGameId,
            SnookerFrameGameType frameType,
            int totalFrames)
        {
            switch (slot.Kind)
            {
                case AdvancedSlotKind.NewPlayer:
                    return new PlayerSession
                    {
                        MemberId = slot.Member.Id,
                        PlayerName = slot.Member.Name,
                        TableId = target.Id,
                        TableName = target.Name,
                        BillingMode = TableBillingMode.Advanced,
                        AdvancedGameId = advancedGameId,
                        AdvancedGameType = frameType,
                        AdvancedGameTotalFrames = totalFrames,
                        Status = "Active"
                    };

                case AdvancedSlotKind.ActiveSource:
                case AdvancedSlotKind.HeldSource:
                case AdvancedSlotKind.TimedActiveSource:
                {
                    var s = slot.ExistingSession!;
                    // The snapshot must run before the counters below are cleared, or the
                    // prior-mode frames would be lost from the bill.
                    SegmentSnapshotIfNeeded(s, slot.SourceTable!, target);

                    s.TableId = target.Id;
                    s.TableName = target.Name;
                    s.BillingMode = TableBillingMode.Advanced;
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
                    s.AdvancedGameId = advancedGameId;
                    s.AdvancedGameType = frameType;
                    s.AdvancedGameTotalFrames = totalFrames;
                    s.Status = "Active";
                    return s;
                }

                default:
                    throw new InvalidOperationException(
                        $"BuildAdvancedSession: unhandled slot kind {slot.Kind}");
            }
        }

        /// <summary>
        /// Snapshot the source session's lost frame / billiard game counters as a
        /// completed BillingSegment before resetting them — so the Final Bill still
        /// itemizes the prior mode separately from the upcoming Advanced frames.
        /// Held sessions get no snapshot.
        /// </summary>
        private static void SegmentSnapshotIfNeeded(PlayerSession s, SnookerTable source, SnookerTable target)
        {
            // Held sessions never get a segment, even when their counters are non-zero.
            if (s.Status == "Held") return;
            // Example: 2 six-red frames and 1 billiard game lost gives 3, so a segment is written;
            // a total of 0 writes none.
            int totalCounted = s.FramesLost6Red + s.FramesLost10Red + s.FramesLost15Red + s.BilliardGamesPlayed;
            if (totalCounted <= 0) return;
            s.BillingSegments.Add(new BillingSegment
            {
                BillingMode = s.BillingMode,
                GameCategory = source.GameCategory,
                FrameType = s.FrameType,
                BilliardGameType = s.BilliardGameType,
                StartTime = s.StartTime,
                EndTime = DateTime.Now,
                FramesLost6Red = s.FramesLost6Red,
                FramesLost10Red = s.FramesLost10Red,
                FramesLost15Red = s.FramesLost15Red,
                BilliardGamesPlayed = s.BilliardGamesPlayed
            });
        }

        // =========================================================
        // Commit phase — one transaction, both slots, all peers
        // =========================================================

        /// <summary>
        /// Single transaction that:
        ///   1. Persists both session rows via Sessions.Insert / Sessions.Update.
        ///   2. Persists any peer sessions whose state changed during timed prep.
        ///   3. Writes the target table to InUse.
        ///   4. Sets each vacated source table to Available when no other active
        ///      session remains on it.
        ///
        /// On any throw the transaction is rolled back and the target table's
        /// in-memory status is restored. The caller reverses timed-prep mutations.
        /// </summary>
        private static void CommitBoth(
            AdvancedPlayerSlot slot1,
            PlayerSession s1,
            AdvancedPlayerSlot slot2,
            PlayerSession s2,
            SnookerTable target,
            IAppServices services,
            List<PlayerSession>? peerWrites = null)
        {
            using var conn = services.Database.GetConnection();
            conn.Open();
            using var tx = conn.BeginTransaction();

            // Saved before the status changes so a failed commit can put the in-memory table back
            // as it was.
            var origTableStatus = target.Status;
            var sourceTablesToCheck = new HashSet<int>();

            try
            {
                // 1(a). Insert/Update both session rows.
                WriteSlot(slot1, s1, services, tx, sourceTablesToCheck);
                WriteSlot(slot2, s2, services, tx, sourceTablesToCheck);

                // 1(b). Persist any peer sessions changed during timed prep.
                if (peerWrites != null)
                {
                    foreach (var peer in peerWrites)
                        services.Sessions.Update(peer, tx);
                }

                // 2. Target table → InUse.
                target.Status = SnookerTableStatus.InUse;
                services.Tables.Update(target, tx);

                // 3. Set each vacated source table to Available when no other active
                // session is left on it. Done in the same tx.
                foreach (var srcId in sourceTablesToCheck)
                {
                    // A source that is also the target stays InUse and is never released.
                    if (srcId == target.Id) continue;
                    // This read is not passed the transaction, so the two slot sessions are
                    // excluded by id in case it still sees their old table.
                    var stillActive = services.Sessions
                        .GetActiveByTableId(srcId)
                        .Any(s => s.SessionId != s1.SessionId && s.SessionId != s2.SessionId);
                    if (!stillActive)
                    {
                        var srcTable = services.Tables.GetById(srcId);
                        if (srcTable != null)
                        {
                            srcTable.Status = SnookerTableStatus.Available;
                            srcTable.StartTime = null;
                            services.Tables.Update(srcTable, tx);
                        }
                    }
                }

                tx.Commit();
            }
            catch
            {
                // Rollback may throw when the transaction is already finished; that is swallowed
                // so the original exception is rethrown.
                try { tx.Rollback(); } catch { /* tx already rolled back or disposed */ }
                target.Status = origTableStatus;
                throw;
            }
        }

        private static void WriteSlot(
            AdvancedPlayerSlot slot,
            PlayerSession session,
            IAppServices services,
            System.Data.IDbTransaction tx,
            HashSet<int> sourceTablesToCheck)
        {
            switch (slot.Kind)
            {
                case AdvancedSlotKind.NewPlayer:
                    services.Sessions.Insert(session, tx);
                    break;

                case AdvancedSlotKind.ActiveSource:
                case AdvancedSlotKind.HeldSource:
                case AdvancedSlotKind.TimedActiveSource:
                    services.Sessions.Update(session, tx);
                    // A held slot with a missing table adds no source table, so no table is freed
                    // for it.
                    if (slot.SourceTable != null)
                        sourceTablesToCheck.Add(slot.SourceTable.Id);
                    break;

                default:
                    throw new InvalidOperationException(
                        $"WriteSlot: cannot commit slot kind {slot.Kind}");
            }
        }
    }

    /// <summary>
    /// Implementation of <see cref="IAdvancedFlowPrompts"/> that ALWAYS answers
    /// BillAsPayer. Used when no prompt driver is supplied, so the service can run
    /// without a Form.
    /// </summary>
    public sealed class AutoBillAdvancedFlowPrompts : IAdvancedFlowPrompts
    {
        public TimedRoundDecision PromptTimedRoundEnd(string playerName, TimedMovePlan plan)
        {
            // Callers that need a NonPayer decision must inject a different prompt driver.
            return TimedRoundDecision.BillAsPayer;
        }
    }
}
