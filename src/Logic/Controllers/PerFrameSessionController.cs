using System;
using System.Linq;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Presentation-free flow for managing per-frame billing: incrementing/decrementing red frame counts based on type,
/// and setting/repairing frame type from selection dialogs.
/// No WinForms/UserControl dependencies - all database access through ISessionRepository.
/// </summary>
public sealed class PerFrameSessionController
{
    private readonly ISessionRepository _sessions;

    public PerFrameSessionController(IAppServices services)
    {
        ArgumentNullException.ThrowIfNull(services);
        _sessions = services.Sessions;
    }

    /// <summary>
    /// Increments frame count for a session: games for non-red tables, frames lost (by type) for red tables.
    /// Persists the change to the repository.
    /// </summary>
    /// <param name="session">The player's session.</param>
    /// <param name="frameType">The session's frame type (null for non-red tables).</param>
    /// <param name="isBilliards">Whether the table is a non-red (billiards) table.</param>
    /// <returns>True if increment succeeded; false if no action taken.</returns>
    public bool Increment(PlayerSession session, SnookerFrameGameType? frameType, bool isBilliards)
    {
        ArgumentNullException.ThrowIfNull(session);

        // Billiards counts games and ignores frame type entirely.
        if (isBilliards)
        {
            session.BilliardGamesPlayed += 1;
            _sessions.Update(session);
            return true;
        }

        // On a red table, a null frame type means +1 has nowhere to go; RepairMissingFrameTypes or
        // SetFrameType must set it first.
        if (frameType is null)
        {
            return false;
        }

        switch (frameType.Value)
        {
            case SnookerFrameGameType.SixRed:
                session.FramesLost6Red += 1;
                break;
            case SnookerFrameGameType.TenRed:
                session.FramesLost10Red += 1;
                break;
            case SnookerFrameGameType.FifteenRed:
                session.FramesLost15Red += 1;
                break;
            // An enum value outside the three red counts is refused and nothing is saved.
            default:
                return false;
        }

        _sessions.Update(session);
        return true;
    }

    /// <summary>
    /// Decrements frame count for a session: games for non-red tables, frames lost (by type) for red tables.
    /// Returns false if there is nothing to decrement. Persists the change.
    /// </summary>
    /// <param name="session">The player's session.</param>
    /// <param name="frameType">The session's frame type (null for non-red tables).</param>
    /// <param name="isBilliards">Whether the table is a non-red (billiards) table.</param>
    /// <returns>True if decrement succeeded; false if nothing to decrement.</returns>
    public bool Decrement(PlayerSession session, SnookerFrameGameType? frameType, bool isBilliards)
    {
        ArgumentNullException.ThrowIfNull(session);

        if (isBilliards)
        {
            // Counts never go below zero; a decrement at zero is reported as false and nothing is
            // saved.
            if (session.BilliardGamesPlayed <= 0)
            {
                return false;
            }

            session.BilliardGamesPlayed -= 1;
            _sessions.Update(session);
            return true;
        }

        var changed = false;
        // A null frame type matches no case, so changed stays false and the call returns false.
        switch (frameType)
        {
            case SnookerFrameGameType.SixRed:
                if (session.FramesLost6Red > 0)
                {
                    session.FramesLost6Red -= 1;
                    changed = true;
                }
                break;
            case SnookerFrameGameType.TenRed:
                if (session.FramesLost10Red > 0)
                {
                    session.FramesLost10Red -= 1;
                    changed = true;
                }
                break;
            case SnookerFrameGameType.FifteenRed:
                if (session.FramesLost15Red > 0)
                {
                    session.FramesLost15Red -= 1;
                    changed = true;
                }
                break;
        }

        // Only an actual change is saved, so refused decrements cost no write.
        if (changed)
        {
            _sessions.Update(session);
        }

        return changed;
    }

    /// <summary>
    /// Prompts for number of reds, sets it on all active sessions of the table, persists, and returns the selected type.
    /// Returns null if user cancels or view returns null.
    /// </summary>
    /// <param name="table">The red table with active sessions.</param>
    /// <param name="view">View for frame type selection prompt.</param>
    /// <returns>The selected frame type, or null if cancelled.</returns>
    public SnookerFrameGameType? SetFrameType(SnookerTable table, IPerFrameSessionView view)
    {
        if (table is null)
        {
            throw new ArgumentNullException(nameof(table));
        }

        if (view is null)
        {
            throw new ArgumentNullException(nameof(view));
        }

        // A cancelled prompt leaves every session as it was.
        var selected = view.PromptNumberOfReds();
        if (selected is null)
        {
            return null;
        }

        // Every active session on the table gets the same type, whatever its billing mode, so all
        // players count the same kind of frame.
        foreach (var session in table.ActiveSessions)
        {
            session.FrameType = selected;
            _sessions.Update(session);
        }

        return selected;
    }

    /// <summary>
    /// Repairs missing frame types for per-frame sessions on a red table.
    /// If any session has a frame type, copies to all siblings. Otherwise, prompts and assigns to all.
    /// Returns the resulting frame type or null if unresolved.
    /// </summary>
    /// <param name="table">The red table to check.</param>
    /// <param name="view">View for frame type selection fallback.</param>
    /// <returns>The frame type (existing or selected), or null if none found/cancelled.</returns>
    public SnookerFrameGameType? RepairMissingFrameTypes(SnookerTable table, IPerFrameSessionView view)
    {
        if (table is null)
        {
            throw new ArgumentNullException(nameof(table));
        }

        if (view is null)
        {
            throw new ArgumentNullException(nameof(view));
        }

        // Only red tables have a frame type; other categories return null and are never prompted.
        if (table.GameCategory != TableGameCategory.Snooker)
        {
            return null;
        }

        // Only per-frame sessions missing a type are repaired; other billing modes are left alone.
        var sessionsMissingFrameType = table.ActiveSessions
            .Where(s => s.BillingMode == TableBillingMode.PerFrame && !s.FrameType.HasValue)
            .ToList();

        if (sessionsMissingFrameType.Count == 0)
        {
            return null;
        }

        // Check if any session already has a frame type
        var existingFrameType = table.ActiveSessions
            .FirstOrDefault(s => s.FrameType.HasValue)?.FrameType;

        if (existingFrameType is not null)
        {
            // Copy existing frame type to all missing sessions
            foreach (var session in sessionsMissingFrameType)
            {
                session.FrameType = existingFrameType;
                _sessions.Update(session);
            }
            return existingFrameType;
        }

        // No frame type found anywhere; prompt user
        var selectedType = view.PromptNumberOfReds();
        if (selectedType is null)
        {
            // Here null means the prompt was cancelled, so the user is told why the buttons will
            // not work; the earlier null returns stay silent.
            view.Notify("Warning",
                "Frame type not selected. The +/- buttons will not work until a frame type is set via the Frame Type button.",
                NotificationType.Warning);
            return null;
        }

        // Assign selected type to all missing sessions
        foreach (var session in sessionsMissingFrameType)
        {
            session.FrameType = selectedType;
            _sessions.Update(session);
        }

        return selectedType;
    }
}
