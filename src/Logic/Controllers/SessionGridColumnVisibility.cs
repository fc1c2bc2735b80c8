using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Pure decision logic for which columns of the active sessions grid are visible. Given a table's billing
/// mode (<see cref="TableBillingMode.PerFrame" />, <see cref="TableBillingMode.Advanced" />,
/// <see cref="TableBillingMode.PerMinute"/>) plus whether the table is in billiards mode,
/// it returns the column-visibility decisions for the grid.
/// </summary>
public static class SessionGridColumnVisibility
{
    /// <summary>
    /// Compute the grid column-visibility flags from the table's billing mode and whether it is
    /// operating in billiards mode.
    /// </summary>
    /// <param name="billingMode">The table's billing mode.</param>
    /// <param name="isBilliards">Whether the table is currently in billiards mode.</param>
    /// <returns>Column-visibility toggles for this render.</returns>
    public static SessionGridColumnFlags Compute(TableBillingMode billingMode, bool isBilliards)
    {
        bool isPerFrame = billingMode == TableBillingMode.PerFrame;
        bool isAdvanced = billingMode == TableBillingMode.Advanced;
        bool isPerMinute = billingMode == TableBillingMode.PerMinute;

        // FramesLost6/10/15 stay hidden in billiards mode regardless.
        bool showFramesLost6 = !isBilliards && isPerFrame;
        bool showFramesLost10 = !isBilliards && isPerFrame;
        bool showFramesLost15 = !isBilliards && isPerFrame;
        // Unlike the FramesLost6/10/15 columns, the combined FramesLost and FramesCost columns
        // show in billiards mode too, as long as the table bills per frame.
        bool showFramesLost = isPerFrame;
        bool showFramesCost = isPerFrame;
        bool showBilliardGames = isBilliards && isPerFrame;
        // This column depends on the billing mode alone, so billiards mode has no effect on it.
        bool showTimedFramesLost = isPerMinute;

        // Advanced mode hides the per-frame columns.
        if (isAdvanced)
        {
            // A table has one billing mode, so when isAdvanced holds, isPerFrame is false and
            // these are already false. The reset keeps Advanced hiding them if the flags above are
            // ever changed.
            showFramesLost6 = showFramesLost10 = showFramesLost15 = false;
            showFramesLost = showFramesCost = false;
            showBilliardGames = false;
        }

        return new SessionGridColumnFlags(
            showFramesLost6,
            showFramesLost10,
            showFramesLost15,
            showFramesLost,
            showFramesCost,
            showBilliardGames,
            showTimedFramesLost
        );
    }
}
