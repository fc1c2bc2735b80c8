/*
 * Implements the advanced-flow prompts with WinForms message boxes. At the end of a player's timed
 * round, it turns the user's button choice into a TimedRoundDecision.
 */
using System.Windows.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Advanced;

namespace Snooker_Manager_POS.Forms;

/// <summary>
/// WinForms adapter for the advanced flow prompts.
/// </summary>
public sealed class MessageBoxAdvancedFlowPrompts : IAdvancedFlowPrompts
{
    /// <summary>
    /// With an alternative prompt, Yes bills the player, No marks them as a non-payer, and Cancel
    /// or closing the box aborts. Otherwise only Yes bills and anything else cancels, so NonPayer
    /// is never returned on that path.
    /// </summary>
    public TimedRoundDecision PromptTimedRoundEnd(string playerName, TimedMovePlan plan)
    {
        if (plan.RequiresAlternativePrompt)
        {
            var askAlt = MessageBox.Show(
                plan.TargetMessage + "\n\n" +
                "Yes = bill them as payer and proceed with the Advanced start\n" +
                "No  = mark them as non-payer (no charge) and proceed\n" +
                "Cancel = abort the Advanced start",
                "End Timed Round — " + playerName,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question);
            return askAlt switch
            {
                DialogResult.Yes => TimedRoundDecision.BillAsPayer,
                DialogResult.No => TimedRoundDecision.NonPayer,
                _ => TimedRoundDecision.Cancel,
            };
        }

        var confirm = MessageBox.Show(
            plan.TargetMessage,
            "End Timed Round — " + playerName,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);
        return confirm == DialogResult.Yes ? TimedRoundDecision.BillAsPayer : TimedRoundDecision.Cancel;
    }
}
