/*
 * Records a closed session as an advanced match-history row plus a session row. The billing
 * strategy resolved for the session and table supplies the game-type text and frame count, and the
 * bill supplies the totals and discounts. Both inserts go through the caller's transaction.
 */
using System;
using System.Data;
using Snooker_Manager_POS.Logic.Billing;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Game-type-aware writer of the AdvancedMatchHistory and AdvancedSessions rows for
    /// every closed session. Delegates per-shape detail (which frame-counter columns to
    /// sum, what to write into the descriptor) to <see cref="IBillingStrategy"/>.
    /// </summary>
    public static class MatchHistoryManager
    {
        /// <summary>
        /// Must be called with an open transaction. The match row and the session row are written
        /// on it, so one rollback undoes both.
        /// </summary>
        public static void AddCompletedSession(
            PlayerSession completedSession,
            SnookerTable onTable,
            PlayerBill bill,
            IHistoryRepository history,
            ISessionRepository sessions,
            IDbTransaction transaction)
        {
            var strategy = BillingStrategyRegistry.Default.Resolve(completedSession, onTable);
            // Resolve can return null. In that case a missing FrameType counts as FifteenRed, and
            // frames played is the sum of the three frames-lost counters: 2, 0 and 3 give 5.
            HistoryDescriptor descriptor = strategy != null
                ? strategy.BuildHistoryDescriptor(completedSession)
                // Defensive fallback for unknown table shapes.
                : new HistoryDescriptor(
                    (completedSession.FrameType ?? SnookerFrameGameType.FifteenRed).ToString(),
                    completedSession.FramesLost6Red + completedSession.FramesLost10Red + completedSession.FramesLost15Red);

            // Player 1, player 2 and the winner all take the single session's player name.
            var matchEntry = new AdvancedMatchHistoryEntry
            {
                Player1Name     = completedSession.PlayerName,
                Player2Name     = completedSession.PlayerName,
                GameType        = descriptor.GameType,
                FramesPlayed    = descriptor.FramesPlayed,
                WinnerName      = completedSession.PlayerName,
                Timestamp       = completedSession.EndTime ?? DateTime.Now,
                TotalBillAmount = bill.TotalBill,
                TableId         = onTable.Id,
                TableName       = onTable.Name,
                FramesDiscount  = bill.FramesDiscount,
                CanteenDiscount = bill.CanteenDiscount
            };

            history.InsertAdvancedMatch(matchEntry, transaction);
            sessions.Insert(completedSession, transaction);
        }
    }
}
