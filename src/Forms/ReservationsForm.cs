using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// The reservations screen, opened from the dashboard: books a table for a customer at a time
    /// and length, lists the bookings still to be resolved, and reschedules, starts play on,
    /// cancels, marks a no-show or deletes the one picked. A deposit taken at booking goes into
    /// the cashbook; the bill that the booking's play ends in counts it as paid.
    /// </summary>
    public partial class ReservationsForm : Form
    {
        private readonly IAppServices _services;
        private readonly ReservationManager _manager;
        private readonly ClubConfiguration _config;

        public ReservationsForm(IAppServices services)
        {
            _services = services ?? throw new ArgumentNullException(nameof(services));
            _manager = _services.CreateReservationManager();
            _config = _services.Configuration.GetClubConfiguration();

            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);

            cmbTable.DisplayMember = nameof(SnookerTable.Name);
            cmbTable.DataSource = _services.Tables.GetAll();
            var members = new AutoCompleteStringCollection();
            members.AddRange(_services.Members.GetAll().Where(m => m.IsArchived == 0).Select(m => m.Name).ToArray());
            txtCustomer.AutoCompleteCustomSource = members;
            dtpStart.Value = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
            cmbChargeBasis.DataSource = Enum.GetValues(typeof(ReservationChargeBasis));
            cmbChargeBasis.SelectedItem = _config.ReservationDefaultChargeBasis;
            cmbDepositMethod.SelectedIndex = 0;
            ApplyChargeBasisRules();

            cmbChargeBasis.SelectedIndexChanged += (s, e) => ApplyChargeBasisRules();
            dgvReservations.SelectionChanged += (s, e) => ShowSelectedSlot();
            btnBook.Click += (s, e) => BookTable();
            btnReschedule.Click += (s, e) => RescheduleSelected();
            btnStartPlay.Click += (s, e) => StartPlaySelected(form => form.ShowDialog(this) == DialogResult.OK);
            btnCancelBooking.Click += (s, e) => CancelSelected();
            btnNoShow.Click += (s, e) => MarkSelectedNoShow();
            btnDelete.Click += BtnDelete_Click;
            LoadReservations();
        }

        private Reservation? SelectedReservation => dgvReservations.CurrentRow?.DataBoundItem as Reservation;

        private ReservationChargeBasis ChargeBasis => (ReservationChargeBasis)cmbChargeBasis.SelectedItem;

        /// <summary>
        /// Every booking not yet resolved (pending or confirmed, however old), soonest first.
        /// </summary>
        internal void LoadReservations()
        {
            dgvReservations.DataSource = _services.Reservations.GetUpcoming(DateTime.MinValue).OrderBy(r => r.ReservationTime).ToList();
        }

        /// <summary>
        /// A price is asked only for a fixed-price booking; a deposit only where the settings'
        /// deposit rule names the booking's charge basis, and then it is the rule's amount.
        /// </summary>
        private void ApplyChargeBasisRules()
        {
            nudPrice.Enabled = ChargeBasis == ReservationChargeBasis.Fixed;
            bool depositAllowed = (_config.ReservationDepositMode == ReservationDepositMode.Fixed && ChargeBasis == ReservationChargeBasis.Fixed)
                || (_config.ReservationDepositMode == ReservationDepositMode.PerHour && ChargeBasis == ReservationChargeBasis.PerHour);
            nudDeposit.Enabled = cmbDepositMethod.Enabled = depositAllowed;
            nudDeposit.Value = depositAllowed ? Math.Min(nudDeposit.Maximum, Math.Max(0m, _config.ReservationDepositAmount)) : 0m;
        }

        /// <summary>
        /// The picked booking's start and length go into the fields, ready to be changed for a
        /// reschedule.
        /// </summary>
        private void ShowSelectedSlot()
        {
            if (SelectedReservation is not Reservation r) return;
            dtpStart.Value = r.ReservationTime;
            nudDuration.Value = Math.Min(nudDuration.Maximum, Math.Max(nudDuration.Minimum, r.DurationMinutes));
        }

        /// <summary>
        /// Saves a confirmed booking from the fields, unless it overlaps another booking of the
        /// table. A customer name that is a member's links the booking to that member.
        /// </summary>
        internal bool BookTable()
        {
            if (cmbTable.SelectedItem is not SnookerTable table || string.IsNullOrWhiteSpace(txtCustomer.Text))
            {
                Warn("Pick a table and enter the customer's name.");
                return false;
            }
            var conflict = _manager.CheckConflict(table.Id, table.Name, dtpStart.Value, (int)nudDuration.Value);
            if (conflict.HasConflict)
            {
                Warn($"{table.Name} is already booked then: {conflict.CollidingReservation}.");
                return false;
            }

            var reservation = new Reservation
            {
                TableId = table.Id,
                TableName = table.Name,
                CustomerName = txtCustomer.Text.Trim(),
                PhoneNumber = txtPhone.Text.Trim(),
                ReservationTime = dtpStart.Value,
                DurationMinutes = (int)nudDuration.Value,
                ChargeBasis = ChargeBasis.ToString(),
                BookingPrice = nudPrice.Enabled ? nudPrice.Value : 0m,
                Status = ReservationStatus.Confirmed,
                DepositPaid = nudDeposit.Enabled ? nudDeposit.Value : 0m
            };
            reservation.MemberId = _manager.ResolveMember(reservation)?.Id;
            if (reservation.DepositPaid > 0)
            {
                reservation.DepositMethod = cmbDepositMethod.SelectedItem as string;
                reservation.DepositCollectedAt = DateTime.Now;
            }

            InTransaction(_services, transaction =>
            {
                _services.Reservations.Insert(reservation, transaction);
                if (reservation.DepositPaid > 0)
                    _services.Cashbook.Insert(DepositEntry(reservation, reservation.DepositMethod == "Bank" ? CashFlowType.BankIn : CashFlowType.In,
                        "Reservation Deposit", "Deposit"), transaction);
                return true;
            });
            txtCustomer.Clear();
            txtPhone.Clear();
            LoadReservations();
            return true;
        }

        /// <summary>
        /// Moves the picked booking to the start and length in the fields. A clash is reported
        /// with the length that would still fit and the tables free at that time.
        /// </summary>
        internal bool RescheduleSelected()
        {
            if (SelectedReservation is not Reservation r) return false;
            var result = _manager.Reschedule(r.Id, dtpStart.Value, (int)nudDuration.Value);
            if (!result.Success)
            {
                if (result.CollidingReservation == null)
                {
                    Warn("This booking can no longer be moved.");
                    return false;
                }
                var message = $"That time clashes with {result.CollidingReservation}.";
                if (result.SuggestedShortenedDurationMinutes is int fits)
                    message += $"\n{fits} minutes would still fit.";
                if (result.AlternateTableIds.Count > 0)
                    message += "\nFree then: " + string.Join(", ", _services.Tables.GetAll().Where(t => result.AlternateTableIds.Contains(t.Id)).Select(t => t.Name));
                Warn(message);
                return false;
            }
            LoadReservations();
            return true;
        }

        /// <summary>
        /// Starts play on the picked booking's table, if it is free, as the table's screen starts a
        /// table: the booking's customer is filled in, the new session carries the booking's
        /// charges and deposit, and the table's screen saves it and then opens on it. The booking
        /// is then completed, so the tick no longer counts it as an unclaimed hold.
        /// </summary>
        internal bool StartPlaySelected(Func<Form, bool> showDialog)
        {
            if (SelectedReservation is not Reservation r) return false;
            var table = _services.Tables.GetAll().FirstOrDefault(t => ReservationManager.MatchesTable(r, t.Id, t.Name));
            if (table == null || !Reservation.CanTransition(r.Status, ReservationStatus.Completed) || _manager.IsTableOccupied(table.Id, table.Name))
            {
                Warn("Only a confirmed booking on a free table can be started.");
                return false;
            }

            using var addPlayer = new AddPlayerToSessionForm(_config.DefaultBillingMode, isFirstPlayerOnTable: true, table, _services);
            addPlayer.PrefillFromReservation(r, _manager.ResolveMember(r));
            if (!showDialog(addPlayer)) return false;
            using var tableScreen = new SessionManagementForm(table, _services);
            tableScreen.AddSessions(addPlayer.NewSessions);
            bool started = _manager.IsTableOccupied(table.Id, table.Name);
            if (started) _services.Reservations.TryTransitionStatus(r.Id, r.Status, ReservationStatus.Completed);
            LoadReservations();
            if (started) showDialog(tableScreen);
            return started;
        }

        /// <summary>
        /// Cancels the picked booking; a deposit taken for it is handed back.
        /// </summary>
        internal bool CancelSelected()
        {
            if (SelectedReservation is not Reservation r) return false;
            bool cancelled = Resolve(_services, r, refund: true, transaction =>
            {
                if (!Reservation.CanTransition(r.Status, ReservationStatus.Cancelled)) return false;
                r.Status = ReservationStatus.Cancelled;
                return true;
            });
            LoadReservations();
            return cancelled;
        }

        /// <summary>
        /// Marks the picked booking a no-show once its booked time is over.
        /// </summary>
        internal bool MarkSelectedNoShow()
        {
            if (SelectedReservation is not Reservation r) return false;
            if (!MarkNoShow(_services, _manager, r, _config))
            {
                Warn("A booking becomes a no-show only once its booked time is over.");
                return false;
            }
            LoadReservations();
            return true;
        }

        /// <summary>
        /// Removes the picked booking altogether, as one made by mistake.
        /// </summary>
        internal bool DeleteSelected()
        {
            if (SelectedReservation is not Reservation r) return false;
            _services.Reservations.Delete(r.Id);
            LoadReservations();
            return true;
        }

        private void BtnDelete_Click(object? sender, EventArgs e)
        {
            if (SelectedReservation is Reservation r &&
                MessageBox.Show($"Delete the booking {r}? A deposit taken for it is not refunded: use Cancel for that.",
                    "Delete Booking", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                DeleteSelected();
        }

        /// <summary>
        /// A no-show keeps or refunds the deposit as the settings' no-show rule says.
        /// </summary>
        internal static bool MarkNoShow(IAppServices services, ReservationManager manager, Reservation r, ClubConfiguration config) =>
            Resolve(services, r, config.ReservationNoShowPolicy == ReservationNoShowPolicy.Refund, transaction => manager.MarkNoShow(r, transaction));

        /// <summary>
        /// The dashboard's due-action tick, by the settings' automation level: Off does nothing,
        /// Advise tells of each due action once, Auto also marks the no-shows itself. Returns
        /// whether the reservations module is on.
        /// </summary>
        internal static bool ActOnDueActions(IAppServices services, DateTime now, ISet<(int, DueActionType)> announced)
        {
            // The two keys are read alone, as the configuration reads them (module on by default,
            // automation off by default): the tick runs every few seconds, and the whole club
            // configuration is loaded only when there is something to act on.
            var configuration = services.Configuration;
            bool moduleEnabled = !bool.TryParse(configuration.GetConfigValue("ReservationsModuleEnabled"), out bool enabled) || enabled;
            if (!moduleEnabled || !Enum.TryParse(configuration.GetConfigValue("ReservationAutomationLevel"), out ReservationAutomationLevel level)
                || level == ReservationAutomationLevel.Off)
                return moduleEnabled;

            var config = configuration.GetClubConfiguration();

            var manager = services.CreateReservationManager();
            var lines = new List<string>();
            foreach (var action in manager.GetDueActions(now))
            {
                if (config.ReservationAutomationLevel == ReservationAutomationLevel.Auto
                    && action.ActionType == DueActionType.HoldExpiredNoShowCandidate
                    && MarkNoShow(services, manager, action.Reservation!, config))
                    lines.Add("Marked a no-show: " + action.Description);
                else if (announced.Add((action.Reservation!.Id, action.ActionType)))
                    lines.Add(action.ActionType == DueActionType.UpcomingBookingAlert ? "Coming up: " + action.Description : action.Description);
            }
            if (lines.Count > 0)
                services.Notifications.ShowMessage(string.Join("\n", lines), "Reservations", NotificationType.Information);
            return true;
        }

        /// <summary>
        /// Ends a booking: changes its status, records what became of its deposit (handed back
        /// through the cashbook by the channel it came in, or kept) and saves it, all at once.
        /// </summary>
        private static bool Resolve(IAppServices services, Reservation r, bool refund, Func<IDbTransaction, bool> changeStatus) =>
            InTransaction(services, transaction =>
            {
                if (!changeStatus(transaction)) return false;
                if (r.DepositPaid > 0)
                {
                    r.DepositOutcome = refund ? "Refunded" : "Forfeited";
                    if (refund)
                        services.Cashbook.Insert(DepositEntry(r, r.DepositMethod == "Bank" ? CashFlowType.BankOut : CashFlowType.Out,
                            "Reservation Deposit Refund", "Deposit refund"), transaction);
                }
                services.Reservations.Update(r, transaction);
                return true;
            });

        private static CashbookEntry DepositEntry(Reservation r, CashFlowType flow, string category, string what) => new CashbookEntry
        {
            Amount = r.DepositPaid,
            FlowType = flow,
            Category = category,
            Description = $"{r.CustomerName} - {r.TableName} - {what} for {r.ReservationTime:g}"
        };

        private static bool InTransaction(IAppServices services, Func<IDbTransaction, bool> work)
        {
            using var connection = services.Database.GetConnection();
            using var transaction = connection.BeginTransaction();
            if (!work(transaction)) return false;
            transaction.Commit();
            return true;
        }

        private void Warn(string message) => _services.Notifications.ShowMessage(message, "Reservations", NotificationType.Warning);
    }
}
