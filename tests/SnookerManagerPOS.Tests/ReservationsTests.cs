using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace SnookerManagerPOS.Tests;

public class ReservationsTests
{
    private static readonly DateTime ThisMinute = DateTime.Today.AddMinutes((int)DateTime.Now.TimeOfDay.TotalMinutes);

    private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

    private static SnookerTable AddTable(IAppServices services, string name)
    {
        services.Tables.Insert(new SnookerTable { Name = name });
        return services.Tables.GetAll().Single(t => t.Name == name);
    }

    private static Reservation Booked(IAppServices services, SnookerTable table, string customer, DateTime start, decimal deposit = 0m, string method = null)
    {
        services.Reservations.Insert(new Reservation { TableId = table.Id, TableName = table.Name, CustomerName = customer, ReservationTime = start, DurationMinutes = 60, ChargeBasis = "Fixed", BookingPrice = 30m, Status = ReservationStatus.Confirmed, DepositPaid = deposit, DepositMethod = method });
        return services.Reservations.GetAll().Single(r => r.CustomerName == customer);
    }

    private static ReservationsForm Open(IAppServices services)
    {
        var form = new ReservationsForm(services);
        form.Show();
        return form;
    }

    private static void Pick(ReservationsForm form, Reservation r)
    {
        var grid = Find<DataGridView>(form, "dgvReservations");
        grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(row => ((Reservation)row.DataBoundItem).Id == r.Id).Cells["CustomerName"];
    }

    [Fact]
    public void BookingIsSavedWithItsDepositShowsOnTheBoardAndAnOverlappingOneIsRefused()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        var ann = services.Members.Insert(new Member { Name = "Ann", MembershipId = "M1" });
        services.Configuration.SetConfigValue("ReservationDepositMode", "Fixed");
        services.Configuration.SetConfigValue("ReservationDepositAmount", "20");

        using var form = Open(services);
        Find<TextBox>(form, "txtCustomer").Text = "Ann";
        Find<DateTimePicker>(form, "dtpStart").Value = ThisMinute.AddMinutes(-5);
        Find<NumericUpDown>(form, "nudPrice").Value = 30m;
        Find<ComboBox>(form, "cmbDepositMethod").SelectedItem = "Bank";
        Assert.True(form.BookTable());

        var saved = Assert.Single(services.Reservations.GetAll());
        Assert.Equal((ann.Id, ReservationStatus.Confirmed, "Fixed", 30m, 20m), (saved.MemberId, saved.Status, saved.ChargeBasis, saved.BookingPrice, saved.DepositPaid));
        var deposit = Assert.Single(services.Cashbook.GetAll());
        Assert.Equal((20m, CashFlowType.BankIn), (deposit.Amount, deposit.FlowType));
        Assert.Contains("RESERVED\nAnn", services.CreateTableManager().GetTableButtonStates().Single().DisplayText);

        Find<TextBox>(form, "txtCustomer").Text = "Bob";
        Find<DateTimePicker>(form, "dtpStart").Value = ThisMinute.AddMinutes(30);
        Assert.False(form.BookTable());
        Assert.Single(services.Reservations.GetAll());
        Assert.Contains("already booked", test.Notifications.Shown.Last().Message);
    }

    [Fact]
    public void RescheduleCancelAndNoShowChangeTheBookingAsTheRulesSay()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        var later = Booked(services, table, "Ann", ThisMinute.AddHours(3), 20m, "Cash");
        Booked(services, table, "Cy", ThisMinute.AddHours(5));
        var missed = Booked(services, table, "Bob", ThisMinute.AddHours(-3), 20m, "Bank");

        using var form = Open(services);
        Pick(form, later);
        Find<DateTimePicker>(form, "dtpStart").Value = ThisMinute.AddHours(4).AddMinutes(30);
        Assert.False(form.RescheduleSelected());
        Assert.Contains("30 minutes would still fit", test.Notifications.Shown.Last().Message);
        Find<DateTimePicker>(form, "dtpStart").Value = ThisMinute.AddHours(1);
        Assert.True(form.RescheduleSelected());
        Assert.Equal(ThisMinute.AddHours(1), services.Reservations.GetById(later.Id).ReservationTime);

        Pick(form, later);
        Assert.False(form.MarkSelectedNoShow());
        Assert.True(form.CancelSelected());
        Assert.Equal((ReservationStatus.Cancelled, "Refunded"), (services.Reservations.GetById(later.Id).Status, services.Reservations.GetById(later.Id).DepositOutcome));
        var refund = Assert.Single(services.Cashbook.GetAll());
        Assert.Equal((20m, CashFlowType.Out, "Reservation Deposit Refund"), (refund.Amount, refund.FlowType, refund.Category));

        Pick(form, missed);
        Assert.True(form.MarkSelectedNoShow());
        var noShow = services.Reservations.GetById(missed.Id);
        Assert.Equal((ReservationStatus.NoShow, "Forfeited"), (noShow.Status, noShow.DepositOutcome));
        Assert.Single(services.Cashbook.GetAll());
    }

    [Fact]
    public void DueActionsAreToldOnceOnAdviseAndActedOnAuto()
    {
        using var test = new TestServices();
        var services = test.Services;
        var table = AddTable(services, "Table 1");
        var missed = Booked(services, table, "Bob", ThisMinute.AddHours(-3), 20m, "Bank");
        Booked(services, table, "Ann", ThisMinute.AddMinutes(20));
        var announced = new HashSet<(int, DueActionType)>();

        Assert.True(ReservationsForm.ActOnDueActions(services, DateTime.Now, announced));
        Assert.Empty(test.Notifications.Shown);

        services.Configuration.SetConfigValue("ReservationAutomationLevel", "Advise");
        ReservationsForm.ActOnDueActions(services, DateTime.Now, announced);
        ReservationsForm.ActOnDueActions(services, DateTime.Now, announced);
        var told = Assert.Single(test.Notifications.Shown).Message;
        Assert.Contains("Bob on Table 1 — hold expired", told);
        Assert.Contains("Coming up: Ann on Table 1", told);
        Assert.Equal(ReservationStatus.Confirmed, services.Reservations.GetById(missed.Id).Status);

        services.Configuration.SetConfigValue("ReservationAutomationLevel", "Auto");
        services.Configuration.SetConfigValue("ReservationNoShowPolicy", "Refund");
        ReservationsForm.ActOnDueActions(services, DateTime.Now, announced);
        Assert.StartsWith("Marked a no-show: Bob", test.Notifications.Shown.Last().Message);
        Assert.Equal((ReservationStatus.NoShow, "Refunded"), (services.Reservations.GetById(missed.Id).Status, services.Reservations.GetById(missed.Id).DepositOutcome));
        Assert.Equal(CashFlowType.BankOut, Assert.Single(services.Cashbook.GetAll()).FlowType);

        services.Configuration.SetConfigValue("ReservationsModuleEnabled", "False");
        Assert.False(ReservationsForm.ActOnDueActions(services, DateTime.Now, announced));
    }
}
