namespace Snooker_Manager_POS.ViewModels
{
    /// <summary>
    /// A plain name-and-balance row with no link back to a member record.
    /// </summary>
    public class PlayerCreditViewModel
    {
        public string Name { get; set; }
        public decimal Balance { get; set; }
    }
}
