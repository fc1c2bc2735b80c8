using System;
using System.Collections.Generic;
using System.Linq;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Presentation-free flow for holding (pausing) a player's active session.
/// When multiple players are active, prompts to select one. Snapshots current time segment, pauses session,
/// updates table status to Available if all sessions held, and persists changes.
/// No WinForms/UserControl dependencies - all database access through repositories.
/// </summary>
public sealed class HoldSessionController
{
    private readonly IAppServices _services;
    private readonly IMemberRepository _members;
    private readonly ISessionRepository _sessions;
    private readonly ITableRepository _tables;
    private readonly IConfigurationRepository _configuration;

    public HoldSessionController(IAppServices services)
    {
        _services = services ?? throw new ArgumentNullException(nameof(services));
        _members = services.Members;
        _sessions = services.Sessions;
        _tables = services.Tables;
        _configuration = services.Configuration;
    }

    /// <summary>
    /// Holds a player session: if multiple players, prompts to select one; snapshots time segment, pauses session,
    /// updates table status, and persists. Returns whether form should close or continue.
    /// </summary>
    /// <param name="table">The snooker table with active sessions.</param>
    /// <param name="view">View for notifications and player selection.</param>
    /// <returns>CloseForm if all sessions held; Refresh if sessions remain; NoChange otherwise.</returns>
    /// <exception cref="ArgumentNullException">Thrown if table or view is null.</exception>
    public SessionControllerOutcome HoldSession(SnookerTable table, IHoldSessionView view)
    {
        if (table is null)
        {
            throw new ArgumentNullException(nameof(table));
        }

        if (view is null)
        {
            throw new ArgumentNullException(nameof(view));
        }

        // A table with no running sessions has nothing to hold.
        if (table.ActiveSessions.Count == 0)
        {
            return SessionControllerOutcome.NoChange;
        }

        // Select session to hold
        PlayerSession? session;
        if (table.ActiveSessions.Count == 1)
        {
            session = table.ActiveSessions[0];
        }
        else
        {
            // The picker lists only members who have a session on this table, shown as member
            // records rather than sessions.
            var memberIds = table.ActiveSessions.Select(s => s.MemberId).ToHashSet();
            var candidates = _members.GetAll().Where(m => memberIds.Contains(m.Id)).ToList();
            // No active session matched a known member, so there is no one to offer and nothing
            // changes.
            if (candidates.Count == 0)
            {
                return SessionControllerOutcome.NoChange;
            }

            var picked = view.SelectPlayerToHold(candidates);
            if (picked is null)
            {
                return SessionControllerOutcome.NoChange;
            }

            // The pick is mapped back to a session by member id; a pick with no match is treated
            // as a cancel.
            session = table.ActiveSessions
                .FirstOrDefault(s => s.MemberId == picked.Id);
            if (session is null)
            {
                return SessionControllerOutcome.NoChange;
            }
        }

        // Validate holdable state
        if (!SessionUiRules.CanHold(session))
        {
            view.Notify("Cannot Hold",
                "Cannot hold this session. If the timed round is active, End the session first.",
                NotificationType.Information);
            return SessionControllerOutcome.NoChange;
        }

        // Snapshot current segment if progress exists
        var segmentService = _services.CreateSessionSegmentService();
        // The segment is snapshotted before pausing, so the time played so far is recorded with
        // the club configuration of this moment.
        if (segmentService.HasCurrentSegmentProgress(session))
        {
            var clubConfig = _configuration.GetClubConfiguration();
            segmentService.SnapshotCurrentSegment(session, table, DateTime.Now, clubConfig);
        }

        // Pause and mark session as held
        session.Pause();
        // Pause runs first, then the status string is set, and both are saved together in the
        // update that follows.
        session.Status = "Held";

        // Persist session state
        _sessions.Update(session);

        // Remove from table's active sessions
        table.ActiveSessions.Remove(session);

        // If all sessions held, mark table as available
        if (table.ActiveSessions.Count == 0)
        {
            // Once the last player is held, the table is freed and its start time cleared, so the
            // form is told to close.
            table.Status = SnookerTableStatus.Available;
            table.StartTime = null;
            _tables.Update(table);
            view.Notify("Hold Session", "Session Held", NotificationType.Information);
            return SessionControllerOutcome.CloseForm;
        }

        view.Notify("Hold Session", "Session Held", NotificationType.Information);
        return SessionControllerOutcome.Refresh;
    }
}
