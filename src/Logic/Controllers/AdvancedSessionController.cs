using System;
using System.Linq;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers
{
    /// <summary>
    /// Encapsulates the UI-independent actions on an Advanced (head-to-head) table
    /// session: cancelling it, changing stakes, and ending a match. The form forwards
    /// its buttons here and applies the returned outcome to its own UI.
    /// </summary>
    public sealed class AdvancedSessionController
    {
        private readonly IMemberRepository _members;
        private readonly ISessionRepository _sessions;
        private readonly IDatabaseService _database;
        private readonly ILogger _logger;

        public AdvancedSessionController(IAppServices services)
        {
            if (services == null) throw new ArgumentNullException(nameof(services));

            _members = services.Members;
            _sessions = services.Sessions;
            _database = services.Database;
            _logger = services.Logger;
        }

        /// <summary>
        /// Cancels the active advanced session and releases the table.
        /// </summary>
        public SessionControllerOutcome CancelSeries(SnookerTable table, IAdvancedSessionView view)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (view == null) throw new ArgumentNullException(nameof(view));

            if (!view.ConfirmCancelSeries())
            {
                return SessionControllerOutcome.NoChange;
            }

            try
            {
                // A copy of the session list is passed so clearing it afterwards does not change
                // what the processor is working on.
                AdvancedGameProcessor.CancelAdvancedSessions(_database, _members, _sessions, table, table.ActiveSessions.ToList());
            }
            catch (Exception ex)
            {
                // On failure the in-memory table is left untouched, so it still shows as occupied.
                _logger.LogError("Cancel of advanced session failed.", ex);
                view.Notify("Cancel Failed", "Could not cancel the session.\n\nError: " + ex.Message, NotificationType.Error);
                return SessionControllerOutcome.NoChange;
            }

            // Release the in-memory table.
            table.ActiveSessions.Clear();
            // This runs only after the database update succeeded, keeping memory and storage in
            // step.
            table.Status = SnookerTableStatus.Available;
            return SessionControllerOutcome.CloseForm;
        }

        /// <summary>
        /// Changes the stakes for an in-progress advanced series (only allowed before
        /// the first frame is played).
        /// </summary>
        public SessionControllerOutcome ChangeStakes(SnookerTable table, IAdvancedSessionView view)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (view == null) throw new ArgumentNullException(nameof(view));

            if (!table.ActiveSessions.Any())
            {
                view.Notify("Operation Failed", "No active session found to update stakes.", NotificationType.Warning);
                return SessionControllerOutcome.NoChange;
            }

            // The first session's player is the one shown in the stakes prompt; all sessions then
            // get the same stakes.
            var firstSession = table.ActiveSessions[0];
            var member = _members.GetById(firstSession.MemberId);
            if (member == null)
            {
                view.Notify("Operation Failed", "Unable to find the selected player record.", NotificationType.Warning);
                return SessionControllerOutcome.NoChange;
            }

            // Sessions whose member cannot be found are skipped, so they do not block the change.
            var sessionMembers = table.ActiveSessions
                .Select(s => _members.GetById(s.MemberId))
                .Where(m => m != null)
                .Cast<Member>()
                .ToList();

            // Once any player in the series has played a match, the stakes are locked.
            if (sessionMembers.Any(AdvancedGameProcessor.HasPlayedAnyMatch))
            {
                view.Notify(
                    "Change Not Allowed",
                    "Stakes cannot be changed once a match has been played in this series.\n\nEnd the current series (or cancel it) and start a new one with the new stakes.",
                    NotificationType.Warning);
                return SessionControllerOutcome.NoChange;
            }

            var stakes = view.PromptChangeStakes(member);
            if (!stakes.HasValue)
            {
                return SessionControllerOutcome.NoChange;
            }

            foreach (var session in table.ActiveSessions)
            {
                // Item1 is the total frame count and Item2 the game type; every session gets both,
                // and each is saved separately with no surrounding transaction.
                session.AdvancedGameTotalFrames = stakes.Value.Item1;
                session.AdvancedGameType = stakes.Value.Item2;
                _sessions.Update(session);
            }

            view.Notify("Success", "Stakes have been updated successfully.", NotificationType.Information);
            return SessionControllerOutcome.Refresh;
        }

        /// <summary>
        /// Pauses the session while the result dialog is open, finalizes the match, and
        /// reports whether the session should be closed out.
        /// </summary>
        public SessionControllerOutcome EndMatch(SnookerTable table, IAdvancedSessionView view)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (view == null) throw new ArgumentNullException(nameof(view));

            // Pause sessions while the result dialog is active
            view.PauseSessions();

            // True means the match was finalized and the form should close; the sessions stay
            // paused in that case.
            bool shouldClose = view.ShowEndMatchDialog(table);

            if (shouldClose)
            {
                return SessionControllerOutcome.CloseForm;
            }
            else
            {
                // Resume sessions if the dialog was cancelled
                view.ResumeSessions();
                return SessionControllerOutcome.NoChange;
            }
        }
    }
}
