/*
 * Applies the results of advanced-mode matches to members' frame balances, which are kept per game
 * type, and tears down an advanced game's sessions. CalculateMatchOutcome only computes the new
 * balances into an AdvancedMatchResult. ApplyMatchOutcome then writes them onto the Member
 * objects, so the caller decides when to persist them. CancelAdvancedSessions runs the member
 * updates, session deletes and table update inside one database transaction, and rolls back and
 * rethrows on any failure. The Get/Set helpers map each game type to one of three counters on
 * Member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snooker_Manager_POS.Models;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Holds both players and the computed balances for one match. CalculateMatchOutcome fills it
    /// and ApplyMatchOutcome consumes it unchanged.
    /// </summary>
    public class AdvancedMatchResult
    {
        public Member Winner { get; set; }
        public Member Loser { get; set; }
        public int WinnerFramesGained { get; set; }
        public int LoserFramesLost { get; set; }
        public int WinnerNewFrameBalance { get; set; }
        public int LoserNewFrameBalance { get; set; }
    }

    public static class AdvancedGameProcessor
    {
        // Atomically abandons an advanced-game pool: zeroes every member's
        // advanced frame balance, removes the sessions and frees the table
        // when no active sessions remain.
        public static void CancelAdvancedSessions(
            IDatabaseService dbService,
            IMemberRepository membersRepo,
            ISessionRepository sessionsRepo,
            SnookerTable table,
            IEnumerable<PlayerSession> sessions)
        {
            if (dbService == null) throw new ArgumentNullException(nameof(dbService));
            if (membersRepo == null) throw new ArgumentNullException(nameof(membersRepo));
            if (sessionsRepo == null) throw new ArgumentNullException(nameof(sessionsRepo));
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (sessions == null) throw new ArgumentNullException(nameof(sessions));

            var sessionsList = sessions.ToList();
            // An empty list returns before any connection or transaction is opened, so nothing is
            // written and the table status stays as it was.
            if (sessionsList.Count == 0) return;

            using (var conn = dbService.GetConnection())
            using (var txn = conn.BeginTransaction())
            {
                try
                {
                    foreach (var session in sessionsList)
                    {
                        // The member is read outside the transaction. All three counters are
                        // reset, not only the one for the current game type, and a missing member
                        // still has its session deleted.
                        var member = membersRepo.GetById(session.MemberId);
                        if (member != null)
                        {
                            ResetAdvancedFrames(member);
                            membersRepo.Update(member, txn);
                        }
                        sessionsRepo.Delete(session.SessionId, txn);
                    }

                    var tableRepo = RepositoryHelpers.TablesFor(dbService);
                    // Prefers the stored table row and falls back to the caller's object when none
                    // is found. Only the cancelled session ids are removed, so other sessions on
                    // the table stay active.
                    var liveTable = tableRepo.GetById(table.Id) ?? table;
                    if (liveTable.ActiveSessions != null)
                    {
                        liveTable.ActiveSessions.RemoveAll(s => s != null &&
                            sessionsList.Any(c => c.SessionId == s.SessionId));
                    }
                    // The table is freed only when nothing else is left playing on it; otherwise
                    // its status and start time are kept.
                    if (liveTable.ActiveSessions == null || liveTable.ActiveSessions.Count == 0)
                    {
                        liveTable.Status = SnookerTableStatus.Available;
                        liveTable.StartTime = null;
                    }
                    tableRepo.Update(liveTable, txn);
                    txn.Commit();
                }
                catch
                {
                    txn.Rollback();
                    throw;
                }
            }
        }

        public static AdvancedMatchResult CalculateMatchOutcome(
            Member player1,
            Member player2,
            Member winner,
            int totalFramesInMatch,
            SnookerFrameGameType gameType)
        {
            // Uses integer division. A 5-frame match gives the winner 2 frames and takes 3 from
            // the loser, and a 7-frame match gives 3 and takes 4. An even total rounds down, so 4
            // frames gives 1 and takes 2.
            int framesToWin = (totalFramesInMatch - 1) / 2;
            int framesToLose = framesToWin + 1;

            // The loser is whichever player's Id differs from the winner's. If the winner matches
            // neither player, player1 is taken as the loser.
            AdvancedMatchResult result = new AdvancedMatchResult
            {
                Winner = winner,
                Loser = winner.Id == player1.Id ? player2 : player1,
                WinnerFramesGained = framesToWin,
                LoserFramesLost = framesToLose
            };

            int loserCurrentFrames = GetAdvancedFrames(result.Loser, gameType);
            int winnerCurrentFrames = GetAdvancedFrames(result.Winner, gameType);

            // Balances are not clamped, so the loser can go below zero: a balance of 1 minus 3
            // gives -2.
            result.WinnerNewFrameBalance = winnerCurrentFrames + result.WinnerFramesGained;
            result.LoserNewFrameBalance = loserCurrentFrames - result.LoserFramesLost;

            return result;
        }

        public static void ApplyMatchOutcome(AdvancedMatchResult result, SnookerFrameGameType gameType)
        {
            // Overwrites the counters with the precomputed balances instead of adding to them, so
            // applying the same result twice gives the same values. Nothing is persisted here.
            SetAdvancedFrames(result.Winner, gameType, result.WinnerNewFrameBalance);
            SetAdvancedFrames(result.Loser, gameType, result.LoserNewFrameBalance);
        }

        // ---------------------------------------------------------
        // RAW FRAME BALANCE UTILITIES
        // ---------------------------------------------------------

        public static int GetAdvancedFrames(Member member, SnookerFrameGameType type)
        {
            switch (type)
            {
                case SnookerFrameGameType.SixRed: return member.AdvancedFrames6Red;
                case SnookerFrameGameType.TenRed: return member.AdvancedFrames10Red;
                case SnookerFrameGameType.FifteenRed: return member.AdvancedFrames15Red;
                // Any other game type reads as zero, and SetAdvancedFrames ignores it, so a match
                // of such a type computes balances that are never written.
                default: return 0;
            }
        }

        public static void SetAdvancedFrames(Member member, SnookerFrameGameType type, int value)
        {
            switch (type)
            {
                case SnookerFrameGameType.SixRed: member.AdvancedFrames6Red = value; break;
                case SnookerFrameGameType.TenRed: member.AdvancedFrames10Red = value; break;
                case SnookerFrameGameType.FifteenRed: member.AdvancedFrames15Red = value; break;
            }
        }

        // True when a member has a non-zero advanced frame balance in any game type.
        public static bool HasPlayedAnyMatch(Member member)
        {
            if (member == null) return false;
            // Negative balances count too. A member whose balance is exactly zero in every type
            // returns false.
            return member.AdvancedFrames6Red != 0
                || member.AdvancedFrames10Red != 0
                || member.AdvancedFrames15Red != 0;
        }

        // Zeroes all three per-game advanced frame counters of a member.
        public static void ResetAdvancedFrames(Member member)
        {
            if (member == null) return;
            member.AdvancedFrames6Red = 0;
            member.AdvancedFrames10Red = 0;
            member.AdvancedFrames15Red = 0;
        }
    }
}
