/*
 * Builds the text and color for each table's button on the table grid, one entry per table in id
 * order. It loads all tables once, plus reservations from 15 minutes before the current time. Each
 * table is then classed as in use, reserved within the next 15 minutes, or available. Available
 * tables may also show the time of a later reservation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    public class TableManager
    {
        private readonly ITableRepository _tables;
        private readonly IReservationRepository _reservations;

        /// <summary>
        /// Both repositories come from the same database service: tables through RepositoryHelpers,
        /// and reservations through its connection factory.
        /// </summary>
        public TableManager(IDatabaseService dbService)
        {
            _tables = RepositoryHelpers.TablesFor(dbService);
            _reservations = new ReservationRepository(dbService.GetConnection);
        }

        /// <summary>
        /// Passing currentTime fixes "now" for the classification; otherwise DateTime.Now is used.
        /// If the table repository returns null, the method returns an empty list.
        /// </summary>
        public List<TableButtonViewModel> GetTableButtonStates(DateTime? currentTime = null)
        {
            var states = new List<TableButtonViewModel>();
            var tables = _tables.GetAll();

            if (tables == null) return states;

            var now = currentTime ?? DateTime.Now;
            // Reservations are fetched once for all tables, starting 15 minutes back, so a booking
            // whose time has just passed still marks its table as reserved.
            var upcoming = _reservations.GetUpcoming(now.AddMinutes(-15));
            foreach (var table in tables.OrderBy(t => t.Id))
            {
                var buttonText = table.IsSpecial ? (table.Name ?? string.Empty) + " (Special)" : table.Name ?? string.Empty;
                if (table.GameCategory == TableGameCategory.Billiards)
                    buttonText += " [Billiards]";
                Color buttonColor;
                string stateText;

                if (table.Status == SnookerTableStatus.InUse)
                {
                    buttonColor = AppTheme.GreenColor;
                    var playerNamesList = string.Join(", ", table.ActiveSessions.Select(p => p.PlayerName));
                    // Names longer than 25 characters are cut to 22 plus "...", giving exactly 25
                    // characters.
                    if (playerNamesList.Length > 25) playerNamesList = playerNamesList.Substring(0, 22) + "...";
                    
                    // Determine mode to display
                    string modeStr = "Timed";
                    // The mode comes only from the first session. A billiard game type takes
                    // precedence over the billing mode, and a table with no sessions shows
                    // "Timed".
                    var firstPlayer = table.ActiveSessions.FirstOrDefault();
                    if (firstPlayer != null)
                    {
                        if (firstPlayer.BilliardGameType.HasValue)
                        {
                            modeStr = firstPlayer.BilliardGameType.Value.ToString();
                        }
                        else
                        {
                            modeStr = firstPlayer.BillingMode == TableBillingMode.PerFrame ? "Frames" : "Timed";
                        }
                    }

                    stateText = $"{buttonText} ({modeStr})\nIn Use\n{playerNamesList}";
                }
                else
                {
                    // The earliest reservation for this table, by id or name, that is no more than
                    // 15 minutes old.
                    var upcomingReservation = upcoming
                        .Where(r => ReservationManager.MatchesTable(r, table.Id, table.Name) && r.ReservationTime >= now.AddMinutes(-15))
                        .OrderBy(r => r.ReservationTime)
                        .FirstOrDefault();
                    var availableColor = table.GameCategory == TableGameCategory.Billiards
                        ? Color.SteelBlue
                        : AppTheme.AccentColor;
                    if (upcomingReservation != null)
                    {
                        // With now at 18:00, a reservation at 17:50 or 18:10 turns the button
                        // orange. One at 18:20 leaves it available, showing "(Next: 18:20)".
                        if (upcomingReservation.ReservationTime <= now.AddMinutes(15))
                        {
                            buttonColor = Color.Orange;
                            stateText = $"{buttonText}\nRESERVED\n{upcomingReservation.CustomerName}\n@ {upcomingReservation.ReservationTime:t}";
                        }
                        else
                        {
                            buttonColor = availableColor;
                            stateText = $"{buttonText}\nAvailable\n(Next: {upcomingReservation.ReservationTime:t})";
                        }
                    }
                    else
                    {
                        buttonColor = availableColor;
                        stateText = $"{buttonText}\nAvailable";
                    }
                }
                states.Add(new TableButtonViewModel(table, stateText, buttonColor));
            }
            return states;
        }
    }
}
