using Snooker_Manager_POS.Logic.Billing;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic;

/// <summary>
/// Pure single-session menu/rendering rules for the active-session row. Kept separate from
/// the MovePlanner/AdvancedGameTransitionPlanner knots because those mix multi-session
/// orchestration and SignalR/UI concerns; this class is a narrow, unit-testable core of
/// the per-session decisions.
/// </summary>
public static class SessionUiRules
{
    /// <summary>What the Action cell should show for a row of the given mode: a pause/resume glyph for an actively-timed Per Minute session, "Pending" for a Per Minute session on a lent (not-yet-timed) table, otherwise empty.</summary>
    public static string GetActionCellLabel(PlayerSession session, TableBillingMode formBillingMode)
    {
        // Non-PerMinute forms show no action label, whatever the session's timed state.
        if (formBillingMode != TableBillingMode.PerMinute)
            return string.Empty;

        // Per Minute sessions that never entered a timed round show "Pending" rather than a pause
        // control.
        if (!session.IsTimedSessionActive)
            return "Pending";

        return session.IsPaused ? "Resume" : "Pause";
    }

    /// <summary>Asks the resolved billing strategy whether the session may be held; holding is allowed when no strategy applies.</summary>
    public static bool CanHold(PlayerSession session) =>
        BillingStrategyRegistry.Default.Resolve(session, new SnookerTable())?.CanHold(session) ?? true;

    /// <summary>Pause/Resume menu items exist only on actively-timed Per Minute sessions — never Pending (never entered the timed round), never billed-mode Advanced/Billiards/Freeplay.</summary>
    public static bool CanPauseOrResume(PlayerSession session) =>
        session.BillingMode == TableBillingMode.PerMinute && session.IsTimedSessionActive;
}
