/*
 * Turns a session's current billing state into a BillingSegment for a given table and end time,
 * including rates. It can also append the segment to the session's list so the next segment
 * continues from where this one ends.
 */
using System;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    public static class SegmentFactory
    {
        /// <summary>
        /// With includePendingPause set and a pause still open, the open part counts too: 5 minutes
        /// already stored, a pause begun at 10:00 and an end of 10:03 give 8 minutes.
        /// </summary>
        public static BillingSegment CreateSegmentFromSession(PlayerSession session, SnookerTable table, DateTime endTime, ClubConfiguration config, bool includePendingPause = false)
        {
            var effectivePausedDuration = session.PausedDuration;
            if (includePendingPause && session.IsPaused && session.PauseStartTime.HasValue)
                effectivePausedDuration += endTime - session.PauseStartTime.Value;

            // The start time is the timed-session start if there is one. Otherwise it is the
            // previous segment's end, and for the first segment it is the session start.
            DateTime startTime = session.TimedSessionStartTime.HasValue
                ? session.TimedSessionStartTime.Value
                : session.BillingSegments.Count > 0 ? session.BillingSegments[^1].EndTime
                : session.StartTime;

            var segment = new BillingSegment
            {
                StartTime = startTime,
                EndTime = endTime,
                PausedDuration = effectivePausedDuration,
                GameCategory = table.GameCategory,
                BillingMode = session.BillingMode,
                FrameType = session.FrameType,
                FramesLost6Red = session.FramesLost6Red,
                FramesLost10Red = session.FramesLost10Red,
                FramesLost15Red = session.FramesLost15Red,
                BilliardGameType = session.BilliardGameType,
                BilliardGamesPlayed = session.BilliardGamesPlayed,
                TableId = table.Id,
                TableName = table.Name,
                IsSpecialTable = table.IsSpecial,
                TimedPlayerCount = session.TimedPlayerCount,
                IsTimedBillPayer = session.IsTimedBillPayer
            };

            // A rule set on the session takes precedence over the club-wide timed billing rule.
            TimedBillingRule rule = session.SessionBillingRuleOverride ?? config.TimedBillingRule;
            segment.PopulateRates(config, table.IsSpecial, session.BilliardGameType, session.TimedPlayerCount, session.IsTimedBillPayer, rule);

            return segment;
        }

        public static BillingSegment CreateAndAddSegment(PlayerSession session, SnookerTable table, DateTime endTime, ClubConfiguration config, bool includePendingPause = false)
        {
            BillingSegment segment = CreateSegmentFromSession(session, table, endTime, config, includePendingPause);
            // Appending makes this segment's EndTime the start of the next segment whenever that
            // segment has no timed-session start.
            session.BillingSegments.Add(segment);
            return segment;
        }
    }
}
