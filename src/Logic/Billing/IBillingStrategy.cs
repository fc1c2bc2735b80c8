/*
 * Defines a pluggable billing rule. Handles says whether the rule applies to a session and table,
 * and the other members give segment costs, hold and stake permissions, and history labels.
 */
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Billing
{
    public interface IBillingStrategy
    {
        bool Handles(PlayerSession session, SnookerTable? table);
        OpenSegmentCosts ComputeOpenSegmentCosts(PlayerSession session, SnookerTable? table, ClubConfiguration config, OpenSegmentContext context);
        bool CanHold(PlayerSession session);
        bool CanChangeStakes(PlayerSession session);
        HistoryDescriptor BuildHistoryDescriptor(PlayerSession session);
    }
}
