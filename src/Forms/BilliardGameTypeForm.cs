using Snooker_Manager_POS.Models;
using System;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// Asks which billiards game is played; on OK, SelectedGameType holds it.
    /// </summary>
    public class BilliardGameTypeForm : ChooseFromListForm
    {
        public BilliardGameTypeForm()
            : base("Game Type", "Billiards game:", Enum.GetValues(typeof(BilliardGameType)))
        {
        }

        public BilliardGameType SelectedGameType => (BilliardGameType)SelectedItem!;
    }
}
