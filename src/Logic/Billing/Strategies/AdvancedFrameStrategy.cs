using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Billing.Strategies;

/// <summary>
/// Strategy for advanced mode: the per-frame ledger (<c>FramesLost6Red/10Red/15Red</c>) is the
/// source of truth, not elapsed time. Lost-frame costs are computed by table type
/// (regular vs special). There is no timed segment in this mode.
/// </summary>
public sealed class AdvancedFrameStrategy : IBillingStrategy
{
    public bool Handles(PlayerSession session, SnookerTable? table)
    {
        if (session is null) return false;
        return session.BillingMode == TableBillingMode.Advanced;
    }

    public OpenSegmentCosts ComputeOpenSegmentCosts(
        PlayerSession session,
        SnookerTable table,
        ClubConfiguration config,
        OpenSegmentContext context)
    {
        // Each red count is priced separately, using the special-table rate when the table is
        // special. For example, 2 six-red frames at 50 plus 1 fifteen-red frame at 80 cost 180.
        decimal rate6 = table.IsSpecial ? config.SpecialTablePerFrameRate6Red : config.PerFrameRate6Red;
        decimal rate10 = table.IsSpecial ? config.SpecialTablePerFrameRate10Red : config.PerFrameRate10Red;
        decimal rate15 = table.IsSpecial ? config.SpecialTablePerFrameRate15Red : config.PerFrameRate15Red;

        decimal framesCost = session.FramesLost6Red * rate6
                           + session.FramesLost10Red * rate10
                           + session.FramesLost15Red * rate15;

        return new OpenSegmentCosts(
            timeCost: 0m,
            framesCost: framesCost,
            billiardGamesCost: 0m);
    }

    /// <summary>
    /// Advanced sessions cannot be held and their stakes cannot be changed.
    /// </summary>
    public bool CanHold(PlayerSession session) => false;

    public bool CanChangeStakes(PlayerSession session) => false;

    public HistoryDescriptor BuildHistoryDescriptor(PlayerSession session)
    {
        // The frame count adds up all three red types. The label is the series' game type
        // (AdvancedGameType, which an advanced start sets in place of FrameType).
        int totalFrames = session.FramesLost6Red + session.FramesLost10Red + session.FramesLost15Red;
        // Sessions without a game type default to FifteenRed.
        return new HistoryDescriptor(gameType: (session.AdvancedGameType ?? session.FrameType)?.ToString() ?? SnookerFrameGameType.FifteenRed.ToString(), framesPlayed: totalFrames);
    }
}
