/*
 * Holds the rules and state changes for moving a session between tables. It checks whether a move
 * is allowed, closes the current billing segment and resets the session's counters with an exact
 * undo, aligns a newcomer's billing mode, timer or game type with a player already on the target
 * table, and updates both tables' statuses. MoveFlowService calls SnapshotCurrentSegment while
 * planning a move. Only SnapshotCurrentSegment returns an undo action; the other methods change
 * state with no undo.
 */
using System;
using System.Linq;
using Snooker_Manager_POS.Models;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic
{
    public class SessionSegmentService
    {
        /// <summary>
        /// Only Advanced mode is blocked. On success reason is null.
        /// </summary>
        public bool CanChangeTable(PlayerSession session, out string? reason)
        {
            if (session.BillingMode == TableBillingMode.Advanced)
            {
                reason = "Advanced sessions must be finalized or cancelled before moving to another table.";
                return false;
            }

            reason = null;
            return true;
        }

        public bool HasCurrentSegmentProgress(PlayerSession session)
        {
            // Per-minute progress means only that the timer has started; frame or game counters
            // are ignored in this mode.
            if (session.BillingMode == TableBillingMode.PerMinute)
                return session.TimedSessionStartTime.HasValue;
            return session.FramesLost6Red > 0 || session.FramesLost10Red > 0 || session.FramesLost15Red > 0 || session.BilliardGamesPlayed > 0;
        }

        /// <summary>
        /// Appends a segment covering the session up to now, including any open pause, then resets
        /// the counters for the next segment. The returned action undoes both steps.
        /// </summary>
        public Action SnapshotCurrentSegment(PlayerSession session, SnookerTable sourceTable, DateTime now, ClubConfiguration config)
        {
            // Captured before the changes below overwrite them, so the undo can restore them
            // exactly.
            TimeSpan originalPausedDuration = session.PausedDuration;
            DateTime? originalPauseStartTime = session.PauseStartTime;
            DateTime? originalTimedSessionStartTime = session.TimedSessionStartTime;

            var segment = SegmentFactory.CreateSegmentFromSession(session, sourceTable, now, config, includePendingPause: true);
            session.BillingSegments.Add(segment);

            // The closed segment owns the counters/timer as of this boundary; reset the session tracker for the next shape.
            session.FramesLost6Red = 0;
            session.FramesLost10Red = 0;
            session.FramesLost15Red = 0;
            session.BilliardGamesPlayed = 0;
            // PauseStartTime is not cleared, so a pause still in progress continues into the next
            // segment, counted from this boundary.
            session.PausedDuration = TimeSpan.Zero;
            if (session.PauseStartTime.HasValue)
                session.PauseStartTime = now;
            // With no timed start, SegmentFactory starts the next per-minute segment at this
            // segment's end.
            if (session.BillingMode == TableBillingMode.PerMinute)
                session.TimedSessionStartTime = null;

            // If commit fails later we need to undo the snapshot exactly, so any caller-side rollback
            // restores the pre-move state instead of leaving a phantom segment on the session.
            return () =>
            {
                // Removes the last segment, so it is correct only if nothing was appended after
                // the snapshot. The counters and billiard game type are read back from that
                // segment, which copied them before the reset.
                session.BillingSegments.RemoveAt(session.BillingSegments.Count - 1);
                session.FramesLost6Red = segment.FramesLost6Red;
                session.FramesLost10Red = segment.FramesLost10Red;
                session.FramesLost15Red = segment.FramesLost15Red;
                session.BilliardGamesPlayed = segment.BilliardGamesPlayed;
                session.BilliardGameType = segment.BilliardGameType;
                session.PausedDuration = originalPausedDuration;
                session.PauseStartTime = originalPauseStartTime;
                session.TimedSessionStartTime = originalTimedSessionStartTime;
            };
        }

        /// <summary>
        /// A PerFrame peer with an operator pick of PerMinute gives PerFrame; with no peer the
        /// operator's pick is used.
        /// </summary>
        public static TableBillingMode ResolveBillingMode(PlayerSession? runningPeerOnTarget, TableBillingMode operatorSelection)
        {
            // An aligned peer wins so all players on the table stay on one shape; otherwise the operator's pick takes over.
            return runningPeerOnTarget?.BillingMode ?? operatorSelection;
        }

        /// <summary>
        /// Applies only to per-minute sessions, and only when another active session on the target
        /// table has a running timer.
        /// </summary>
        public void InheritTimedSessionIfPeerActive(PlayerSession session, int targetTableId, ISessionRepository sessions)
        {
            if (session.BillingMode != TableBillingMode.PerMinute) return;

            var peer = sessions.GetActiveByTableId(targetTableId).FirstOrDefault(s =>
                s.SessionId != session.SessionId && s.TimedSessionStartTime.HasValue);
            if (peer == null) return;

            // The newcomer gets a new timer starting now rather than the peer's start time, with
            // any pause cleared, and becomes its own bill payer.
            session.TimedSessionStartTime = DateTime.Now;
            session.UsesTimedSessionManagement = true;
            session.PausedDuration = TimeSpan.Zero;
            session.PauseStartTime = null;
            session.IsTimedBillPayer = true;
            session.TimedBillPayerName = null;
        }

        /// <summary>
        /// Applies only to per-frame sessions and uses the first other active session on the target
        /// table.
        /// </summary>
        public void InheritGameTypeIfPeerActive(PlayerSession session, int targetTableId, ISessionRepository sessions)
        {
            if (session.BillingMode != TableBillingMode.PerFrame) return;

            var peer = sessions.GetActiveByTableId(targetTableId).FirstOrDefault(s => s.SessionId != session.SessionId);
            if (peer == null) return;

            // Only fills values the session doesn't have yet; a type it already has is never
            // overwritten.
            if (!session.FrameType.HasValue && peer.FrameType.HasValue)
                session.FrameType = peer.FrameType;
            if (!session.BilliardGameType.HasValue && peer.BilliardGameType.HasValue)
                session.BilliardGameType = peer.BilliardGameType;
        }

        /// <summary>
        /// The new table is always set InUse and saved. The old table becomes Available, with its
        /// start time cleared, only when no other active session remains on it.
        /// </summary>
        public void FinalizeTableStatuses(
            SnookerTable oldTable,
            SnookerTable newTable,
            PlayerSession movedSession,
            ISessionRepository sessions,
            ITableRepository tables)
        {
            newTable.Status = SnookerTableStatus.InUse;
            tables.Update(newTable);

            bool sourceStillOccupied = sessions.GetAllActive()
                .Any(s => s.TableId == oldTable.Id && s.SessionId != movedSession.SessionId);
            if (!sourceStillOccupied)
            {
                oldTable.Status = SnookerTableStatus.Available;
                oldTable.StartTime = null;
                tables.Update(oldTable);
            }
        }
    }
}
