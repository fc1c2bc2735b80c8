/*
 * Supplies the reservation-rules editor of the settings form with six fixed lists, each pairing
 * the label a user sees with the reservation enum value it stands for. The entries are plain
 * tuples held in static readonly fields, so one shared set serves every instance of the form.
 */
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;


namespace Snooker_Manager_POS.Forms;


public partial class SettingsForm : Form,
    ITableSettingsView, IMemberSettingsView,
    ICanteenSettingsView, IUserSettingsView {
    // Fixed option lists for the reservation-rules editor (display text, value).
    private static readonly (string Text, ReservationChargeBasis Value)[] ReservationChargeBasisOptions = new[] {
        ("Fixed price",    ReservationChargeBasis.Fixed),
        ("Per hour",       ReservationChargeBasis.PerHour)
    };
    /// <summary>
    /// The "Charge for extra time" label maps to GraceThenPerMinute; the grace part of that policy
    /// is not mentioned in the text shown.
    /// </summary>
    private static readonly (string Text, ReservationOvertimePolicy Value)[] ReservationOvertimePolicyOptions = new[] {
        ("Charge for extra time", ReservationOvertimePolicy.GraceThenPerMinute),
        ("Just warn me",          ReservationOvertimePolicy.WarnOnly)
    };
    /// <summary>
    /// These two choices apply to fixed-price bookings that end early: bill the whole booked
    /// amount, or bill only the time played.
    /// </summary>
    private static readonly (string Text, ReservationFixedEarlyEndPolicy Value)[] ReservationFixedEarlyEndPolicyOptions = new[] {
        ("Charge full booking amount", ReservationFixedEarlyEndPolicy.FullCharge),
        ("Charge only for time played", ReservationFixedEarlyEndPolicy.ProRata)
    };
    /// <summary>
    /// "Off" stands for ReservationDepositMode.None. The other two labels name the kind of booking
    /// the deposit applies to.
    /// </summary>
    private static readonly (string Text, ReservationDepositMode Value)[] ReservationDepositModeOptions = new[] {
        ("Off",              ReservationDepositMode.None),
        ("Fixed price bookings", ReservationDepositMode.Fixed),
        ("Per-hour bookings",    ReservationDepositMode.PerHour)
    };
    private static readonly (string Text, ReservationNoShowPolicy Value)[] ReservationNoShowPolicyOptions = new[] {
        ("Keep deposit (forfeit)", ReservationNoShowPolicy.Forfeit),
        ("Refund deposit",    ReservationNoShowPolicy.Refund)
    };
    /// <summary>
    /// Unlike the other lists, each of these three labels carries its own description after a dash.
    /// </summary>
    private static readonly (string Text, ReservationAutomationLevel Value)[] ReservationAutomationLevelOptions = new[] {
        ("Off — no automatic actions",   ReservationAutomationLevel.Off),
        ("Advise — show action prompts",  ReservationAutomationLevel.Advise),
        ("Auto — execute automatically",  ReservationAutomationLevel.Auto)
    };
}
