/*
 * Turns a player's bill into typed grid rows for display, built either from a live session or from
 * a saved bill. Each bill segment is routed by game category (Snooker or not) and by billing mode
 * (PerMinute or not) into one of four row lists, and canteen items become a fifth list. A live
 * session whose bill has no segments gets one fallback row built from session and table fields
 * plus the bill's totals. Saved bills get no such fallback, so an empty segment list there yields
 * canteen rows only. The rounding flag only changes the amounts on timed segment rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.BillGrid
{
    public static class BillDetailsExtractor
    {
        /// <summary>
        /// The player name falls back to "Unknown" when null. A session counts as advanced whenever
        /// AdvancedGameId has a value.
        /// </summary>
        public static BillDetailsGridData ExtractFromSession(
            PlayerBill bill, PlayerSession session, SnookerTable currentTable,
            bool isRoundingEnabled = false)
        {
            var result = new BillDetailsGridData();
            string playerName = session.PlayerName ?? "Unknown";
            bool isAdvanced = session.AdvancedGameId.HasValue;

            // With no segments there is nothing to iterate, so a single row is built from the
            // session's own totals instead.
            if (bill.SegmentBills.Count == 0)
            {
                AppendFallbackRow(bill, session, currentTable, playerName, isAdvanced, result);
            }
            else
            {
                foreach (var seg in bill.SegmentBills)
                    AppendSegmentRow(seg, playerName, isAdvanced, isRoundingEnabled, result);
            }

            result.CanteenItemRows = BuildCanteenRows(session.CanteenItems);
            return result;
        }

        /// <summary>
        /// The stored player name is used as is, with no null fallback. Canteen rows come from the
        /// snapshot taken at save time, not from any live session.
        /// </summary>
        public static BillDetailsGridData ExtractFromSavedBill(
            SavedBillDetail savedBill, bool isRoundingEnabled = false)
        {
            var result = new BillDetailsGridData();
            string playerName = savedBill.PlayerName;
            bool isAdvanced = savedBill.IsAdvancedGame;
            foreach (var seg in savedBill.Bill.SegmentBills)
                AppendSegmentRow(seg, playerName, isAdvanced, isRoundingEnabled, result);
            result.CanteenItemRows = BuildCanteenRows(savedBill.Bill.CanteenSnapshot);
            return result;
        }

        /// <summary>
        /// Every category other than Snooker is sent to the billiard rows.
        /// </summary>
        static void AppendSegmentRow(
            SegmentBill seg, string playerName, bool isAdvanced,
            bool isRoundingEnabled, BillDetailsGridData data)
        {
            if (seg.GameCategory == TableGameCategory.Snooker)
                AppendSnookerRow(seg, playerName, isAdvanced, isRoundingEnabled, data);
            else
                AppendBilliardRow(seg, playerName, isRoundingEnabled, data);
        }

        /// <summary>
        /// A PerMinute segment becomes a timed row; any other mode becomes a per-frame row. The
        /// advanced flag only changes the per-frame row's label and IsAdvanced, and timed rows
        /// ignore it.
        /// </summary>
        static void AppendSnookerRow(
            SegmentBill seg, string playerName, bool isAdvanced,
            bool isRoundingEnabled, BillDetailsGridData data)
        {
            string tableType = seg.IsSpecialTable ? "Special" : "Normal";
            string tableName = seg.TableName ?? "—";

            if (seg.BillingMode == TableBillingMode.PerMinute)
            {
                // Rounding applies to time cost only. FramesCost below is shown unrounded.
                decimal displayAmount = isRoundingEnabled
                    ? BillingCalculator.CustomRound(seg.TimeCost) : seg.TimeCost;
                data.SnookerTimedRows.Add(new SnookerTimedRow
                {
                    PlayerName  = playerName,   BillingMode   = "Timed",
                    TableName   = tableName,    TableType     = tableType,
                    TimePlayed  = FormatDuration(seg.Duration),
                    AmountDue   = displayAmount,
                });
            }
            else
            {
                data.SnookerPerFrameRows.Add(new SnookerPerFrameRow
                {
                    PlayerName       = playerName,
                    BillingMode      = isAdvanced ? "Advanced" : "Per Frame",
                    TableName        = tableName,
                    TableType        = tableType,
                    SixRedFrames     = seg.FramesLost6Red,
                    TenRedFrames     = seg.FramesLost10Red,
                    FifteenRedFrames = seg.FramesLost15Red,
                    IsAdvanced       = isAdvanced,
                    AmountDue        = seg.FramesCost,
                });
            }
        }

        /// <summary>
        /// Billiard rows never receive the advanced flag, so an advanced session's billiard
        /// segments look like ordinary ones.
        /// </summary>
        static void AppendBilliardRow(
            SegmentBill seg, string playerName, bool isRoundingEnabled,
            BillDetailsGridData data)
        {
            string tableType = seg.IsSpecialTable ? "Special" : "Normal";
            string tableName = seg.TableName ?? "—";
            string gameTypeStr = FormatBilliardGameType(seg.BilliardGameType);

            if (seg.BillingMode == TableBillingMode.PerMinute)
            {
                decimal displayAmount = isRoundingEnabled
                    ? BillingCalculator.CustomRound(seg.TimeCost) : seg.TimeCost;
                data.BilliardTimedRows.Add(new BilliardTimedRow
                {
                    PlayerName = playerName,    BillingMode = "Timed",
                    TableName  = tableName,     TableType  = tableType,
                    GameType   = gameTypeStr,
                    TimePlayed = FormatDuration(seg.Duration),
                    AmountDue  = displayAmount,
                });
            }
            else
            {
                data.BilliardPerGameRows.Add(new BilliardPerGameRow
                {
                    PlayerName = playerName,    BillingMode  = "Per Game",
                    TableName  = tableName,     TableType    = tableType,
                    GameType   = gameTypeStr,
                    GamesPlayed = seg.BilliardGamesPlayed,
                    AmountDue  = seg.BilliardGamesCost,
                });
            }
        }

        /// <summary>
        /// Picks billiard or snooker by whether the session has a BilliardGameType, not by table
        /// category as the segment path does. Table name and type come from the current table
        /// passed in.
        /// </summary>
        static void AppendFallbackRow(
            PlayerBill bill, PlayerSession session, SnookerTable table,
            string playerName, bool isAdvanced, BillDetailsGridData data)
        {
            bool isBilliard = session.BilliardGameType.HasValue;
            string tableType = table.IsSpecial ? "Special" : "Normal";
            string tableName = table.Name ?? "—";

            if (session.BillingMode == TableBillingMode.PerMinute)
            {
                string timePlayed = FormatDuration(session.Duration);
                // The bill's RoundedGameCost wins when non-zero; otherwise the raw TimeCost is
                // shown. For example, RoundedGameCost 0 and TimeCost 12.40 shows 12.40. The
                // isRoundingEnabled flag plays no part here.
                decimal amount = bill.RoundedGameCost != 0 ? bill.RoundedGameCost : bill.TimeCost;
                if (isBilliard)
                    data.BilliardTimedRows.Add(new BilliardTimedRow
                    {
                        PlayerName = playerName, BillingMode = "Timed",
                        TableName = tableName,   TableType = tableType,
                        GameType = FormatBilliardGameType(session.BilliardGameType),
                        TimePlayed = timePlayed, AmountDue = amount,
                    });
                else
                    data.SnookerTimedRows.Add(new SnookerTimedRow
                    {
                        PlayerName = playerName, BillingMode = "Timed",
                        TableName = tableName,   TableType = tableType,
                        TimePlayed = timePlayed, AmountDue = amount,
                    });
            }
            else
            {
                if (isBilliard)
                    data.BilliardPerGameRows.Add(new BilliardPerGameRow
                    {
                        PlayerName = playerName, BillingMode = "Per Game",
                        TableName = tableName,   TableType = tableType,
                        GameType = FormatBilliardGameType(session.BilliardGameType),
                        GamesPlayed = session.BilliardGamesPlayed,
                        AmountDue = bill.BilliardGamesCost,
                    });
                else
                    data.SnookerPerFrameRows.Add(new SnookerPerFrameRow
                    {
                        PlayerName = playerName,
                        BillingMode = isAdvanced ? "Advanced" : "Per Frame",
                        TableName = tableName, TableType = tableType,
                        SixRedFrames = session.FramesLost6Red,
                        TenRedFrames = session.FramesLost10Red,
                        FifteenRedFrames = session.FramesLost15Red,
                        IsAdvanced = isAdvanced,
                        AmountDue = bill.FramesCost,
                    });
            }
        }

        /// <summary>
        /// TotalPrice is computed per row as Quantity times Price, for example 3 × 2.50 = 7.50. The
        /// list is presized to the item count.
        /// </summary>
        static List<CanteenItemRow> BuildCanteenRows(List<CartItem> items)
        {
            var rows = new List<CanteenItemRow>(items.Count);
            foreach (var item in items)
                rows.Add(new CanteenItemRow
                {
                    ItemName   = item.Name ?? "Unknown",
                    Quantity   = item.Quantity,
                    UnitPrice  = item.Price,
                    TotalPrice = item.Quantity * item.Price,
                });
            return rows;
        }

        /// <summary>
        /// Zero-padded hours, minutes and seconds; for example, 1 hour 5 minutes 9 seconds prints
        /// as 01:05:09.
        /// </summary>
        static string FormatDuration(TimeSpan duration) =>
            duration.ToString(@"hh\:mm\:ss");

        /// <summary>
        /// Known values get display names. Any other value prints its enum name, and null prints
        /// "—".
        /// </summary>
        static string FormatBilliardGameType(BilliardGameType? gameType) => gameType switch
        {
            BilliardGameType.EightBall    => "8-Ball",
            BilliardGameType.NineBall     => "9-Ball",
            BilliardGameType.TenBall      => "10-Ball",
            BilliardGameType.StraightPool => "Straight Pool",
            BilliardGameType.OnePocket    => "One Pocket",
            BilliardGameType.BankPool     => "Bank Pool",
            BilliardGameType.Cutthroat    => "Cutthroat",
            BilliardGameType.EnglishPool  => "English Pool",
            _                             => gameType?.ToString() ?? "—",
        };
    }
}
