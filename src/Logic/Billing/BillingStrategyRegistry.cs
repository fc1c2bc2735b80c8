using Snooker_Manager_POS.Logic.Billing.Strategies;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Billing;

/// <summary>
/// List of registered billing strategies. Strategies are tried in registration order —
/// first match wins. <see cref="Resolve"/> returns null when no strategy handles the session.
/// </summary>
public class BillingStrategyRegistry
{
    /// <summary>
    /// The shared process-wide registry: per-minute, advanced, billiard per-game, then per-frame snooker.
    /// </summary>
    public static BillingStrategyRegistry Default { get; set; } = new(new IBillingStrategy[]
    {
        new PerMinuteTimedStrategy(),
        new AdvancedFrameStrategy(),
        new BilliardPerGameStrategy(),
        new PerFrameSnookerStrategy()
    });

    private readonly List<IBillingStrategy> _strategies;

    public BillingStrategyRegistry(IEnumerable<IBillingStrategy> strategies)
    {
        if (strategies is null) throw new ArgumentNullException(nameof(strategies));
        // The list is copied, so later changes to the caller's sequence do not affect the
        // registry.
        _strategies = strategies.ToList();
    }

    /// <summary>Return the first strategy that can handle the session/table combination.</summary>
    public IBillingStrategy? Resolve(PlayerSession session, SnookerTable table)
    {
        foreach (var strategy in _strategies)
        {
            if (strategy.Handles(session, table)) return strategy;
        }
        return null;
    }
}
