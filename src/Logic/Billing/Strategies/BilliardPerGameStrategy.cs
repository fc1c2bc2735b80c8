/*
 * Prices a session that has a billiard game loaded and is not billed per minute at a flat rate per
 * game played, using the special-table rate on special tables. Handles gates which sessions reach
 * it, ComputeOpenSegmentCosts fills only the billiard-games cost, and BuildHistoryDescriptor
 * records the game type and games count.
 */
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Billing.Strategies;

/// <summary>
/// Strategy for sessions outside per-minute billing that have a billiard game loaded.
/// Applies flat per-game costing.
/// </summary>
public sealed class BilliardPerGameStrategy : IBillingStrategy
{
    public bool Handles(PlayerSession session, SnookerTable? table)
    {
        if (session is null) return false;
        // Per-minute sessions are rejected even with a billiard game loaded, because the
        // per-minute strategy bills them by elapsed time instead.
        if (session.BillingMode == TableBillingMode.PerMinute) return false;
        return session.BilliardGameType.HasValue;
    }

    public OpenSegmentCosts ComputeOpenSegmentCosts(
        PlayerSession session,
        SnookerTable table,
        ClubConfiguration config,
        OpenSegmentContext context)
    {
        decimal rate = table.IsSpecial
            ? config.SpecialBilliardPerGameRate
            : config.BilliardPerGameRate;

        // Example: 3 games played at a per-game rate of 50 gives 150, with time and frame costs
        // left at zero.
        decimal billiardGamesCost = session.BilliardGamesPlayed * rate;

        return new OpenSegmentCosts(
            timeCost: 0m,
            framesCost: 0m,
            billiardGamesCost: billiardGamesCost);
    }

    public bool CanHold(PlayerSession session) => true;

    public bool CanChangeStakes(PlayerSession session) => true;

    public HistoryDescriptor BuildHistoryDescriptor(PlayerSession session)
    {
        return new HistoryDescriptor(
            gameType: session.BilliardGameType?.ToString() ?? "",
            framesPlayed: session.BilliardGamesPlayed);
    }
}
