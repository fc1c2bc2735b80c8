/*
 * Declares what an operator can choose when a timed round ends in advanced billing, the prompt
 * that asks for that choice, and the kinds of slots.
 */
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Advanced
{
    public enum TimedRoundDecision
    {
        BillAsPayer,
        NonPayer,
        Cancel
    }

    public interface IAdvancedFlowPrompts
    {
        TimedRoundDecision PromptTimedRoundEnd(string playerName, TimedMovePlan plan);
    }

    public enum AdvancedSlotKind
    {
        NewPlayer,
        ActiveSource,
        TimedActiveSource,
        HeldSource,
        Blocked
    }
}
