using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Snooker_Manager_POS.Models;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic
{
    public class ReservationManager
    {
        private readonly IReservationRepository _reservations;
        private readonly ISessionRepository _sessions;
        private readonly IMemberRepository _members;
        private readonly IConfigurationRepository? _configuration;
        private readonly ITableRepository? _tables;
        private readonly Func<DateTime> _clock;

        public ReservationManager(IReservationRepository reservations, ISessionRepository sessions, IMemberRepository members, Func<DateTime>? clock = null, IConfigurationRepository? configuration = null, ITableRepository? tables = null)
        {
            _reservations = reservations ?? throw new ArgumentNullException(nameof(reservations));
            _sessions = sessions ?? throw new ArgumentNullException(nameof(sessions));
            _members = members ?? throw new ArgumentNullException(nameof(members));
            _clock = clock ?? (() => DateTime.Now);
            _configuration = configuration;
            _tables = tables;
        }

        // The conflict checker can enforce a configurable gap between
        // consecutive bookings on the same table.
        private bool ReadGapEnabled()
        {
            var raw = _configuration?.GetConfigValue("ReservationGapEnabled", null);
            // Only a value that parses as true turns the gap on. A missing, null or malformed
            // value leaves it off.
            return raw != null && bool.TryParse(raw, out bool enabled) && enabled;
        }

        private int ReadGapMinutes()
        {
            var raw = _configuration?.GetConfigValue("ReservationGapMinutes", null);
            // If the value is missing or can't be parsed, this falls back to 10 minutes. It only
            // takes effect when ReadGapEnabled is true.
            return int.TryParse(raw, out int minutes) ? minutes : 10;
        }

        private int EffectiveGapMinutes() => ReadGapEnabled() ? ReadGapMinutes() : 0;

        public static bool MatchesTable(Reservation r, int tableId, string tableName)
        {
            if (r == null) return false;
            // The name is used as a fallback only for rows with no table id (TableId <= 0). A row
            // with a positive id that differs never matches by name, even when the names are
            // equal.
            return r.TableId == tableId || (r.TableId <= 0 && !string.IsNullOrEmpty(r.TableName) && r.TableName == tableName);
        }

        // A Confirmed reservation starts blocking the table 60 minutes before
        // its scheduled start (the auto-hold window), so the table shows as
        // Reserved without a manual hold. It stops blocking at its scheduled
        // end.
        public Reservation? GetBlockingReservation(int tableId, string tableName)
        {
            var now = _clock();
            // Reservations up to 12 hours before now are fetched so that a booking which started
            // earlier and is still running can block the table.
            var upcoming = _reservations.GetUpcoming(now.AddHours(-12));
            return upcoming
                .Where(r => r.Status == ReservationStatus.Confirmed)
                .Where(r => MatchesTable(r, tableId, tableName))
                .Where(r => r.ReservationTime.AddMinutes(-60) <= now && now < r.ReservationEndTime)
                .OrderBy(r => r.ReservationTime)
                .FirstOrDefault();
        }

        public bool IsTableOccupied(int tableId, string tableName)
        {
            var active = _sessions.GetAllActive();
            var held = _sessions.GetHeld();
            // An active session or a held session both count. A match is either by id, or by name
            // when the name is not empty.
            return active.Any(s => s.TableId == tableId || (!string.IsNullOrEmpty(tableName) && s.TableName == tableName))
                || held.Any(s => s.TableId == tableId || (!string.IsNullOrEmpty(tableName) && s.TableName == tableName));
        }

        public Member? ResolveMember(Reservation r)
        {
            if (r == null) return null;
            if (r.MemberId.HasValue)
            {
                // A MemberId takes precedence. The name lookup is not tried even if GetById
                // returns null.
                return _members.GetById(r.MemberId.Value);
            }
            if (!string.IsNullOrEmpty(r.CustomerName))
            {
                return _members.GetByName(r.CustomerName);
            }
            return null;
        }

        public bool MarkNoShow(Reservation r, IDbTransaction? tx = null)
        {
            if (r == null) return false;
            if (!Reservation.CanTransition(r.Status, ReservationStatus.NoShow)) return false;
            // A no-show is only allowed once the booked end has passed, not when the hold expires.
            if (_clock() < r.ReservationEndTime) return false;
            // This is a compare-and-set against the status that was read. The in-memory object
            // changes only when the stored row did, so a concurrent change wins.
            bool changed = _reservations.TryTransitionStatus(r.Id, r.Status, ReservationStatus.NoShow, tx);
            if (changed) r.Status = ReservationStatus.NoShow;
            return changed;
        }

        // Single table/time conflict check used by every write path
        // (reservation save, reschedule) so they can never disagree. Conflict =
        // a Confirmed booking on the same table that overlaps the candidate
        // window expanded by the configured gap. With the gap off, back-to-back
        // bookings (end == next start) don't conflict; a non-zero gap forces at
        // least `EffectiveGapMinutes()` between consecutive bookings.
        // `excludeReservationId` skips the row being edited/moved so it doesn't
        // collide with itself.
        public ConflictCheckResult CheckConflict(int tableId, string tableName, DateTime startTime, int durationMinutes, int? excludeReservationId = null)
        {
            // The window is half-open, [start, end), so a booking ending at 18:00 and another
            // starting at 18:00 do not overlap when the gap is 0.
            DateTime endTime = startTime.AddMinutes(durationMinutes);
            int gap = EffectiveGapMinutes();
            var colliding = _reservations.GetAll()
                .Where(res => res.Status == ReservationStatus.Confirmed)
                .Where(res => MatchesTable(res, tableId, tableName))
                .Where(res => !excludeReservationId.HasValue || res.Id != excludeReservationId.Value)
                .Where(res => startTime < res.ReservationEndTime.AddMinutes(gap) && endTime.AddMinutes(gap) > res.ReservationTime)
                .FirstOrDefault();
            return colliding != null ? ConflictCheckResult.Conflict(colliding) : ConflictCheckResult.NoConflict();
        }

        // Staff moving a reservation to a new start/duration. Re-checks the
        // table/time conflict against all other Confirmed bookings. Without a
        // conflict, a Confirmed or Available reservation is updated in place;
        // on conflict the collision is reported along with whether a shorter
        // duration would fit in the gap, and which other tables are free at
        // the same time.
        public RescheduleResult Reschedule(int reservationId, DateTime newStart, int? newDurationMinutes = null, IDbTransaction? transaction = null)
        {
            var existing = _reservations.GetById(reservationId);
            if (existing == null) return RescheduleResult.NotFound();

            int duration = newDurationMinutes ?? existing.DurationMinutes;
            // The reservation's own id is excluded so that moving it never conflicts with its old
            // slot.
            var conflict = CheckConflict(existing.TableId, existing.TableName, newStart, duration, excludeReservationId: reservationId);
            if (!conflict.HasConflict)
            {
                // This status check runs only after the conflict check. A reservation with any
                // other status reports NotFound instead of updating.
                if (existing.Status != ReservationStatus.Confirmed && existing.Status != ReservationStatus.Pending) return RescheduleResult.NotFound();
                existing.ReservationTime = newStart;
                existing.DurationMinutes = duration;
                _reservations.Update(existing, transaction);
                return RescheduleResult.Ok(existing);
            }

            var colliding = conflict.CollidingReservation!;
            int gap = EffectiveGapMinutes();
            // This is the latest end that still leaves the gap before the colliding booking.
            DateTime latestStart = colliding.ReservationTime.AddMinutes(-gap);
            // Example: newStart 18:00, colliding booking at 19:30, gap 10. The latest end is
            // 19:20, so 80 minutes is suggested. The value is null when no positive span exists.
            int? suggested = latestStart > newStart ? (int?)Math.Floor((latestStart - newStart).TotalMinutes) : null;
            // Any other table that's free at this window (no Confirmed
            // reservation overlaps it) is a valid alternate to rebook on.
            var alternates = new List<int>();
            // With no table repository, the list of alternates is always empty.
            foreach (var table in _tables?.GetAll() ?? new List<SnookerTable>())
            {
                if (table.Id == existing.TableId) continue;
                // No excludeReservationId is passed here. The moved booking sits on its own table,
                // which the loop already skips.
                if (!CheckConflict(table.Id, table.Name, newStart, duration).HasConflict)
                {
                    alternates.Add(table.Id);
                }
            }
            return RescheduleResult.Conflict(colliding, suggested, alternates);
        }

        // Early-end charge. When the patron settles before the booked block
        // runs out, apply the club's early-end policy (ProRata scales the
        // price down; any other value keeps the full charge).
        public static decimal CalculateEarlyEndCharge(decimal bookingPrice, int bookedMinutes, int actualMinutesPlayed, string earlyEndPolicy)
        {
            // A duration that is zero or negative would divide by zero, so the full price is kept.
            if (bookedMinutes <= 0) return bookingPrice;
            if (string.Equals(earlyEndPolicy, "ProRata", StringComparison.OrdinalIgnoreCase))
            {
                // The minutes are clamped to [0, booked], so a pro-rata charge never exceeds the
                // booking price. For example, 40 minutes of 60 at 30.00 gives 20.00.
                int clamped = Math.Max(0, Math.Min(actualMinutesPlayed, bookedMinutes));
                return Math.Round(bookingPrice * clamped / bookedMinutes, 2);
            }
            return bookingPrice;
        }

        // Overtime charge. Minutes played past the booked end (after the
        // grace period) billed at the club's per-minute rate.
        public static decimal CalculateOvertimeCharge(DateTime bookedEndTime, DateTime actualEndTime, int graceMinutes, decimal overtimeRatePerMinute)
        {
            if (actualEndTime <= bookedEndTime) return 0m;
            // Grace minutes are subtracted before billing. For example, 25 minutes over with 10
            // minutes of grace at 0.50 per minute gives 7.50. The result is not rounded.
            double minutesOver = Math.Max(0, (actualEndTime - bookedEndTime).TotalMinutes - graceMinutes);
            return (decimal)minutesOver * overtimeRatePerMinute;
        }

        // Copies the booking's fields onto the PlayerSession built for it, so
        // overtime/early-end billing has the booked end/duration and any
        // deposit credit survives to close. ChargeBasis is not stored on the
        // session.
        public static void PopulateSessionReservationFields(PlayerSession session, Models.Reservation? reservation)
        {
            if (session == null || reservation == null) return;

            // A deposit of zero or less is stored as null, not 0. The deposit method is dropped
            // along with it.
            session.ReservationDepositCredit = reservation.DepositPaid > 0 ? reservation.DepositPaid : (decimal?)null;
            session.ReservationDepositMethod = reservation.DepositPaid > 0 ? reservation.DepositMethod : null;

            if (reservation.IsPerHour)
            {
                // PerHour bookings bill from real clock time at close; never
                // carry the booked figures.
                session.ReservationFixedPrice = null;
                session.ReservationBookedEndTime = null;
                session.ReservationBookedDurationMinutes = null;
                return;
            }

            // A negative booking price is floored at 0.
            session.ReservationFixedPrice = Math.Max(0m, reservation.BookingPrice);
            session.ReservationBookedDurationMinutes = reservation.DurationMinutes > 0 ? reservation.DurationMinutes : (int?)null;
            try
            {
                // AddMinutes throws outside the DateTime range, and in that case the booked end is
                // left null.
                var bookedEnd = reservation.ReservationTime.AddMinutes(reservation.DurationMinutes);
                // A booked end at or before the session start is treated as unknown.
                session.ReservationBookedEndTime = bookedEnd > session.StartTime ? bookedEnd : null;
            }
            catch (ArgumentOutOfRangeException)
            {
                session.ReservationBookedEndTime = null;
            }
        }

        // Pure detection for the periodic reservation-lifecycle tick.
        // Evaluates the upcoming/recent reservation list against `now` and
        // reports time-driven actions that should be surfaced once (deduped by
        // caller). Takes `now` as a parameter so it stays testable with a
        // fixed clock.
        public IReadOnlyList<DueAction> GetDueActions(DateTime now)
        {
            var actions = new List<DueAction>();
            // Looking back one day keeps bookings that are past their start time but are still
            // Confirmed.
            var candidates = _reservations.GetUpcoming(now.AddDays(-1));
            int holdMinutes = 15;
            if (_configuration != null)
            {
                // The 15 minute default applies only when there is no configuration repository.
                holdMinutes = _configuration.GetClubConfiguration().ReservationHoldMinutes;
            }

            foreach (var r in candidates)
            {
                if (r.Status != ReservationStatus.Confirmed) continue;

                DateTime holdWindowEnd = r.ReservationTime.AddMinutes(holdMinutes);
                // The expiry check comes first, so a booking can never raise both actions. A
                // booking that has not yet expired only alerts when its start falls within the
                // next 30 minutes, exclusive of now.
                if (now >= holdWindowEnd)
                {
                    actions.Add(new DueAction
                    {
                        ActionType = DueActionType.HoldExpiredNoShowCandidate,
                        Reservation = r,
                        Description = $"{r.CustomerName} on {r.TableName} — hold expired at {holdWindowEnd:HH:mm} (booked {r.ReservationTime:HH:mm})"
                    });
                }
                else if (r.ReservationTime > now && r.ReservationTime <= now.AddMinutes(30))
                {
                    actions.Add(new DueAction
                    {
                        ActionType = DueActionType.UpcomingBookingAlert,
                        Reservation = r,
                        Description = $"{r.CustomerName} on {r.TableName} at {r.ReservationTime:HH:mm}"
                    });
                }
            }
            return actions.AsReadOnly();
        }
    }

    public class ConflictCheckResult
    {
        public bool HasConflict { get; }
        public Reservation? CollidingReservation { get; }
        private ConflictCheckResult(bool hasConflict, Reservation? collidingReservation)
        {
            HasConflict = hasConflict;
            CollidingReservation = collidingReservation;
        }
        public static ConflictCheckResult NoConflict() => new(false, null);
        public static ConflictCheckResult Conflict(Reservation collidingReservation) => new(true, collidingReservation);
    }

    public class RescheduleResult
    {
        public bool Success { get; }
        public Reservation? Updated { get; }
        public Reservation? CollidingReservation { get; }
        public int? SuggestedShortenedDurationMinutes { get; }
        public List<int> AlternateTableIds { get; }

        private RescheduleResult(bool success, Reservation? updated, Reservation? collidingReservation, int? suggestedShortenedDurationMinutes, List<int> alternateTableIds)
        {
            Success = success;
            Updated = updated;
            CollidingReservation = collidingReservation;
            SuggestedShortenedDurationMinutes = suggestedShortenedDurationMinutes;
            AlternateTableIds = alternateTableIds;
        }

        /// <summary>
        /// Every result carries a non-null list of alternates, so callers can enumerate it without
        /// a null check.
        /// </summary>
        public static RescheduleResult Ok(Reservation updated) => new(true, updated, null, null, new List<int>());
        public static RescheduleResult Conflict(Reservation collidingReservation, int? suggestedShortenedDurationMinutes, List<int> alternateTableIds) => new(false, null, collidingReservation, suggestedShortenedDurationMinutes, alternateTableIds);
        public static RescheduleResult NotFound() => new(false, null, null, null, new List<int>());
    }

    // A time-driven reservation event surfaced by the periodic lifecycle
    // tick, for the UI/coordinator to act on once (deduped by caller).
    public sealed class DueAction
    {
        public DueActionType ActionType { get; init; }
        public Reservation? Reservation { get; init; }
        public string Description { get; init; } = string.Empty;
    }
}
