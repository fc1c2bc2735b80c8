using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Billing.Strategies;

/// <summary>
/// Strategy for snooker-only per-frame tables. No timed running state — costs come entirely
/// from per-frame ledger entries. Mirrors <see cref="AdvancedFrameStrategy"/> in pure-cost
/// calculation; differs in
/// <see cref="PlayerSession.BillingMode"/> discrimination (<see cref="TableBillingMode.PerFrame"/> vs <see cref="TableBillingMode.Advanced"/>).
/// </summary>
public sealed class PerFrameSnookerStrategy : IBillingStrategy
{
    public bool Handles(PlayerSession session, SnookerTable? table)
    {
        if (session is null) return false;
        if (session.BillingMode != TableBillingMode.PerFrame) return false;
        // Defensively reject sessions that have a billiard game loaded — that
        // shouldn't happen on a per-frame table, but if it does, BilliardPerGameStrategy
        // (priority 3) handles it before us in the registry. Asserting false here means
        // billiards-loaded per-frame sessions get rejected rather than mis-costed.
        return !session.BilliardGameType.HasValue;
    }

    public OpenSegmentCosts ComputeOpenSegmentCosts(
        PlayerSession session,
        SnookerTable table,
        ClubConfiguration config,
        OpenSegmentContext context)
    {
        // This costing is the same as in AdvancedFrameStrategy, so any change to pricing must be
        // made in both places.
        decimal rate6 = table.IsSpecial ? config.SpecialTablePerFrameRate6Red : config.PerFrameRate6Red;
        decimal rate10 = table.IsSpecial ? config.SpecialTablePerFrameRate10Red : config.PerFrameRate10Red;
        decimal rate15 = table.IsSpecial ? config.SpecialTablePerFrameRate15Red : config.PerFrameRate15Red;

        // The total is the sum of count times rate for each red type. For example, 4 ten-red
        // frames at 60 cost 240.
        decimal framesCost = session.FramesLost6Red * rate6
                           + session.FramesLost10Red * rate10
                           + session.FramesLost15Red * rate15;

        return new OpenSegmentCosts(
            timeCost: 0m,
            framesCost: framesCost,
            billiardGamesCost: 0m);
    }

    public bool CanHold(PlayerSession session) => true;

    public bool CanChangeStakes(PlayerSession session) => true;

    public HistoryDescriptor BuildHistoryDescriptor(PlayerSession session)
    {
        int totalFrames = session.FramesLost6Red + session.FramesLost10Red + session.FramesLost15Red;
        // Sessions without a frame type default to FifteenRed.
        return new HistoryDescriptor(gameType: session.FrameType?.ToString() ?? SnookerFrameGameType.FifteenRed.ToString(), framesPlayed: totalFrames);
    }
}
