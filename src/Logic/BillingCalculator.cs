using System;
using System.Linq;
using Snooker_Manager_POS.Models;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Billing;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Pure billing calculation logic. No UI or database dependencies.
    /// </summary>
    public static class BillingCalculator
    {
        /// <summary>
        /// Calculate the full bill for a player session, including all accumulated
        /// segments, open-segment costs, discounts, and rounding.
        /// </summary>
        /// <param name="session">The player session with billing segments and accumulated discounts.</param>
        /// <param name="table">Table definition providing rate information.</param>
        /// <param name="config">Club configuration providing rounding preferences.</param>
        /// <returns>A fully populated <see cref="PlayerBill"/> with all segment breakdowns and totals.</returns>
        public static PlayerBill CalculatePlayerBill(PlayerSession session, SnookerTable table, ClubConfiguration config)
        {
            PlayerBill bill = new PlayerBill();

            // Canteen cost is the same regardless of billing mode
            bill.CanteenCost = session.CanteenItems.Sum(item => item.Quantity * item.Price);

            // Calculate cost for all completed segments
            if (session.BillingSegments.Count > 0)
            {
                foreach (BillingSegment segment in session.BillingSegments)
                {
                    bill.SegmentBills.Add(CalculateSegmentBill(segment));
                }
            }

            // Accumulate costs from the currently OPEN segment (ongoing session)
            decimal currentTimeCost = 0;
            decimal currentFramesCost = 0;
            decimal currentBilliardCost = 0;
            // With no segments, the session's own duration is used unchanged for the single open
            // period.
            TimeSpan currentDuration = session.Duration;

            if (session.BillingSegments.Count > 0)
            {
                DateTime lastSegmentEnd = session.BillingSegments[session.BillingSegments.Count - 1].EndTime;
                DateTime effectiveNow = session.EndTime ?? DateTime.Now;

                // Timed sessions measure from the timed start time, which spans earlier segments;
                // other modes measure only since the last segment ended.
                if (session.BillingMode == TableBillingMode.PerMinute && session.TimedSessionStartTime != null)
                {
                    currentDuration = effectiveNow - (DateTime)session.TimedSessionStartTime - session.PausedDuration;
                }
                else
                {
                    currentDuration = effectiveNow - lastSegmentEnd - session.PausedDuration;
                }

                // An ongoing pause is not yet in PausedDuration, so its elapsed time is removed
                // here; PauseStartTime must be set whenever IsPaused is true.
                if (session.IsPaused && session.EndTime == null)
                {
                    currentDuration -= (effectiveNow - (DateTime)session.PauseStartTime);
                }

                // Clamped so clock skew or oversized pause totals cannot produce a negative cost.
                if (currentDuration < TimeSpan.Zero) currentDuration = TimeSpan.Zero;
            }

            OpenSegmentContext openContext = new OpenSegmentContext(currentDuration);

            // With no matching strategy, open-segment costs stay zero rather than failing.
            IBillingStrategy? strategy = BillingStrategyRegistry.Default.Resolve(session, table);
            if (strategy != null)
            {
                OpenSegmentCosts openCosts = strategy.ComputeOpenSegmentCosts(session, table, config, openContext);
                currentTimeCost += openCosts.TimeCost;
                currentFramesCost += openCosts.FramesCost;
                currentBilliardCost += openCosts.BilliardGamesCost;
            }

            // Add the current open segment to the bill when earlier segments exist
            if (session.BillingSegments.Count > 0)
            {
                SegmentBill currentSegment = new SegmentBill
                {
                    GameCategory = table.GameCategory,
                    BillingMode = session.BillingMode,
                    TableName = table.Name,
                    IsSpecialTable = table.IsSpecial,
                    Duration = currentDuration,
                    TimeCost = currentTimeCost,
                    FramesCost = currentFramesCost,
                    BilliardGamesCost = currentBilliardCost,
                    FramesLost6Red = session.FramesLost6Red,
                    FramesLost10Red = session.FramesLost10Red,
                    FramesLost15Red = session.FramesLost15Red,
                    BilliardGameType = session.BilliardGameType,
                    BilliardGamesPlayed = session.BilliardGamesPlayed
                };
                bill.SegmentBills.Add(currentSegment);
            }

            bill.TimeCost = bill.SegmentBills.Count > 0 ? bill.SegmentBills.Sum(s => s.TimeCost) : currentTimeCost;
            bill.FramesCost = bill.SegmentBills.Count > 0 ? bill.SegmentBills.Sum(s => s.FramesCost) : currentFramesCost;
            bill.BilliardGamesCost = bill.SegmentBills.Count > 0 ? bill.SegmentBills.Sum(s => s.BilliardGamesCost) : currentBilliardCost;

            bill.FramesDiscount = session.FramesDiscount;
            bill.CanteenDiscount = session.CanteenDiscount;
            // Negative extra charges are ignored rather than treated as a discount.
            bill.ExtraCharges = Math.Max(0, session.ExtraCharges);

            // Total game cost before rounding
            decimal baseGameCost = bill.TimeCost + bill.FramesCost + bill.BilliardGamesCost;

            // Reservation fixed-price: override the time-based game cost with the
            // agreed flat rate and apply early-end policy or overtime fees.
            if (session.ReservationFixedPrice.HasValue)
            {
                decimal overtime;
                decimal fixedCost = ApplyReservationFixedPricing(
                    session, table, config, out overtime
                );
                bill.FixedReservationCost = fixedCost;
                bill.OvertimeCost = overtime;

                // Suppress regular cost breakdown when fixed price is active
                bill.TimeCost = 0;
                bill.FramesCost = 0;
                bill.BilliardGamesCost = 0;
                // Fixed price plus overtime replaces all time, frame and billiard costs; the
                // individual components are zeroed so they are not shown or double-counted.
                baseGameCost = fixedCost + overtime;
            }

            // Round cost to nearest 10 if enabled
            if (config.IsRoundingEnabled)
            {
                baseGameCost = CustomRound(baseGameCost);
            }
            bill.RoundedGameCost = baseGameCost;

            // Only game, canteen and discount combined are floored at zero; extra charges are
            // added after the floor, so a discount larger than the bill still leaves the extras
            // payable.
            bill.TotalBill = Math.Max(0, baseGameCost + bill.CanteenCost - bill.FramesDiscount - bill.CanteenDiscount) + bill.ExtraCharges;

            return bill;
        }

        /// <summary>
        /// Computes the fixed-price game cost for a reservation, applying the
        /// configured early-end policy and overtime charge if applicable.
        /// </summary>
        /// <param name="session">The player session carrying reservation fixed price and booking info.</param>
        /// <param name="table">Snooker table for blended overtime rate.</param>
        /// <param name="config">Club configuration for grace period, overtime rate, and policy.</param>
        /// <param name="overtimeCost">Out parameter: overtime charge (0 if on time or the overtime policy does not apply).</param>
        /// <returns>The final fixed game cost before the canteen and discount adjustments.</returns>
        private static decimal ApplyReservationFixedPricing(
            PlayerSession session,
            SnookerTable table,
            ClubConfiguration config,
            out decimal overtimeCost)
        {
            decimal fixedRate = session.ReservationFixedPrice!.Value;
            // Truncated to whole minutes; checked makes an absurdly long duration throw instead of
            // wrapping.
            int actualMinutes = checked((int)session.Duration.TotalMinutes);
            decimal fixedCost = fixedRate;

            // The early-end charge applies only to a finished session with a known booked length;
            // while the session is still running, the full fixed rate is charged.
            if (session.EndTime.HasValue && session.ReservationBookedDurationMinutes.HasValue)
            {
                if (actualMinutes < session.ReservationBookedDurationMinutes.Value)
                {
                    fixedCost = ReservationManager.CalculateEarlyEndCharge(
                        fixedRate,
                        session.ReservationBookedDurationMinutes.Value,
                        actualMinutes,
                        config.ReservationFixedEarlyEndPolicy.ToString()
                    );
                }
            }

            // Overtime: only charged under the end-time policy
            overtimeCost = 0;
            // Overtime is measured against the booked end time, using now for a session still
            // running.
            if (session.ReservationBookedEndTime.HasValue && config.ReservationOvertimePolicy == ReservationOvertimePolicy.GraceThenPerMinute)
            {
                DateTime effectiveEnd = session.EndTime ?? DateTime.Now;
                if (effectiveEnd > session.ReservationBookedEndTime.Value)
                {
                    decimal overtimeRate = ResolveOvertimeRate(session, table, config);
                    overtimeCost = ReservationManager.CalculateOvertimeCharge(
                        session.ReservationBookedEndTime.Value,
                        effectiveEnd,
                        config.ReservationOvertimeGraceMinutes,
                        overtimeRate
                    );
                }
            }

            return fixedCost;
        }

        /// <summary>
        /// Resolves the overtime per-minute rate using the configured override, or
        /// defaults to the blended club rate derived from table type and game category.
        /// </summary>
        /// <param name="session">The player session providing game category information.</param>
        /// <param name="table">Snooker table providing special-table flag.</param>
        /// <param name="config">Club configuration containing overtime and category rates.</param>
        /// <returns>Per-minute overtime rate in currency units.</returns>
        private static decimal ResolveOvertimeRate(
            PlayerSession session,
            SnookerTable table,
            ClubConfiguration config)
        {
            // A positive configured override wins; zero or a negative value falls through to the
            // per-minute table rates.
            if (config.ReservationOvertimeRate > 0)
                return config.ReservationOvertimeRate;
            // Non-billiard sessions use the snooker per-minute rates, with the special table using
            // its own rate.
            if (session.BilliardGameType == null)
                return table.IsSpecial ? config.SpecialTablePerMinuteRate : config.PerMinuteRate;
            return table.IsSpecial ? config.SpecialBilliardPerMinuteRate : config.BilliardPerMinuteRate;
        }

        /// <summary>
        /// Calculate the cost for a completed billing segment.
        /// </summary>
        /// <param name="segment">The completed segment with captured rates.</param>
        /// <returns>A <see cref="SegmentBill"/> with the computed cost breakdown.</returns>
        private static SegmentBill CalculateSegmentBill(BillingSegment segment)
        {
            SegmentBill bill = new SegmentBill
            {
                GameCategory = segment.GameCategory,
                BillingMode = segment.BillingMode,
                TableName = segment.TableName,
                IsSpecialTable = segment.IsSpecialTable,
                Duration = segment.Duration,
                FramesLost6Red = segment.FramesLost6Red,
                FramesLost10Red = segment.FramesLost10Red,
                FramesLost15Red = segment.FramesLost15Red,
                BilliardGameType = segment.BilliardGameType,
                BilliardGamesPlayed = segment.BilliardGamesPlayed
            };

            if (segment.BillingMode == TableBillingMode.PerMinute)
            {
                // Fractional minutes are billed, e.g. 90.5 min at 2 per minute = 181 before any
                // split.
                bill.TimeCost = (decimal)segment.Duration.TotalMinutes * segment.RatePerMinute;

                // Apply timed billing rule: split among multiple players or assign to one player
                if (segment.TimedBillingRule == TimedBillingRule.SplitBill && segment.TimedPlayerCount > 1)
                {
                    bill.TimeCost = bill.TimeCost / segment.TimedPlayerCount;
                }
                else if (segment.TimedBillingRule == TimedBillingRule.OnePlayerPays && !segment.IsTimedBillPayer)
                {
                    bill.TimeCost = 0;
                }
            }
            else // PerFrame mode
            {
                // A set billiard game type takes precedence; frame counts are ignored for that
                // segment.
                if (segment.BilliardGameType != null)
                {
                    bill.BilliardGamesCost = segment.BilliardGamesPlayed * segment.RateBilliardPerGame;
                }
                else
                {
                    bill.FramesCost = (segment.FramesLost6Red * segment.RatePerFrame6Red)
                                    + (segment.FramesLost10Red * segment.RatePerFrame10Red)
                                    + (segment.FramesLost15Red * segment.RatePerFrame15Red);
                }
            }

            return bill;
        }

        /// <summary>
        /// Round an amount to the nearest 10, matching club billing policy.
        /// </summary>
        /// <param name="amount">The amount to round.</param>
        /// <returns>The amount rounded to the nearest 10.</returns>
        public static decimal CustomRound(decimal amount)
        {
            // Midpoints round away from zero: 145 -> 150, 144 -> 140, -145 -> -150.
            return Math.Round(amount / 10m, MidpointRounding.AwayFromZero) * 10m;
        }
    }
}
