using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.ViewModels
{
    public class CashbookEntryViewModel
    {
        private readonly CashbookEntry _entry;

        public CashbookEntryViewModel(CashbookEntry entry)
        {
            _entry = entry;
        }

        /// <summary>
        /// The "t" format is short time in the current culture, so the date is not shown.
        /// </summary>
        public string Time => _entry.Date.ToString("t");
        public string Category => _entry.Category;
        public string Description => _entry.Description;
        /// <summary>
        /// Exactly one of these four columns holds the amount, chosen by FlowType. The rest stay
        /// null and show blank. Any other FlowType leaves all four null.
        /// </summary>
        public decimal? CashIn => _entry.FlowType == CashFlowType.In ? (decimal?)_entry.Amount : null;
        public decimal? CashOut => _entry.FlowType == CashFlowType.Out ? (decimal?)_entry.Amount : null;
        public decimal? Bank => _entry.FlowType == CashFlowType.BankIn ? (decimal?)_entry.Amount : null;
        public decimal? BankOut => _entry.FlowType == CashFlowType.BankOut ? (decimal?)_entry.Amount : null;
    }
}
