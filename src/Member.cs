public class Member
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string MembershipId { get; set; }
    public string PhoneNumber { get; set; }
    public decimal Balance { get; set; }
    public int AdvancedFrames6Red { get; set; }
    public int AdvancedFrames10Red { get; set; }
    public int AdvancedFrames15Red { get; set; }
    public int IsArchived { get; set; }
    
    public string SelectedPlayer { get; private set; }

    public override string ToString()
    {
        // Gives text such as "M01 - Name". Lists that hold Member objects display this.
        return $"{MembershipId} - {Name}";
    }
}
