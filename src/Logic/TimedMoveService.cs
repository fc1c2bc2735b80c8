using System;
using System.Collections.Generic;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Decides what a Move Player action should bill (and to whom) when the player being
    /// moved is on a timed session, based on the club's TimedBillingRule.
    ///
    /// The service computes a plan with commit and rollback callbacks the caller can run.
    /// The caller is responsible for:
    ///   1. Showing the confirmation dialog using plan.TargetMessage.
    ///   2. If plan.RequiresAlternativePrompt (One-Player-Pays only), showing the second
    ///      "continue vs cancel" dialog and calling either plan.Commit or
    ///      plan.AlternativeCommit.
    ///
    /// The service exists so the rule-by-rule math lives in one place and the Move flow
    /// stays readable.
    /// </summary>
    public class TimedMoveService
    {
        /// <summary>
        /// Every plan gets its charge, message, Commit and Rollback from this service; no plan
        /// changes a bill by any other means.
        /// </summary>
        private readonly TimedRoundEndService _endService;

        public TimedMoveService(TimedRoundEndService endService)
        {
            _endService = endService;
        }

        /// <summary>
        /// Plan the Move action.
        ///
        /// Inputs:
        ///   target  — the session being moved. Has been confirmed by the caller as
        ///             IsTimedRound == true; this method does NOT repeat that check.
        ///   peers   — OTHER sessions on the same table as target.
        ///             Empty when target was already the only player on the table.
        ///   oldTable — target's source table, passed to PrepareEndForPlayer.
        ///   now     — clock anchor, passed through to the end service.
        ///   config  — TimedBillingRule comes from here (the live club rule).
        ///
        /// Returns a TimedMovePlan whose shape depends on the rule and peer count.
        /// </summary>
        public TimedMovePlan PlanMove(
            PlayerSession target,
            List<PlayerSession> peers,
            SnookerTable oldTable,
            DateTime now,
            ClubConfiguration config)
        {
            // A per-session override, when set, beats the club-wide rule for THIS move.
            TimedBillingRule rule = target.SessionBillingRuleOverride ?? config.TimedBillingRule;

            // A rule value not listed here throws rather than returning a plan, so a rule added
            // later has to be handled here before it can be used.
            return rule switch
            {
                TimedBillingRule.EachPlayerFullTime => PlanEachPlayerFullTime(target, peers, oldTable, now, config, rule),
                TimedBillingRule.SplitBill          => PlanSplitBill(target, peers, oldTable, now, config, rule),
                TimedBillingRule.OnePlayerPays      => PlanOnePlayerPays(target, peers, oldTable, now, config, rule),
                _ => throw new InvalidOperationException($"Unknown TimedBillingRule: {rule}")
            };
        }

        // -------------------- Each Player Pays Full Time --------------------

        private TimedMovePlan PlanEachPlayerFullTime(
            PlayerSession target,
            List<PlayerSession> peers,
            SnookerTable oldTable,
            DateTime now,
            ClubConfiguration config,
            TimedBillingRule rule)
        {
            // Move ends target's round; bill the mover the same as a standalone timed end.
            // No peer charge impact.
            EndRoundForPlayerResult prep = _endService.PrepareEndForPlayer(
                target, peers, oldTable, now, config, EndReason.Move);

            // AffectedSessions holds only the target; under this rule the peers' rounds and bills
            // are not touched.
            return new TimedMovePlan
            {
                RuleApplied      = rule,
                TargetMessage    = BuildPrompt(target, prep.ConfirmationMessage),
                TargetBillDelta  = prep.PlayerBillDelta,
                HasPeerImpact    = false,
                SkipConfirmationPrompt = peers.Count == 0, // singleton table → prompt-free
                Commit           = prep.Commit,
                Rollback         = prep.Rollback,
                AffectedSessions = new[] { target }        // peers remain live
            };
        }

        // -------------------- Split Bill --------------------

        private TimedMovePlan PlanSplitBill(
            PlayerSession target,
            List<PlayerSession> peers,
            SnookerTable oldTable,
            DateTime now,
            ClubConfiguration config,
            TimedBillingRule rule)
        {
            // Bill compute is the same as Each-Player-Pays; the difference is that the
            // peers are affected too, so HasPeerImpact is raised when there are peers and
            // AffectedSessions lists them all.
            EndRoundForPlayerResult prep = _endService.PrepareEndForPlayer(
                target, peers, oldTable, now, config, EndReason.Move);

            // Affected = target + every peer.
            List<PlayerSession> affected = new List<PlayerSession> { target };
            // Target is added before the peers, so AffectedSessions always has at least one entry,
            // even when the peer list is empty.
            affected.AddRange(peers);

            // HasPeerImpact and SkipConfirmationPrompt are opposites here: with no peers this plan
            // acts like Each-Player-Pays.
            return new TimedMovePlan
            {
                RuleApplied      = rule,
                TargetMessage    = BuildPrompt(target, prep.ConfirmationMessage),
                TargetBillDelta  = prep.PlayerBillDelta,
                HasPeerImpact    = peers.Count > 0,
                SkipConfirmationPrompt = peers.Count == 0,
                Commit           = prep.Commit,
                Rollback         = prep.Rollback,
                AffectedSessions = affected
            };
        }

        // -------------------- One-Player-Pays --------------------

        private TimedMovePlan PlanOnePlayerPays(
            PlayerSession target,
            List<PlayerSession> peers,
            SnookerTable oldTable,
            DateTime now,
            ClubConfiguration config,
            TimedBillingRule rule)
        {
            // This counts other sessions on the table only, so a lone target gives false even
            // though one player is still on the table.
            bool multi = peers.Count > 0;

            // The branches below follow the payer flag as the target holds it when PlanMove is
            // called; the non-payer singleton branch sets that flag itself.
            if (target.IsTimedBillPayer)
            {
                // Payer leaving the table.
                if (!multi)
                {
                    // Singleton — payer is the only player; the round just ends like a
                    // normal full-time Move.
                    EndRoundForPlayerResult prep = _endService.PrepareEndForPlayer(
                        target, peers, oldTable, now, config, EndReason.Move);
                    // SkipConfirmationPrompt is always true here, because this branch runs only
                    // when no peers remain.
                    return new TimedMovePlan
                    {
                        RuleApplied      = rule,
                        TargetMessage    = BuildPrompt(target, prep.ConfirmationMessage),
                        TargetBillDelta  = prep.PlayerBillDelta,
                        HasPeerImpact    = false,
                        SkipConfirmationPrompt = true,
                        Commit           = prep.Commit,
                        Rollback         = prep.Rollback,
                        AffectedSessions = new[] { target }
                    };
                }

                // Payer leaving while peers remain → alternative-prompt branch.
                // Commit: target stays payer; peer rounds are ended at zero cost.
                // AlternativeCommit: un-stages the payer prep, clears target's payer role
                // and ends target's round at zero cost.
                EndRoundForPlayerResult prepPayer = _endService.PrepareEndForPlayer(
                    target, peers, oldTable, now, config, EndReason.Move);

                // The payer prep's rollback is taken into a local before the lambda, so the
                // alternative path undoes exactly the state this prep staged before it changes the
                // payer role.
                Action rollbackForAlt = prepPayer.Rollback; // captured for clean unwind
                Action altCommit = () =>
                {
                    // The staged payer prep must be undone first; if the flag were cleared while
                    // that prep stayed staged, the target would carry a full-time charge and a
                    // zero-cost end together.
                    rollbackForAlt();                                  // un-stage payer-target prep
                    target.IsTimedBillPayer   = false;
                    target.TimedBillPayerName = null;
                    // The target goes through the zero-cost end as a one-element list, so on this
                    // path the peers keep running and none of their rounds are ended.
                    _endService.EndPeerRoundsAsZeroCost(
                        new List<PlayerSession> { target }, oldTable, now, config);
                };

                Action commitTargetOnly = () =>
                {
                    // The payer's own end is applied before the peers are ended at zero cost, so
                    // the peers close out only once the payer's charge is in place.
                    prepPayer.Commit();
                    // Only the peer list given to PlanMove is ended, so the payer's own round is
                    // never sent through the zero-cost path a second time.
                    _endService.EndPeerRoundsAsZeroCost(peers, oldTable, now, config);
                };

                // Target comes first in the list, followed by every peer, since on either path
                // both the target and the peers have their rounds changed.
                List<PlayerSession> affected = new List<PlayerSession> { target };
                affected.AddRange(peers);

                // RequiresAlternativePrompt tells the caller to choose between Commit and
                // AlternativeCommit; the shared Rollback undoes only the payer prep and leaves the
                // peers alone.
                return new TimedMovePlan
                {
                    RuleApplied      = rule,
                    TargetMessage    = BuildPrompt(target, prepPayer.ConfirmationMessage),
                    TargetBillDelta  = prepPayer.PlayerBillDelta,
                    HasPeerImpact    = true,
                    RequiresAlternativePrompt = true,
                    AlternativeCommit = altCommit,
                    Commit           = commitTargetOnly,
                    Rollback         = prepPayer.Rollback,
                    AffectedSessions = affected
                };
            }
            else
            {
                // Non-payer mover.
                if (!multi)
                {
                    // Singleton: force payer = target, then end as normal.
                    bool origIsPayer = target.IsTimedBillPayer; // false in this branch
                    // The name is captured before it is cleared, because Rollback needs it to
                    // restore the target exactly.
                    string? origPayerName = target.TimedBillPayerName;
                    target.IsTimedBillPayer   = true;
                    // Payer name is cleared while the flag is set, so for this prep the payer is
                    // the target alone and not someone named elsewhere; the Rollback below puts
                    // back both the flag and the original name.
                    target.TimedBillPayerName = null;

                    EndRoundForPlayerResult prep = _endService.PrepareEndForPlayer(
                        target, peers, oldTable, now, config, EndReason.Move);

                    string extra = $"{target.PlayerName} is the only player on the table — time will be billed to them.\n{prep.ConfirmationMessage}";

                    return new TimedMovePlan
                    {
                        RuleApplied      = rule,
                        TargetMessage    = BuildPrompt(target, extra),
                        TargetBillDelta  = prep.PlayerBillDelta,
                        HasPeerImpact    = false,
                        SkipConfirmationPrompt = true,
                        Commit           = prep.Commit,
                        Rollback         = () =>
                        {
                            // Restore on cancel — don't pollute target state on a cancelled move.
                            prep.Rollback();
                            // Both fields go back to their captured values, so a cancelled
                            // singleton move leaves the target as a non-payer with the name it had
                            // before.
                            target.IsTimedBillPayer   = origIsPayer;
                            target.TimedBillPayerName = origPayerName;
                        },
                        AffectedSessions = new[] { target }
                    };
                }

                // Non-payer mover while peers remain. Target's segment is reported as free;
                // peers continue and the payer is chosen at the next End Session.
                EndRoundForPlayerResult prepDropped = _endService.PrepareEndForPlayer(
                    target, peers, oldTable, now, config, EndReason.Move);

                // The prompt only reports the outcome; with IsInformationalOnly set,
                // TargetBillDelta is zero even though the prep still stages a Move end for the
                // target.
                string droppedPrompt =
                    $"{target.PlayerName} is a non-payer under One-Player-Pays — this segment is free of charge for them.\n" +
                    $"Remaining {peers.Count} player(s) continue normally; the payer is chosen at the next End Session.";

                // HasPeerImpact stays false because the peers' rounds keep running; which player
                // pays is left to the next End Session.
                return new TimedMovePlan
                {
                    RuleApplied      = rule,
                    TargetMessage    = BuildPrompt(target, droppedPrompt),
                    TargetBillDelta  = decimal.Zero,
                    HasPeerImpact    = false,
                    IsInformationalOnly = true,
                    Commit           = prepDropped.Commit,
                    Rollback         = prepDropped.Rollback,
                    AffectedSessions = new[] { target }
                };
            }
        }

        // -------------------- Helpers --------------------

        /// <summary>
        /// Wrap the rule-specific prompt body with a lead-in naming the target and a
        /// closing question.
        /// </summary>
        private static string BuildPrompt(PlayerSession target, string body)
        {
            // Each rule's body sits between a fixed lead-in and a closing question, so the caller
            // can show every plan's prompt in the same way.
            return $"Player '{target.PlayerName}' has an active timed session.\n\n{body}\n\nEnd the session and proceed with the move?";
        }
    }

    /// <summary>
    /// Result of preparing the end of a player's timed round: what to say, what to charge,
    /// what to run on confirm and what to run on cancel.
    /// </summary>
    public class EndRoundForPlayerResult
    {
        /// <summary>
        /// The billing rule the result was prepared under.
        /// </summary>
        public TimedBillingRule RuleApplied { get; init; }

        /// <summary>
        /// Net change to the player's bill that the Commit applies.
        /// </summary>
        public decimal PlayerBillDelta { get; init; }

        /// <summary>
        /// The prompt body to show the user.
        /// </summary>
        public string ConfirmationMessage { get; init; } = string.Empty;

        /// <summary>
        /// End time the prep computed.
        /// </summary>
        public DateTime EndTime { get; init; }

        /// <summary>
        /// True when the peers on the table need a decision as well.
        /// </summary>
        public bool RequiresPeerDecision { get; init; }

        /// <summary>
        /// Applies the prepared end. Defaults to a no-op.
        /// </summary>
        public Action Commit { get; init; } = () => { };

        /// <summary>
        /// Alternative commit path. Defaults to a no-op.
        /// </summary>
        public Action AlternativeCommit { get; init; } = () => { };

        /// <summary>
        /// Rolls back the prepared state so the player returns to their pre-prep state.
        /// Defaults to a no-op.
        /// </summary>
        public Action Rollback { get; init; } = () => { };
    }
}
