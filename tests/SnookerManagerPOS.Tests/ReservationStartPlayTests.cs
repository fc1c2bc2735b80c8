using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace SnookerManagerPOS.Tests;

public class ReservationStartPlayTests
{
    private static Reservation Booked(IAppServices services, SnookerTable table, string customer, DateTime start, int? memberId = null)
    {
        services.Reservations.Insert(new Reservation { TableId = table.Id, TableName = table.Name, CustomerName = customer, MemberId = memberId, ReservationTime = start, DurationMinutes = 60, ChargeBasis = "Fixed", BookingPrice = 300m, Status = ReservationStatus.Confirmed, DepositPaid = 100m, DepositMethod = "Cash" });
        return services.Reservations.GetAll().Single(r => r.CustomerName == customer);
    }

    private static void Pick(ReservationsForm form, Reservation r)
    {
        var grid = (DataGridView)form.Controls.Find("dgvReservations", true).Single();
        grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(row => ((Reservation)row.DataBoundItem).Id == r.Id).Cells["CustomerName"];
    }

    /// <summary>
    /// The add-player dialog is shown modeless and, once the booking's member fills it, its start
    /// button pressed; the table's screen is recorded, not shown.
    /// </summary>
    private static bool PressStart(Form form, List<Form> shown)
    {
        shown.Add(form);
        if (form is not AddPlayerToSessionForm) return true;
        form.Show();
        if (form.Controls.Find("txtPlayerName", true).Single().Text != "Ann") return false;
        ((Button)form.Controls.Find("btnStartSession", true).Single()).PerformClick();
        return form.DialogResult == DialogResult.OK;
    }

    [Fact]
    public void PlayStartedFromABookingBillsItsFixedPriceOvertimeAndDepositAndCompletesIt()
    {
        using var test = new TestServices();
        var services = test.Services;
        services.Tables.Insert(new SnookerTable { Name = "Table 1" });
        var table = services.Tables.GetAll().Single();
        var ann = services.Members.Insert(new Member { Name = "Ann", MembershipId = "M1" });
        DateTime start = DateTime.Today.AddMinutes((int)DateTime.Now.TimeOfDay.TotalMinutes);
        var booking = Booked(services, table, "Ann", start, ann.Id);
        var later = Booked(services, table, "Bob", start.AddHours(3));
        services.Configuration.SetConfigValue("ReservationOvertimeGraceMinutes", "10");
        services.Configuration.SetConfigValue("ReservationOvertimeRate", "2");
        var shown = new List<Form>();

        using var form = new ReservationsForm(services);
        form.Show();
        Pick(form, booking);
        Assert.True(form.StartPlaySelected(f => PressStart(f, shown)));
        Assert.IsType<SessionManagementForm>(shown.Last());
        Assert.Equal(ReservationStatus.Completed, services.Reservations.GetById(booking.Id).Status);
        Assert.Equal(SnookerTableStatus.InUse, services.Tables.GetById(table.Id).Status);

        var session = services.Sessions.GetAll().Single(s => s.PlayerName == "Ann");
        Assert.Equal((table.Id, 100m), (session.TableId, session.ReservationDepositCredit));
        session.EndTime = booking.ReservationEndTime.AddMinutes(30);
        var bill = BillingCalculator.CalculatePlayerBill(session, table, services.Configuration.GetClubConfiguration());
        Assert.Equal((300m, 40m, 340m), (bill.FixedReservationCost, bill.OvertimeCost, bill.TotalBill));

        Pick(form, later);
        Assert.False(form.StartPlaySelected(f => PressStart(f, shown)));
        Assert.Equal(2, shown.Count);
        Assert.Equal(ReservationStatus.Confirmed, services.Reservations.GetById(later.Id).Status);
    }
}
