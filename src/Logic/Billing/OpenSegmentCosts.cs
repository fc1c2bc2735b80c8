namespace Snooker_Manager_POS.Logic.Billing;

/// <summary>
/// Costs for the *open* (still-running) portion of a session, decomposed by cost dimension.
/// </summary>
/// <remarks>
/// Per-dimension decomposition lets each strategy compute its open-segment costs once and lets
/// every consumer add only the slot it owns.
/// </remarks>
public readonly struct OpenSegmentCosts
{
    public decimal TimeCost { get; }
    public decimal FramesCost { get; }
    public decimal BilliardGamesCost { get; }

    /// <summary>
    /// No sign check is made, so each strategy is responsible for the values it supplies.
    /// </summary>
    public OpenSegmentCosts(decimal timeCost, decimal framesCost, decimal billiardGamesCost)
    {
        TimeCost = timeCost;
        FramesCost = framesCost;
        BilliardGamesCost = billiardGamesCost;
    }

    /// <summary>All-zero costs.</summary>
    public static OpenSegmentCosts Zero => new(0m, 0m, 0m);
}
