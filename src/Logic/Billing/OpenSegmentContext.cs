namespace Snooker_Manager_POS.Logic.Billing;

/// <summary>
/// Pure input for computing the cost of the *open* (still-running, not-yet-snapshotted) segment
/// of a timed/per-minute session. Carries only the elapsed time since the segment start.
/// </summary>
/// <remarks>
/// The clock read stays with the caller, which keeps the cost calculation deterministic.
/// </remarks>
public readonly struct OpenSegmentContext
{
    /// <summary>Elapsed time of the still-running segment; negative values are clamped to zero.</summary>
    public TimeSpan CurrentSegmentDuration { get; }

    public OpenSegmentContext(TimeSpan currentSegmentDuration)
    {
        // A negative duration, for example from a clock change, is clamped to zero so it cannot
        // produce a negative cost.
        CurrentSegmentDuration = currentSegmentDuration < TimeSpan.Zero ? TimeSpan.Zero : currentSegmentDuration;
    }

    /// <summary>Zero-elapsed sentinel. Useful for callers that have already snapshotted the segment
    /// or for tests that pin behavior at "no live elapsed time contribution."</summary>
    public static OpenSegmentContext Zero => new(TimeSpan.Zero);
}
