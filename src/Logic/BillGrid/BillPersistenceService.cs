/*
 * Sits in front of IHistoryRepository. The read methods pass straight through, while SaveBill
 * first builds a storage copy of the bill. That copy snapshots the session's current canteen items
 * and, if the bill has no segments, gains one segment synthesised from bill totals and session and
 * table fields. Because the copy owns new lists, the caller's bill is left unchanged. The save
 * runs inside the transaction the caller supplies.
 */
using System.Collections.Generic;
using System.Data;
using Snooker_Manager_POS.Logic.Advanced;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.BillGrid
{
    public static class BillPersistenceService
    {
        /// <summary>
        /// The transaction is only passed along; this method neither commits nor rolls it back.
        /// </summary>
        public static void SaveBill(
            PlayerSession session, PlayerBill bill, SnookerTable table,
            string paymentMethod, decimal amountPaid,
            IHistoryRepository history, IDbTransaction transaction)
        {
            PlayerBill billToStore = PrepareForStorage(bill, session, table);
            history.SaveBill(session, billToStore, table, paymentMethod, amountPaid, transaction);
        }

        public static List<SavedBillSummary> GetBillsForPlayer(
            string playerName, IHistoryRepository history)
            => history.GetBillsByPlayerName(playerName);

        public static List<SavedBillSummary> GetAllBills(IHistoryRepository history)
            => history.GetAllBillSummaries();

        public static SavedBillDetail? GetBillDetail(int billId, IHistoryRepository history)
            => history.GetBillById(billId);

        static PlayerBill PrepareForStorage(
            PlayerBill bill, PlayerSession session, SnookerTable table)
        {
            // Copy first so that replacing the snapshot and adding a segment leave the caller's
            // bill and its lists untouched.
            var copy = ShallowCopyBill(bill);
            // Replaces whatever snapshot was copied from the source bill with the session's
            // current cart contents.
            copy.CanteenSnapshot = new List<CartItem>(session.CanteenItems);
            // Ensures the stored bill has at least one segment, so ExtractFromSavedBill, which has
            // no fallback, still produces a game row.
            if (copy.SegmentBills.Count == 0)
                copy.SegmentBills.Add(SynthesiseSegmentFromAggregates(bill, session, table));
            return copy;
        }

        /// <summary>
        /// GameCategory comes from the table here, whereas the display fallback decides billiard or
        /// snooker from the session's BilliardGameType.
        /// </summary>
        static SegmentBill SynthesiseSegmentFromAggregates(
            PlayerBill bill, PlayerSession session, SnookerTable table) =>
            new SegmentBill
            {
                GameCategory      = table.GameCategory,
                BillingMode       = session.BillingMode,
                TableName         = table.Name,
                IsSpecialTable    = table.IsSpecial,
                Duration          = session.Duration,
                TimeCost          = bill.TimeCost,
                FramesCost        = bill.FramesCost,
                BilliardGamesCost = bill.BilliardGamesCost,
                FramesLost6Red    = session.FramesLost6Red,
                FramesLost10Red   = session.FramesLost10Red,
                FramesLost15Red   = session.FramesLost15Red,
                BilliardGameType  = session.BilliardGameType,
                BilliardGamesPlayed = session.BilliardGamesPlayed,
            };

        /// <summary>
        /// The lists are new, but they hold the same SegmentBill and CartItem objects. Mutating an
        /// element through either bill therefore shows in both.
        /// </summary>
        static PlayerBill ShallowCopyBill(PlayerBill source) =>
            new PlayerBill
            {
                TimeCost = source.TimeCost, FramesCost = source.FramesCost,
                BilliardGamesCost = source.BilliardGamesCost,
                CanteenCost = source.CanteenCost,
                FramesDiscount = source.FramesDiscount,
                CanteenDiscount = source.CanteenDiscount,
                TotalBill = source.TotalBill, ExtraCharges = source.ExtraCharges,
                FixedReservationCost = source.FixedReservationCost,
                OvertimeCost = source.OvertimeCost,
                SegmentBills    = new List<SegmentBill>(source.SegmentBills),
                CanteenSnapshot = new List<CartItem>(source.CanteenSnapshot),
            };
    }
}
