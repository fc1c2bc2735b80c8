using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Billing.Strategies;

/// <summary>
/// Strategy for <see cref="TableBillingMode.PerMinute"/> sessions. Computes the open-segment
/// TimeCost from the elapsed segment time in <see cref="OpenSegmentContext"/>, using the billiard
/// or snooker per-minute rate depending on whether a billiard game is loaded.
/// </summary>
public sealed class PerMinuteTimedStrategy : IBillingStrategy
{
    public bool Handles(PlayerSession session, SnookerTable? table)
    {
        if (session is null) return false;

        return session.BillingMode == TableBillingMode.PerMinute;
    }

    public OpenSegmentCosts ComputeOpenSegmentCosts(
        PlayerSession session,
        SnookerTable table,
        ClubConfiguration config,
        OpenSegmentContext context)
    {
        // For UsesTimedSessionManagement sessions, an open Timed segment requires
        // TimedSessionStartTime to be non-null. If null, return Zero.
        if (session.UsesTimedSessionManagement && session.TimedSessionStartTime is null)
        {
            return OpenSegmentCosts.Zero;
        }

        // Pick the per-minute rate based on the active mode (billiards vs snooker) and table type.
        decimal timedRate = session.BilliardGameType.HasValue
            ? (table.IsSpecial ? config.SpecialBilliardPerMinuteRate : config.BilliardPerMinuteRate)
            : (table.IsSpecial ? config.SpecialTablePerMinuteRate : config.PerMinuteRate);

        // Elapsed time of the open segment as supplied by the caller.
        decimal tableCost = (decimal)context.CurrentSegmentDuration.TotalMinutes * timedRate;

        // Apply session billing rule: count-based rules read session.TimedPlayerCount.
        // Callers must keep that property in sync when the player set changes.
        var effectiveRule = session.SessionBillingRuleOverride ?? config.TimedBillingRule;
        // With SplitBill the cost is divided by the player count. For example, a cost of 30 shared
        // by 3 players is 10 each. A count of 0 or 1 leaves the full cost with the player.
        if (effectiveRule == TimedBillingRule.SplitBill && session.TimedPlayerCount > 1)
        {
            tableCost /= session.TimedPlayerCount;
        }
        else if (effectiveRule == TimedBillingRule.OnePlayerPays && !session.IsTimedBillPayer)
        {
            // A session that is not the payer is charged nothing for time, and the whole cost
            // falls on the payer's session.
            tableCost = 0m;
        }

        return new OpenSegmentCosts(
            timeCost: tableCost,
            framesCost: 0m,
            billiardGamesCost: 0m);
    }

    /// <summary>
    /// A session can only be held while its timer is not running.
    /// </summary>
    public bool CanHold(PlayerSession session) => !session.IsTimedSessionActive;

    public bool CanChangeStakes(PlayerSession session) => true;

    public HistoryDescriptor BuildHistoryDescriptor(PlayerSession session)
    {
        if (session.BilliardGameType.HasValue)
        {
            return new HistoryDescriptor(
                gameType: session.BilliardGameType.Value.ToString(),
                framesPlayed: session.BilliardGamesPlayed);
        }

        int totalFrames = session.FramesLost6Red + session.FramesLost10Red + session.FramesLost15Red;
        // Sessions without a frame type default to FifteenRed.
        return new HistoryDescriptor(gameType: session.FrameType?.ToString() ?? SnookerFrameGameType.FifteenRed.ToString(), framesPlayed: totalFrames);
    }
}
