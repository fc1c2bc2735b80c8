using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic;

/// <summary>
/// Encapsulates the user's payment decisions at session end. Credit is
/// how clubs offer club-store/membership tabs; it's not day-to-day
/// pre-pay. Overpayment can either update the customer's credit
/// balance or reduce any outstanding debt — this is exclusive, not
/// compounded.
/// </summary>
public class PaymentDecisions
{
    /// <summary>
    /// If true, the uncollected balance remaining after Paid/Discount is
    /// added to the customer's credit ledger (CreditAdded) instead of
    /// being written off. Only consulted when Credit isn't already the
    /// payment method (used for splits) and the auto-credit setting is
    /// on (or the config flag for manual prompting is wanted — see
    /// SessionService.ApplyEndSessionDecisions for the auto-credit rule).
    /// </summary>
    public bool AddRemainingToCredit { get; set; }

    /// <summary>
    /// Direct call-time answer to "should the overpayment reduce
    /// existing debt instead of adding to credit balance?" Used by the
    /// interactive End Session flow after the operator confirms the
    /// overpayment dialog. Cleaner than the older config-flag-driven
    /// path because we don't have to mutate cust.ApplyOverpaymentToDebt
    /// around the call.
    ///
    /// When true: cust.SubtractDebt(overpayment) is used instead of
    /// cust.AddCredit(overpayment). If overpayment exceeds debt,
    /// SubtractDebt raises InvalidOperationException — the caller is
    /// responsible for clamping or warning first (see EndSessionViewModel).
    ///
    /// When false (default), overpayment goes into the customer's credit
    /// balance via AddCredit — the typical credit-card-style store-credit
    /// convention.
    /// </summary>
    public bool UseOverpaymentToReduceDebt { get; set; } = false;
}
