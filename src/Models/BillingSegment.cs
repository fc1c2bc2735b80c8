/*
 * Records one stretch of play on a table with its timing, game kind, frame or game counts and the
 * rates that apply. PopulateRates copies the decimal rates out of the club configuration, so the
 * segment keeps its own values even if the configuration is edited afterwards.
 */
using System;

namespace Snooker_Manager_POS.Models
{
    public class BillingSegment
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public TimeSpan PausedDuration { get; set; } = TimeSpan.Zero;
        /// <summary>
        /// Paused time is subtracted from the wall-clock span; for example, 10:00 to 10:45 with 5
        /// minutes paused gives 40 minutes. Nothing clamps the result, so it goes negative if
        /// PausedDuration exceeds the span.
        /// </summary>
        public TimeSpan Duration => EndTime - StartTime - PausedDuration;

        public TableGameCategory GameCategory { get; set; }
        public TableBillingMode BillingMode { get; set; }

        public SnookerFrameGameType? FrameType { get; set; }
        public int FramesLost6Red { get; set; }
        public int FramesLost10Red { get; set; }
        public int FramesLost15Red { get; set; }

        public BilliardGameType? BilliardGameType { get; set; }
        public int BilliardGamesPlayed { get; set; }

        public int TableId { get; set; }
        public string TableName { get; set; }
        public bool IsSpecialTable { get; set; }
        public decimal RatePerMinute { get; set; }
        public decimal RatePerFrame6Red { get; set; }
        public decimal RatePerFrame10Red { get; set; }
        public decimal RatePerFrame15Red { get; set; }
        public decimal RateBilliardPerGame { get; set; }

        /// <summary>
        /// These defaults describe a lone player who pays the timed bill; PopulateRates overwrites
        /// both.
        /// </summary>
        public int TimedPlayerCount { get; set; } = 1;
        public bool IsTimedBillPayer { get; set; } = true;

        public TimedBillingRule TimedBillingRule { get; set; }

        /// <summary>
        /// A non-null billiardGameType selects the billiard per-minute rates, and otherwise the
        /// snooker per-minute rates are used. The frame rates and the billiard per-game rate are
        /// filled either way. Every rate takes the special-table value when isSpecialTable is true.
        /// </summary>
        public void PopulateRates(ClubConfiguration config, bool isSpecialTable, BilliardGameType? billiardGameType, int timedPlayerCount, bool isTimedBillPayer, TimedBillingRule timedBillingRule)
        {
            // Rates
            if (billiardGameType.HasValue)
            {
                // With the default configuration, a normal billiard table gets 8 per minute and a
                // special one gets 10.
                RatePerMinute = isSpecialTable ? config.SpecialBilliardPerMinuteRate : config.BilliardPerMinuteRate;
            }
            else
            {
                RatePerMinute = isSpecialTable ? config.SpecialTablePerMinuteRate : config.PerMinuteRate;
            }

            RatePerFrame6Red = isSpecialTable ? config.SpecialTablePerFrameRate6Red : config.PerFrameRate6Red;
            RatePerFrame10Red = isSpecialTable ? config.SpecialTablePerFrameRate10Red : config.PerFrameRate10Red;
            RatePerFrame15Red = isSpecialTable ? config.SpecialTablePerFrameRate15Red : config.PerFrameRate15Red;
            RateBilliardPerGame = isSpecialTable ? config.SpecialBilliardPerGameRate : config.BilliardPerGameRate;

            TimedPlayerCount = timedPlayerCount;
            IsTimedBillPayer = isTimedBillPayer;
            TimedBillingRule = timedBillingRule;
        }
    }
}
