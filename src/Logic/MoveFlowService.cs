/*
 * Decides how a player session moves from one table to another and returns a MovePlan that the
 * caller carries out with Commit or undoes with Rollback. A running timed session is passed to
 * TimedMoveService. A move that changes the game category or the special-table flag closes the
 * current billing segment at once through SessionSegmentService. Any other move needs no work.
 */
using System;
using System.Collections.Generic;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Commit and Rollback default to no-op actions, so callers can invoke them without null checks
    /// unless an initialiser sets them to null.
    /// </summary>
    public class MovePlan
    {
        public bool RequiresEndSessionPrompt { get; init; }
        public TimedMovePlan? TimedPlan { get; init; }
        public bool TableContextChanged { get; init; }
        public bool IsCrossGameMove { get; init; }
        public Action Commit { get; init; } = () => { };
        public Action Rollback { get; init; } = () => { };
    }

    public class MoveFlowService
    {
        private readonly SessionSegmentService _segmentService;
        private readonly TimedMoveService _timedMoveService;

        /// <summary>
        /// Wraps the round-end service in a new TimedMoveService and passes it to the main
        /// constructor.
        /// </summary>
        public MoveFlowService(SessionSegmentService segmentService, TimedRoundEndService endService)
            : this(segmentService, new TimedMoveService(endService))
        {
        }

        public MoveFlowService(SessionSegmentService segmentService, TimedMoveService timedMoveService)
        {
            _segmentService = segmentService;
            _timedMoveService = timedMoveService;
        }

        public MovePlan Plan(
            PlayerSession target,
            List<PlayerSession> peersOnOrigin,
            SnookerTable oldTable,
            SnookerTable newTable,
            DateTime now,
            ClubConfiguration config)
        {
            // Comparing table ids means a "move" onto the same table never counts as a context
            // change, even if the other fields differ.
            bool isCrossGame = oldTable.GameCategory != newTable.GameCategory;
            bool tableContextChanged = oldTable.Id != newTable.Id && (isCrossGame || oldTable.IsSpecial != newTable.IsSpecial);

            // A running timer takes priority over the table-context check, and this path always
            // asks for the end-session prompt.
            if (target.IsTimedSessionActive)
            {
                TimedMovePlan timedPlan = _timedMoveService.PlanMove(target, peersOnOrigin, oldTable, now, config);
                return new MovePlan
                {
                    RequiresEndSessionPrompt = true,
                    TimedPlan = timedPlan,
                    TableContextChanged = tableContextChanged,
                    IsCrossGameMove = isCrossGame,
                    Commit = timedPlan.Commit,
                    Rollback = timedPlan.Rollback
                };
            }

            if (tableContextChanged)
            {
                // The segment is closed here during planning, not at Commit, so Commit has nothing
                // left to do and the caller must run Rollback if the move is abandoned.
                Action rollback = _segmentService.SnapshotCurrentSegment(target, oldTable, now, config);
                return new MovePlan
                {
                    RequiresEndSessionPrompt = false,
                    TableContextChanged = true,
                    IsCrossGameMove = isCrossGame,
                    Commit = () => { },
                    Rollback = rollback
                };
            }

            return new MovePlan
            {
                RequiresEndSessionPrompt = false,
                TableContextChanged = false,
                IsCrossGameMove = isCrossGame,
                Commit = () => { },
                Rollback = () => { }
            };
        }
    }
}
