/*
 * Turns a list of reservations into display rows in four steps. It keeps the rows whose start
 * falls inside the date window, then applies the category filter. It sorts by start time and
 * finally maps each reservation to string-formatted columns. Nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// UI-free builder for the reservation records grid: given the category
    /// dropdown ("All"/"Upcoming"/"No-Shows"/"Completed"/"Cancelled"), a date
    /// window, and the current time, filters and orders the rows for the UI
    /// to render. <paramref name="from"/>/<paramref name="to"/> are inclusive
    /// bounds.
    /// </summary>
    public static class ReservationReportBuilder
    {
        public const string CategoryAll = "All";
        public const string CategoryUpcoming = "Upcoming";
        public const string CategoryNoShows = "No-Shows";
        public const string CategoryCompleted = "Completed";
        public const string CategoryCancelled = "Cancelled";

        public static readonly string[] CategoryOptions = { CategoryAll, CategoryUpcoming, CategoryNoShows, CategoryCompleted, CategoryCancelled };

        public sealed class ReservationReportRow
        {
            public string Date { get; init; } = "";
            public string Customer { get; init; } = "";
            public string Table { get; init; } = "";
            public string Duration { get; init; } = "";
            public string Basis { get; init; } = "";
            public decimal Price { get; init; }
            public string Status { get; init; } = "";
            /// <summary>
            /// Keeps the raw start time next to the culture-formatted Date text. Because it is
            /// internal, only code in this assembly can read it.
            /// </summary>
            internal DateTime SortableDate { get; init; }
        }

        public static List<ReservationReportRow> Build(IEnumerable<Reservation> reservations, string category, DateTime from, DateTime to, DateTime now)
        {
            // A null sequence is treated as empty. Both bounds count, so a booking starting
            // exactly at `to` is included.
            var inWindow = (reservations ?? Enumerable.Empty<Reservation>()).Where(r => r.ReservationTime >= from && r.ReservationTime <= to);

            // "All" and any unrecognised category string fall through to the whole window.
            // Upcoming also needs a start at or after `now`, so a Pending booking from an hour ago
            // is dropped.
            IEnumerable<Reservation> filtered = category switch
            {
                CategoryUpcoming => inWindow.Where(r => (r.Status == ReservationStatus.Pending || r.Status == ReservationStatus.Confirmed) && r.ReservationTime >= now),
                CategoryNoShows => inWindow.Where(r => r.Status == ReservationStatus.NoShow),
                CategoryCompleted => inWindow.Where(r => r.Status == ReservationStatus.Completed),
                CategoryCancelled => inWindow.Where(r => r.Status == ReservationStatus.Cancelled),
                _ => inWindow
            };

            // Upcoming lists the soonest booking first; every other category shows the newest
            // first.
            var ordered = category == CategoryUpcoming
                ? filtered.OrderBy(r => r.ReservationTime)
                : filtered.OrderByDescending(r => r.ReservationTime);

            // The "g" format uses the current culture's short date and time. Blank or whitespace
            // names show as "N/A".
            return ordered.Select(r => new ReservationReportRow
            {
                SortableDate = r.ReservationTime,
                Date = r.ReservationTime.ToString("g"),
                Customer = string.IsNullOrWhiteSpace(r.CustomerName) ? "N/A" : r.CustomerName,
                Table = string.IsNullOrWhiteSpace(r.TableName) ? "N/A" : r.TableName,
                Duration = $"{r.DurationMinutes} min",
                Basis = FormatBasis(r.ChargeBasis),
                Price = r.BookingPrice,
                Status = r.Status.ToString()
            }).ToList();
        }

        public static string FormatBasis(string chargeBasis)
        {
            // The match ignores case. Anything other than "PerHour", including null or empty,
            // displays as "Fixed".
            return string.Equals(chargeBasis, "PerHour", StringComparison.OrdinalIgnoreCase) ? "Per Hour" : "Fixed";
        }
    }
}
