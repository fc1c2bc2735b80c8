using Snooker_Manager_POS.Models;
using System;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// Asks for a snooker frame's number of reds; on OK, SelectedFrameType holds it.
    /// </summary>
    public class NumberOfReds : ChooseFromListForm
    {
        public NumberOfReds()
            : base("Frame Type", "Number of reds:", Enum.GetValues(typeof(SnookerFrameGameType)), t => t switch
            {
                SnookerFrameGameType.SixRed => "6 Reds",
                SnookerFrameGameType.TenRed => "10 Reds",
                _ => "15 Reds"
            })
        {
        }

        public SnookerFrameGameType SelectedFrameType => (SnookerFrameGameType)SelectedItem!;
    }
}
