using Snooker_Manager_POS.Logic.Billing;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic;

/// <summary>
/// Models one leg (mover or peer) of a v2.0.7 timed round-end decision: the bill math
/// (primary + alternative), the operator-visible message, and deferred commit/rollback
/// closures that leave the live session state untouched until applied.
/// </summary>
public class TimedMovePlan
{
    public string TargetMessage { get; init; } = string.Empty;
    public decimal TargetBillDelta { get; init; }
    public bool HasPeerImpact { get; init; }
    public bool RequiresAlternativePrompt { get; init; }
    /// <summary>
    /// When true, the transition plan sets no timed-end prompt and the move goes ahead without
    /// confirmation.
    /// </summary>
    public bool SkipConfirmationPrompt { get; init; }
    public bool IsInformationalOnly { get; init; }
    public Action AlternativeCommit { get; init; } = () => { };
    public Action Commit { get; init; } = () => { };
    public Action Rollback { get; init; } = () => { };
    public IReadOnlyList<PlayerSession> AffectedSessions { get; init; } = Array.Empty<PlayerSession>();
    /// <summary>
    /// Records which timed billing rule produced TargetBillDelta.
    /// </summary>
    public TimedBillingRule RuleApplied { get; init; }
}
